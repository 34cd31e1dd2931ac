/*
 * Single-input pipe whose only setting is a list of functional attributes, empty by default rather
 * than null.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.DomainModel.Query
{
    public class FunctionalAttributesPipe : InputPipe, IOutputFunctionalAttributes
    {
        public List<FunctionalAttribute> OutputFunctionalAttributes { get; set; } = new List<FunctionalAttribute>();
    }
}

/*
 * Single-input pipe with merge field names and functional attributes; unlike the attribute list,
 * MergeFieldNames has no initializer and stays null until set.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.DomainModel.Query
{
    public class MergePipe : InputPipe, IOutputFunctionalAttributes
    {
     
        public List<string> MergeFieldNames { get; set; }
        public List<FunctionalAttribute> OutputFunctionalAttributes { get; set; } = new List<FunctionalAttribute>();
    }
}

/*
 * Internal contract for objects that hold a settable list of output functional attributes.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Query;

namespace MelleRel.DomainModel.Query.Interfaces
{
    internal interface IOutputFunctionalAttributes
    {
        List<FunctionalAttribute> OutputFunctionalAttributes { get; set; }
    }
}

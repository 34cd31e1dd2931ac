/*
 * Report of a legend save: the processed items, and a check of whether the new legend is
 * consistent.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Reporting;

namespace MelleRel.Manager.Interfaces
{
    public interface ILegendSaveScope
    {
        List<ProcessedItemReference> SaveResult { get; }

        bool IsNewLegendConsistent();
    }
}

/*
 * Contract for legend files: checks the export file type of a path, imports legend entries as a
 * RequestResult, and exports entries to a file, reporting each processed item.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Reporting;

namespace MelleRel.Manager.Interfaces
{
    public interface ILegendExchangeResourceAccess
    {
        ExportFileType GetValidatedFileType(string filePath);

        RequestResult<LegendEntryBase> ImportLegendEntries(string legendFilePath);

        List<ProcessedItemReference> ExportLegendEntries(List<LegendEntryBase> exportableLegendEntries, string legendFileName);
    }
}

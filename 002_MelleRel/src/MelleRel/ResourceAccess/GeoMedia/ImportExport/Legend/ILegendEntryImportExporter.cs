/*
 * Moves legend entries between a GeoMedia legend and the domain model: export can be limited to
 * visible entries, import reports each processed item, ClearRunCache resets run state.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Reporting;
using PView = Intergraph.GeoMedia.PView;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    public interface ILegendEntryImportExporter
    {
        RequestResult<LegendEntryBase> ExportLegendEntries(PView.Legend legend, bool exportOnlyVisibleLegendEntries);

        List<ProcessedItemReference> ImportLegendEntries(PView.Legend legend, List<LegendEntryBase> legendEntriesToSave, bool addNewEntriesAtEnd, bool displayOffForEmptyEntries);

        void ClearRunCache();
    }
}

/*
 * Contract between the manager and the GeoMedia application: lists and loads queries by name,
 * loads legend entries, saves queries and legend entries, and swaps or clears the legend through
 * ILegendWrapper.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;

namespace MelleRel.Manager.Interfaces
{
    public interface IGeoMediaApplicationResourceAccess
    {
        List<string> GetAllAvailableQueryNames();

        RequestResult<Query> LoadAllQueriesByName(IEnumerable<string> allReferencedQueryNamesByDisplayEntries, bool includeReferencedQueries);

        RequestResult<LegendEntryBase> LoadLegendEntries(bool exportOnlyVisibleLegendEntries);

        List<ProcessedItemReference> SaveQueries(List<Query> queriesToImport);

        /// <summary>
        /// The result is an ILegendSaveData, which carries the save report and the legend as it was
        /// before the new entries were saved.
        /// </summary>
        ILegendSaveData SaveLegendEntries(List<LegendEntryBase> legendEntriesToSave, bool addNewEntriesAtEnd, bool displayOffForEmptyEntries);

        void SetLegend(ILegendWrapper legendToBeUsed);

        ILegendWrapper DeleteExistingLegendEntries();
    }
}

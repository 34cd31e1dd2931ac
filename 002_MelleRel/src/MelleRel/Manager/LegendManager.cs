/*
 * Moves queries and legend entries between exchange files and the application workspace through
 * five injected resource-access objects. Query import runs ValidateQueryFile, then ReadQueryFile,
 * then SaveQueries. ReadQueryFile marks queries already in the workspace and caches its result per
 * path in _queryImportCache, which ValidateQueryFile clears. SaveQueries ranks queries so that
 * referenced ones are saved before the queries that use them. Legend export can convert entries to
 * a template and export the queries they reference. Legend import can delete existing entries
 * first and returns a scope that RollbackLegendImport uses to restore the earlier legend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Variable;
using MelleRel.Manager.Interfaces;

namespace MelleRel.Manager
{
    public class LegendManager : ILegendManager
    {
        #region Fields

        private readonly IQueryExchangeResourceAccess _queryExchangeResourceAccess;
        private readonly ILegendExchangeResourceAccess _legendExchangeResourceAccess;
        private readonly IVariableParser _variableParser;
        private readonly IGeoMediaApplicationResourceAccess _geoMediaResourceAccess;
        private readonly IAvTemplateConverter _avConverter;
        /// <summary>
        /// Holds the last query read: the file path, the marked queries and the read failures. It
        /// is set by EvaluateAlreadyExistingQueries and set to null by ValidateQueryFile.
        /// </summary>
        private DataLoadCache _queryImportCache;

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        /// <summary>
        /// Every dependency is required; a null one throws ArgumentNullException here, not on first
        /// use.
        /// </summary>
        public LegendManager(IQueryExchangeResourceAccess queryExchangeResourceAccess,
            ILegendExchangeResourceAccess legendExchangeResourceAccess,
            IVariableParser variableParser,
            IGeoMediaApplicationResourceAccess geoMediaResourceAccess,
            IAvTemplateConverter avTemplateConverter)
        {
            _queryExchangeResourceAccess = queryExchangeResourceAccess ?? throw new ArgumentNullException(nameof(queryExchangeResourceAccess));
            _legendExchangeResourceAccess = legendExchangeResourceAccess ?? throw new ArgumentNullException(nameof(legendExchangeResourceAccess));
            _variableParser = variableParser ?? throw new ArgumentNullException(nameof(variableParser));
            _geoMediaResourceAccess = geoMediaResourceAccess ?? throw new ArgumentNullException(nameof(geoMediaResourceAccess));
            _avConverter = avTemplateConverter ?? throw new ArgumentNullException(nameof(avTemplateConverter));
        }

        #region ImportFunctions

        public VariableSection GetVariableSection(string filePath, ExportFileType exportFileType)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            // Only the two old file formats carry a variable section. Any other type returns null,
            // so callers must handle null.
            if (exportFileType == ExportFileType.OldQueryFile || exportFileType == ExportFileType.OldLegendFile)
            {
                Log.Debug("Read variables from file (" + filePath + ")");
                return _variableParser.ReadVariables(filePath);
            }

            Log.Debug("Only old query files support a variable section.");
            return null;
        }

        public ExportFileType ValidateQueryFile(string filePath)
        {
            // Dropping the cache means a file validated again is reread on the next ReadQueryFile,
            // even if it has the same path.
            _queryImportCache = null;
            return _queryExchangeResourceAccess.GetValidatedFileType(filePath);
        }

        public ExportFileType ValidateLegendFile(string filePath)
        {
            return _legendExchangeResourceAccess.GetValidatedFileType(filePath);
        }

        public RequestResult<QueryImportData> ReadQueryFile(string filePath, VariableSection existingVariablesToUse)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new InvalidOperationException("The filePath cannot be null or empty.");
            }

            // The cache is used only when no variables are passed and the path matches the cached
            // one. Passing variables always rereads the file and replaces the cache.
            return existingVariablesToUse == null && CanDataBeReturnedFromCache(filePath) == true ? new RequestResult<QueryImportData>(_queryImportCache.CachedItems, _queryImportCache.CachedErrors) : ReadFromFile(filePath, existingVariablesToUse);
        }

        public List<ProcessedItemReference> SaveQueries(List<QueryImportData> queryData)
        {
            // Only entries flagged ImportToWorkspace are kept. They are then ordered so that every
            // query comes after the queries it references in the same list, and the ordered list
            // is saved in one call.
            var queriesToImport = SortQueriesOrderedBySubQueryReferences(GetQueriesToImport(queryData));
            return _geoMediaResourceAccess.SaveQueries(queriesToImport);
        }

        public List<ProcessedItemReference> ImportQueries(string filePath)
        {
            // No variables are passed, so a cached read of the same path is reused. File read
            // failures are appended after the save results.
            var queryFromFile = ReadQueryFile(filePath, null);
            var importResult = SaveQueries(queryFromFile.SuccessfulItems);
            importResult.AddRange(queryFromFile.FailedItems);
            return importResult;
        }

        private static List<DomainModel.Query.Query> GetQueriesToImport(List<QueryImportData> queryData)
        {
            return queryData.Where(qd => qd.ImportToWorkspace).Select(q => q.QueryFromFile).ToList();
        }

        #endregion

        #region ExportFunction

        /// <summary>
        /// Sort the queries so that the queries that should be imported first have the smalles ranking.
        /// </summary>
        private static List<DomainModel.Query.Query> SortQueriesOrderedBySubQueryReferences(List<DomainModel.Query.Query> queriesToImport)
        {
            // Each query gets a rank one higher than the highest ranked query it references, and
            // leaves get 0. Example: C references B and B references A, giving A=0, B=1, C=2 and
            // the order A, B, C. OrderBy is stable, so equal ranks keep the dictionary's
            // enumeration order.
            var ranking = new Dictionary<DomainModel.Query.Query, int>();
            foreach (var query in queriesToImport)
            {
                CalculateMaxRankingByQueryReferencesRecursively(ranking, query, queriesToImport, new HashSet<DomainModel.Query.Query>());
            }

            return ranking.OrderBy(pair => pair.Value).Select(pair => pair.Key).ToList();
        }

        private static void CalculateMaxRankingByQueryReferencesRecursively(Dictionary<DomainModel.Query.Query, int> ranking, DomainModel.Query.Query currentQuery, List<DomainModel.Query.Query> allQueryList,
            HashSet<DomainModel.Query.Query> queriesBeingRanked)
        {
            try
            {
                // Ranked queries return before the cycle check. A query referenced by several
                // others is therefore ranked once and not mistaken for a cycle.
                if (ranking.ContainsKey(currentQuery))
                {
                    return;
                }

                // A query that is reached again while its references are ranked is part of a cycle.
                if (!queriesBeingRanked.Add(currentQuery))
                {
                    throw new Common.ImportException(1104, currentQuery.Name);
                }

                // A query with no references, or whose only reference is its own name, is a leaf
                // with rank 0. A self-reference among other references is skipped by the checks
                // below.
                if (!currentQuery.DependingQueryNames.Any() || currentQuery.DependingQueryNames.Count == 1 && currentQuery.DependingQueryNames[0] == currentQuery.Name)
                {
                    ranking.Add(currentQuery, 0);
                    return;
                }

                // References to names missing from allQueryList never block ranking, so queries
                // that are not being imported are ignored.
                if (AreAllAvailableReferencedQueriesRanked(ranking, currentQuery, allQueryList))
                {
                    AddQueryRankBasedOnMaxRankingOfReferencedQueries(ranking, currentQuery);
                    return;
                }

                // Referenced queries in the list are ranked first. Names with no match and the
                // query's own name are skipped.
                foreach (var queryName in currentQuery.DependingQueryNames)
                {
                    var queryToRank = allQueryList.FirstOrDefault(q => q.Name == queryName);
                    if (queryToRank != null && queryName != currentQuery.Name)
                    {
                        CalculateMaxRankingByQueryReferencesRecursively(ranking, queryToRank, allQueryList, queriesBeingRanked);
                    }
                }

                // The query leaves the visiting set before it re-enters itself, so the re-entry is
                // not reported as a cycle. By then every reference in the list is ranked, and the
                // all-ranked branch assigns the rank.
                queriesBeingRanked.Remove(currentQuery);
                CalculateMaxRankingByQueryReferencesRecursively(ranking, currentQuery, allQueryList, queriesBeingRanked);
            }
            catch (Exception e)
            {
                Log.Error($"Unexpected exception while calculate the ranke for Query {currentQuery.Name}. Error: {e}");
                // Each level of the recursion catches the inner 1104 error and throws a new one
                // with its own query name. The caller therefore sees the name of the root query
                // passed in by SortQueriesOrderedBySubQueryReferences, not the query where the
                // cycle closed.
                throw new Common.ImportException(1104, currentQuery.Name);
            }
        }

        private static void AddQueryRankBasedOnMaxRankingOfReferencedQueries(Dictionary<DomainModel.Query.Query, int> ranking, DomainModel.Query.Query query)
        {
            // Ranks are matched by name among already ranked queries. Example: references ranked 0
            // and 2 give rank 3. If every reference points outside the list, none match and the
            // rank is 1, not 0.
            var referencedQueryRanks = ranking.Where(pair => query.DependingQueryNames.Contains(pair.Key.Name)).ToList();
            var maxRankingInReferencedQueries = 0;
            if (referencedQueryRanks.Any())
            {
                maxRankingInReferencedQueries = referencedQueryRanks.Max(pair => pair.Value);
            }
            ranking.Add(query, maxRankingInReferencedQueries + 1);
        }

        private static bool AreAllAvailableReferencedQueriesRanked(Dictionary<DomainModel.Query.Query, int> ranking, DomainModel.Query.Query query, List<DomainModel.Query.Query> allQueryList)
        {
            // True when each referenced name is the query itself, names an already ranked query,
            // or names no query in allQueryList.
            return query.DependingQueryNames.All(n => n == query.Name || ranking.Keys.Any(q => q.Name == n) || allQueryList.FirstOrDefault(q => q.Name == n) == null);
        }

        public List<ProcessedItemReference> ExportQueries(string filePath, List<string> selectedQueryNames)
        {
            var geoMediaQueryListRequestResult = _geoMediaResourceAccess.LoadAllQueriesByName(selectedQueryNames, true);
            // Queries that fail to load come first in the returned log, followed by the export
            // results. Only loaded queries are written.
            var logOutput = geoMediaQueryListRequestResult.FailedItems;
            var queryExportLogData = _queryExchangeResourceAccess.ExportQueries(geoMediaQueryListRequestResult.SuccessfulItems, filePath);
            logOutput.AddRange(queryExportLogData);
            return logOutput;
        }

        public List<ProcessedItemReference> ExportLegend(LegendExportOptions exportOptions)
        {
            Log.Debug(string.Format("Export legend started with options: {0}", exportOptions));
            var geoMediaLegendRequestResult = _geoMediaResourceAccess.LoadLegendEntries(exportOptions.ExportOnlyVisibleLegendEntries);
            var logOutput = geoMediaLegendRequestResult.FailedItems;
            var legendEntriesToExport = geoMediaLegendRequestResult.SuccessfulItems;

            // When a template is made, the converted entries replace the loaded ones, both for the
            // legend file and for finding referenced queries below.
            if (exportOptions.CreateTemplateForAvEntries)
            {
                legendEntriesToExport = _avConverter.FromEntriesToTemplate(legendEntriesToExport, exportOptions.AvLegalStateAbbreviation);
            }

            var legendExportLogData = _legendExchangeResourceAccess.ExportLegendEntries(legendEntriesToExport, exportOptions.LegendFileName);
            logOutput.AddRange(legendExportLogData);

            if (exportOptions.IncludeReferencedQueryExport)
            {
                IEnumerable<string> referencedQueryNames;
                if (exportOptions.CreateTemplateForAvEntries)
                {
                    // For templates, the converter decides which queries the converted entries
                    // reference. Otherwise the names come from the inputs of display entries,
                    // which must be LegendEntry instances or Cast throws.
                    referencedQueryNames = _avConverter.DetermineQueryNames(legendEntriesToExport, exportOptions.AvLegalStateAbbreviation);
                }
                else
                {
                    // Get all queries that are linked to drawing rules and remove dupclicates
                    referencedQueryNames = legendEntriesToExport.Where(e => e.Category == LegendCategory.Display).Cast<LegendEntry>().SelectMany(e => e.Input.DependingQueryNames).Distinct();
                }

                var geoMediaQueryListRequestResult = _geoMediaResourceAccess.LoadAllQueriesByName(referencedQueryNames, true);
                var queryExportLogData = _queryExchangeResourceAccess.ExportQueries(geoMediaQueryListRequestResult.SuccessfulItems, exportOptions.QueryFileName);
                // Here load failures are appended after the export results, the reverse of the
                // order in ExportQueries.
                queryExportLogData.AddRange(geoMediaQueryListRequestResult.FailedItems);
                logOutput.AddRange(queryExportLogData);
            }

            return logOutput;
        }

        #endregion

        #region LegendImport

        public ILegendSaveScope ImportLegend(string legendFile, LegendImportOptions importOptions)
        {
            Log.Info("Begin Legend import: " + legendFile);
            // Entries that fail to parse are not saved, but they are appended to the save result
            // so the returned scope reports both.
            var legendEntriesFromFile = _legendExchangeResourceAccess.ImportLegendEntries(legendFile);
            return SaveLegendEntries(legendEntriesFromFile.SuccessfulItems, importOptions, legendEntriesFromFile.FailedItems);
        }

        public ILegendSaveScope ImportLegend(int scaleToValue, ImportConfiguration importConfig, LegendImportOptions importOptions, List<ObjectQueryAssignments> objectQueryAssignmentConfiguration)
        {
            var legendEntriesFromFile = _legendExchangeResourceAccess.ImportLegendEntries(importConfig.LegendFile);
            // Successfully read template entries are expanded by the converter with the given
            // scale value, configuration and object-query assignments. Only the file's read
            // failures are added to the save result.
            var legendEntriesToImport = _avConverter.FromTemplateToEntries(scaleToValue, legendEntriesFromFile.SuccessfulItems, importConfig, objectQueryAssignmentConfiguration);
            return SaveLegendEntries(legendEntriesToImport, importOptions, legendEntriesFromFile.FailedItems);
        }

        private ILegendSaveData SaveLegendEntries(List<LegendEntryBase> legendEntriesToImport, LegendImportOptions importOptions, List<ProcessedItemReference> failedImportItems)
        {
            Log.Info("Start saving to GeoMedia");
            // Deletion runs before saving, so with DeleteExistingLegendEntries set the new entries
            // go into an emptied legend. The legend returned by the delete overrides the save
            // data's own LegendBeforeSavingNewEntries; without a delete, that value is left as the
            // save call set it.
            var legendBeforeSavingNewEntries = DeleteExistingEntries(importOptions);
            var legendSaveData = _geoMediaResourceAccess.SaveLegendEntries(legendEntriesToImport, importOptions.AddNewEntriesAtEnd, importOptions.DisplayOffForEmptyEntries);
            if (legendBeforeSavingNewEntries != null)
            {
                legendSaveData.LegendBeforeSavingNewEntries = legendBeforeSavingNewEntries;
            }
            legendSaveData.SaveResult.AddRange(failedImportItems);
            return legendSaveData;
        }

        public void RollbackLegendImport(ILegendSaveScope saveScope)
        {
            // Expects the scope returned by ImportLegend. Any scope that is not ILegendSaveData
            // makes the cast null, and the property access then throws.
            var oldLegend = (saveScope as ILegendSaveData).LegendBeforeSavingNewEntries;
            _geoMediaResourceAccess.SetLegend(oldLegend);
        }

        private ILegendWrapper DeleteExistingEntries(LegendImportOptions importOptions)
        {
            ILegendWrapper legendBeforeDeletingExistingEntries = null;
            if (importOptions.DeleteExistingLegendEntries)
            {
                legendBeforeDeletingExistingEntries = _geoMediaResourceAccess.DeleteExistingLegendEntries();
            }

            return legendBeforeDeletingExistingEntries;
        }

        #endregion

        public List<string> GetAllAvailableQueryNames()
        {
            return _geoMediaResourceAccess.GetAllAvailableQueryNames();
        }

        #region helpers

        private RequestResult<QueryImportData> ReadFromFile(string filePath, VariableSection existingVariablesToUse)
        {
            // Parses the file, then marks queries that already exist and refreshes the cache.
            // Parse failures are returned as read.
            var queryReadResultFromFile = ImportQueriesFromFile(filePath, existingVariablesToUse);
            var queriesReadFromFile = EvaluateAlreadyExistingQueries(filePath, queryReadResultFromFile);
            return new RequestResult<QueryImportData>(queriesReadFromFile, queryReadResultFromFile.FailedItems);
        }

        private List<QueryImportData> EvaluateAlreadyExistingQueries(string filePath, RequestResult<DomainModel.Query.Query> queryReadResultFromFile)
        {
            var queriesReadFromFile = queryReadResultFromFile.SuccessfulItems;
            var queryNames = _geoMediaResourceAccess.GetAllAvailableQueryNames();
            Log.Debug($"Comparing file queries ({queriesReadFromFile.Count}) with queries in GWS ({queryNames.Count})");
            // A query counts as existing when its name is in the workspace name list by exact,
            // case-sensitive match. The third constructor argument is true for every query.
            var queriesReadFromFileMarkedForImport = queriesReadFromFile.Select(q => new QueryImportData(q, queryNames.Contains(q.Name), true)).ToList();
            // The cache is keyed only by path, so a file changed on disk is not reread until
            // ValidateQueryFile clears the cache or variables are passed.
            _queryImportCache = new DataLoadCache(filePath, queriesReadFromFileMarkedForImport, queryReadResultFromFile.FailedItems);
            return queriesReadFromFileMarkedForImport;
        }

        private RequestResult<DomainModel.Query.Query> ImportQueriesFromFile(string filePath, VariableSection existingVariablesToUse)
        {
            Log.Debug("Import query data from file (" + filePath + ")");
            return _queryExchangeResourceAccess.ImportQueries(filePath, existingVariablesToUse);
        }

        private bool CanDataBeReturnedFromCache(string filePath)
        {
            // string.Equals compares ordinally and case-sensitively, so the same file spelled with
            // different letter case is read again.
            return _queryImportCache != null && filePath.Equals(_queryImportCache.FileName);
        }

        #endregion
    }
}

/*
 * Connects the program to a running GeoMedia application: it reads queries from the query folder
 * and legend entries from the active map window into domain objects, and writes queries and legend
 * entries back. Query reads go through GetAllQueriesByName and
 * TryReadGeoMediaQueryInformationRecursive, and LoadAllQueriesByName can repeat them until every
 * referenced name is either loaded or recorded as an error. A legend save clears the importer's
 * run cache, adjusts the scale of the active map view and copies the current legend before
 * importing, so that SetLegend can later put the copy back. Per-item failures are collected as
 * ProcessedItemReference records instead of being thrown, but methods that need the active map
 * view throw ImportException when no map window is active.
 */
using System;
using Exception = System.Exception;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.MapviewLib;
using Intergraph.GeoMedia.PView;
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Query;
using MelleRel.DomainModel.Legend;
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;
using PDBPipe = Intergraph.GeoMedia.PDBPipe;
using _DGMQuery = Intergraph.GeoMedia.PDBPipe._DGMQuery;
using Wrapper = MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Wrapper;

namespace MelleRel.ResourceAccess.GeoMedia;

public class GeoMediaApplicationResourceAccess : IGeoMediaApplicationResourceAccess
{
    #region Fields

    /// <summary>
    /// Supplies the query names and loads the folder queries that this class reads.
    /// </summary>
    private readonly IGeoMediaQueryFolderResourceAccess _geoMediaQueryFolderResourceAccess;

    /// <summary>
    /// Converts between the GeoMedia legend and domain legend entries in both directions; its run
    /// cache is cleared at the start of each legend save.
    /// </summary>
    private readonly ILegendEntryImportExporter _legendImportExporter;

    /// <summary>
    /// Held as the application object and cast to DGMApplication wherever windows, documents or
    /// interrupt processing are needed.
    /// </summary>
    private Application _application;
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Converts between GeoMedia pipes and domain queries; its run cache is cleared at the start of
    /// each query save.
    /// </summary>
    private IQueryImportExporter _queryImportExporter;

    #endregion

    #region Constructor

    /// <summary>
    /// All four dependencies are required; a null argument throws ArgumentNullException.
    /// </summary>
    public GeoMediaApplicationResourceAccess(Application geoMediaApplication, IQueryImportExporter queryImportExporter, IGeoMediaQueryFolderResourceAccess geoMediaQueryFolderResourceAccess, ILegendEntryImportExporter legendImportExporter)
    {
        _application = geoMediaApplication ?? throw new ArgumentNullException(nameof(geoMediaApplication));
        _queryImportExporter = queryImportExporter ?? throw new ArgumentNullException(nameof(queryImportExporter));
        _geoMediaQueryFolderResourceAccess = geoMediaQueryFolderResourceAccess ?? throw new ArgumentNullException(nameof(geoMediaQueryFolderResourceAccess));
        _legendImportExporter = legendImportExporter ?? throw new ArgumentNullException(nameof(legendImportExporter));
    }

    #endregion

    #region Public Methods

    public List<string> GetAllAvailableQueryNames()
    {
        return _geoMediaQueryFolderResourceAccess.GetAllAvailableQueryNames();
    }

    /// <summary>
    /// When includeReferencedQueries is set, the method keeps loading names from
    /// DependingQueryNames until each one matches a loaded query's Name or an error's
    /// ProcessedItemName. Example: A depends on B and B depends on C; the first pass loads A and
    /// finds B missing, the next loads B and finds C missing, then C is loaded and the list is
    /// empty.
    /// </summary>
    public RequestResult<Query> LoadAllQueriesByName(IEnumerable<string> allReferencedQueryNamesByDisplayEntries, bool includeReferencedQueries)
    {
        var allSuccessfullyReadQueries = new List<Query>();
        var errors = new List<ProcessedItemReference>();

        //1. load the referenced queries used by the legend entries
        var loadedQueries = GetAllQueriesByName(allReferencedQueryNamesByDisplayEntries);
        allSuccessfullyReadQueries.AddRange(loadedQueries.SuccessfulItems);
        errors.AddRange(loadedQueries.FailedItems);
        if (includeReferencedQueries)
        {
            //2. check if there are further missing referencedQueries by the successfully exported queries and errors.
            var missingNamesDueToOwnReferences = GetMissingQueryNames(allSuccessfullyReadQueries, errors);

            //3. while there are referenced queries which are not processed -- load additional queries
            while (missingNamesDueToOwnReferences.Count > 0)
            {
                //get the missing queries by name
                var loadedReferencedQueries = GetAllQueriesByName(missingNamesDueToOwnReferences);
                allSuccessfullyReadQueries.AddRange(loadedReferencedQueries.SuccessfulItems);
                errors.AddRange(loadedReferencedQueries.FailedItems);
                //check again for missing names
                missingNamesDueToOwnReferences = GetMissingQueryNames(allSuccessfullyReadQueries, errors);
            }
        }

        return new RequestResult<Query>(allSuccessfullyReadQueries, errors);
    }

    /// <summary>
    /// Each name yields either a read Query or one error: ReferencedQueryNotFound when the folder
    /// returns null, otherwise the error built by TryReadGeoMediaQueryInformationRecursive.
    /// </summary>
    private RequestResult<Query> GetAllQueriesByName(IEnumerable<string> queryNames)
    {
        var queries = new List<Query>();
        var errors = new List<ProcessedItemReference>();
        foreach (var queryName in queryNames)
        {
            var queryToExport = _geoMediaQueryFolderResourceAccess.LoadQueryFromFolder(queryName);
            if (queryToExport is not null)
            {
                var exportedQuery = TryReadGeoMediaQueryInformationRecursive(queryToExport, out var error);
                if (exportedQuery is not null)
                {
                    queries.Add(exportedQuery);
                }
                else
                {
                    errors.Add(error!);
                }
            }
            else
            {
                //query could not be loaded
                Log.Warn($"Query with name {queryName} does not exist in the system and cannot be exported.");
                errors.Add(ProcessedItemReference.CreateProcessedQueryReference(queryName, (int)ParsingErrorCode.ReferencedQueryNotFound));
            }
        }

        return new RequestResult<Query>(queries, errors);
    }

    /// <summary>
    /// Without an active map window holding a GMMapView, the result is empty with no errors; the
    /// save methods throw in the same situation.
    /// </summary>
    public RequestResult<LegendEntryBase> LoadLegendEntries(bool exportOnlyVisibleLegendEntries)
    {
        var data = new List<LegendEntryBase>();

        if (((DGMApplication)_application).ActiveWindow is MapWindow mw &&
            mw.MapView is GMMapView mapView)
        {
            //get the correct (fusion)legend
            Legend legend = ((_DMapview)mapView).Legend;

            return _legendImportExporter.ExportLegendEntries(legend, exportOnlyVisibleLegendEntries);
        }

        return new RequestResult<LegendEntryBase>(data, new List<ProcessedItemReference>());
    }

    /// <summary>
    /// The result has one ProcessedItemReference per input query, in input order: no error code on
    /// success, the ImportException's code and parameters on an import failure, and
    /// ErrorImportQuery for any other exception, so one failing query does not stop the rest.
    /// </summary>
    public List<ProcessedItemReference> SaveQueries(List<Query> queriesToImport)
    {
        _queryImportExporter.ClearRunCache();

        var importedQueries = new List<ProcessedItemReference>();
        ((DGMApplication)_application).BeginInterruptProcessing();

        foreach (var query in queriesToImport)
        {
            try
            {
                _queryImportExporter.ImportPipeRecursive(query);
                importedQueries.Add(ProcessedItemReference.CreateProcessedQueryReference(query.Name));
            }
            catch (ImportException ex)
            {
                Log.Warn($"Error while importing query {query.Name} with error code {ex.ErrorCode}");
                importedQueries.Add(ProcessedItemReference.CreateProcessedQueryReference(query.Name, ex.ErrorCode, ex.Parameters));
            }
            catch (Exception ex)
            {
                Log.Error($"Unexpected error while importing query {query.Name}. Error: {ex}");
                // The parameter passed here is the runtime type name of the query object.
                importedQueries.Add(ProcessedItemReference.CreateProcessedQueryReference(query.Name, (int)ErrorMessageConstants.ErrorImportQuery, query.GetType().Name));
            }
        }

        ((DGMApplication)_application).EndInterruptProcessing();

        return importedQueries;
    }

    /// <summary>
    /// Order matters: the scale is adjusted first, the legend is copied before the importer
    /// receives the live legend, and the map is refreshed afterwards. The returned SaveScope pairs
    /// the pre-import copy with the import results.
    /// </summary>
    public ILegendSaveData SaveLegendEntries(List<LegendEntryBase> legendEntriesToSave, bool addNewEntriesAtEnd, bool displayOffForEmptyEntries)
    {
        _legendImportExporter.ClearRunCache();
        var geoMediaMapView = GetActiveMapView();

        SetImportScaleRange(geoMediaMapView);

        //1. before loading the legend entries, take a copy of the current legend
        var legendBeforeImport = geoMediaMapView.Legend;
        var legendCopyBeforeImport = legendBeforeImport.Copy();

        //2. load the legend entries
        var importResults = _legendImportExporter.ImportLegendEntries(legendBeforeImport, legendEntriesToSave, addNewEntriesAtEnd, displayOffForEmptyEntries);

        //3. update the map to refresh the new layers
        PostImportMapUpdates(geoMediaMapView);

        return new ImportExport.Legend.Transaction.SaveScope(new Wrapper.LegendWrapper(legendCopyBeforeImport), importResults);
    }

    /// <summary>
    /// Zooms, fits and refreshes the map view, then refreshes every view of the document when the
    /// application's Document is a Document.
    /// </summary>
    private void PostImportMapUpdates(GMMapView mapView)
    {
        Log.Info("Update and refresh map");

        ((_DMapview)mapView).Zoom(true, true, 0, 0, 0);

        //Zoom to the query entries. This operation will only fit the center, not the scale.
        if (((_DGMLegendEntries)((_DGMLegend)((_DMapview)mapView).Legend).LegendEntries).Count > 0)
        {
            // A COMException from Fit is only logged as a warning, so the refresh steps below
            // still run.
            try
            {
                ((_DMapview)mapView).Fit();
            }
            catch (COMException comEx)
            {
                Log.Warn($"Calling Fit after loading the legend entries fails with error: {comEx}");
            }
        }

        ((_DMapview)mapView).Refresh();

        if (((DGMApplication)_application).Document is Document document)
        {
            document.RefreshViews();
        }
    }

    /// <summary>
    /// Starts dynamic display, then drops any scale above 10000 to 1000. Example: 25000 becomes
    /// 1000, while 10000 and 5000 stay as they are.
    /// </summary>
    private static void SetImportScaleRange(GMMapView mapView)
    {
        ((_DMapview)mapView).BeginDynamic();

        //scale change is done in here, because this expensive operation should be done only when new legend entries are loaded.
        if (((_DMapview)mapView).DisplayScale > 10000)
        {
            ((_DMapview)mapView).DisplayScale = 1000;
        }
    }

    /// <summary>
    /// Expects a Wrapper.LegendWrapper, such as the ones returned by SaveLegendEntries or
    /// DeleteExistingLegendEntries. It installs the wrapped legend on the active map view and calls
    /// LoadData on each entry before refreshing the map.
    /// </summary>
    public void SetLegend(ILegendWrapper legendToBeUsed)
    {
        var geoMediaLegend = legendToBeUsed as Wrapper.LegendWrapper;

        var geoMediaMapView = GetActiveMapView();
        ((_DMapview)geoMediaMapView).Legend = geoMediaLegend.RealLegend;

        var legendEntriesCount = ((_DGMLegendEntries)((_DGMLegend)((_DMapview)geoMediaMapView).Legend).LegendEntries).Count;
        // Legend entry collections are indexed from 1, so the loop runs from 1 through Count
        // inclusive.
        for (var i = 1; i <= legendEntriesCount; i++)
        {
            var entry = ((_DGMLegendEntries)((_DGMLegend)((_DMapview)geoMediaMapView).Legend).LegendEntries)[i] as Intergraph.GeoMedia.PView.LegendEntry;
            ((_DGMLegendEntry)entry).LoadData();
        }

        PostImportMapUpdates(geoMediaMapView);
    }

    /// <summary>
    /// Copies the legend before removing both the display entries and the group entries, and
    /// returns the copy wrapped so that it can be restored through SetLegend.
    /// </summary>
    public ILegendWrapper DeleteExistingLegendEntries()
    {
        var geoMediaMapView = GetActiveMapView();
        var legend = ((_DGMLegend)((_DMapview)geoMediaMapView).Legend).Copy();
        DeleteAllLegendEntries(((_DGMLegend)((_DMapview)geoMediaMapView).Legend).LegendEntries);
        DeleteAllLegendEntries(((_DGMLegend)((_DMapview)geoMediaMapView).Legend).GroupEntries);

        return new Wrapper.LegendWrapper(legend);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Removes index 1 repeatedly and reads Count again on each pass, so the positions shifting
    /// after each removal do not matter. An empty collection only logs a count of 0.
    /// </summary>
    private static void DeleteAllLegendEntries(LegendEntries legendEntriesToDelete)
    {
        var countLegendEntries = ((_DGMLegendEntries)legendEntriesToDelete).Count;
        Log.Info($"Start deleting existing legend with {countLegendEntries} entries.");
        while (((_DGMLegendEntries)legendEntriesToDelete).Count != 0)
        {
            ((_DGMLegendEntries)legendEntriesToDelete).Remove(1);
            Log.Debug("Deleted entry");
        }
    }

    /// <summary>
    /// Throws ImportException with NoActiveMapWindow unless the active window is a MapWindow whose
    /// MapView is a GMMapView.
    /// </summary>
    private GMMapView GetActiveMapView()
    {
        if (((DGMApplication)_application).ActiveWindow is MapWindow mw &&
            mw.MapView is GMMapView mapView)
        {
            return mapView;
        }
        throw new ImportException((int)ParsingErrorCode.NoActiveMapWindow);
    }

    /// <summary>
    /// On success the out parameter is null. An ImportException gives an error carrying its code
    /// and parameters; any other exception gives ErrorReadQuery with the query name as its
    /// parameter. Both cases return null.
    /// </summary>
    private Query? TryReadGeoMediaQueryInformationRecursive(PDBPipe.Query query, out ProcessedItemReference? processingErrorReference)
    {
        processingErrorReference = null;

        try
        {
            return _queryImportExporter.ExportRecursive(query) as Query;
        }
        catch (ImportException importActionException)
        {
            Log.Warn($"Error while reading geomedia query {((_DGMQuery)query).Name} with error code {importActionException.ErrorCode}");
            processingErrorReference = ProcessedItemReference.CreateProcessedQueryReference(((_DGMQuery)query).Name, importActionException.ErrorCode, importActionException.Parameters);
        }
        catch (Exception ex)
        {
            Log.Error($"Unexpected error while reading geomedia query {((_DGMQuery)query).Name} with error  {ex}");
            processingErrorReference = ProcessedItemReference.CreateProcessedQueryReference(((_DGMQuery)query).Name, (int)ErrorMessageConstants.ErrorReadQuery, ((_DGMQuery)query).Name);
        }

        return null;
    }

    /// <summary>
    /// Collects the distinct depending names of all loaded queries and drops those already loaded
    /// or already in errors, comparing by exact string equality. Example: if A depends on B and C,
    /// B depends on C, and D has failed, then loaded {A, B} leaves {C}.
    /// </summary>
    private static List<string> GetMissingQueryNames(List<Query> allSuccessfullyReadQueries, List<ProcessedItemReference> errors)
    {
        return allSuccessfullyReadQueries
               .SelectMany(q => q.DependingQueryNames)
               .Distinct()
               .ToList()
               .Where(queryName => !allSuccessfullyReadQueries.Any(s => s.Name == queryName) &&
                                   !errors.Any(e => e.ProcessedItemName == queryName))
               .ToList();
    }

    #endregion
}

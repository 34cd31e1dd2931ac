namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using System;
    using Exception = System.Exception;
    using System.Collections.Generic;
    using Common;
    using DomainModel.Query;
    using MelleRel.Common;
    using GeoMediaApplication = Intergraph.GeoMedia.GeoMedia.Application;
    using GMGDO = Intergraph.GeoMedia.GDO;
    using GMGeoMedia = Intergraph.GeoMedia.GeoMedia;
    using GMPClient = Intergraph.GeoMedia.PClient;
    using GMPDBPipe = Intergraph.GeoMedia.PDBPipe;

    // Import/export of the OriginatingPipe
    // DomainModel.Query.OriginatingPipe -> Intergraph.GeoMedia.PClient.OriginatingPipe
    internal class OriginatingPipeImportExporter : PipeImportExporterBase<OriginatingPipe, GMPClient.OriginatingPipe>, IRunCacheable
    {
        /// <summary>
        /// Connection types for which the pipe name is joined with a period instead of a tab.
        /// </summary>
        private const string OracleORWDatabase = "OracleORW.GDatabase";
        private const string OracleORODatabase = "OracleORO.GDatabase";
        private const string FeatureQueryFolderName = @"Features";
        private const string PipeTypeName = @"OriginatingPipe";
        private const string PrimaryGeometryPropertyName = "PrimaryGeometryFieldName";
        private const int ConnectionStatusConnected = 1;
        private readonly GMPClient.GeometryStorageService _geometryStorageService;
        /// <summary>
        /// Recordsets imported during the current run, keyed by pipe name and filter. They are kept
        /// until ClearRunCache, so every later import with the same key gets the same recordset
        /// instance.
        /// </summary>
        private readonly Dictionary<string, GMGDO.GRecordset> _runCache = new();

        public OriginatingPipeImportExporter(GeoMediaApplication geoMediaApplication, GMPClient.GeometryStorageService geometryStorageService)
            : base(geoMediaApplication)
        {
            this._geometryStorageService = geometryStorageService;
        }

        public void ClearRunCache()
        {
            _runCache.Clear();
        }

        /// <summary>
        /// ConnectionName is left unset when the connection is not a Connection. GeometryFieldName
        /// is copied only when it is non-empty, so an empty value keeps the domain default.
        /// </summary>
        protected override PipelineBase ExportRecursive(GMPClient.OriginatingPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            var originatingPipe = new OriginatingPipe();

            if (geoMediaPipelineObject.Connection is GMPClient.Connection connection)
            {
                originatingPipe.ConnectionName = connection.ConnectionName;
            }

            originatingPipe.TableName = geoMediaPipelineObject.Table;
            originatingPipe.Filter = geoMediaPipelineObject.Filter;

            // Set the geometry field independently from the spatial filter
            var geometryField = geoMediaPipelineObject.GeometryFieldName as string;
            if (!string.IsNullOrEmpty(geometryField))
            {
                originatingPipe.GeometryFieldName = geometryField;
            }

            return originatingPipe;
        }

        /// <summary>
        /// Lookup order is the run cache, then an unfiltered query of the same name in the Features
        /// folder, and only then a newly created pipe. Every result that is returned is cached.
        /// </summary>
        protected override GMGDO.GRecordset ImportPipeRecursive(OriginatingPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // Queries are used for optimal handling of these pipes
            // Queries in the features folder are searched for the originating pipe query
            // Additionally the last created pipes are cached at run level. Existing Queries will then be used instead of creating new ones.
            // This is needed when the originating pipe is with a region used multiple times e.g. in rules and  subqueries which are then combined.

            // Queries in the features folder should be reused if all parameters are identical

            var document = GeoMediaApplication.Document as GMGeoMedia.Document;
            var geoMediaConnections = document.Connections as GMPClient.Connections;
            // A connection name that cannot be resolved ends the import here with ImportException,
            // before anything is cached or created.
            GMPClient.Connection connection = geoMediaConnections.Item(pipeToImport.ConnectionName)
                ?? throw new ImportException((int)ExceptionCause.CreationFailedBecauseConnectionIsMissing, pipeToImport.GetType().Name, pipeToImport.ConnectionName);

            // Oracle needs a period while SQlServer needs a tab as default query separator
            string originatingPipeName = connection.Type == OracleORWDatabase || connection.Type == OracleORODatabase ? string.Join(".", pipeToImport.ConnectionName, pipeToImport.TableName) : string.Join("\t", pipeToImport.ConnectionName, pipeToImport.TableName);

            // The name doubles as the Features query name and as the first part of the run-cache
            // key, so both depend on the separator chosen above.
            Log.Debug($"Originating pipe name: {originatingPipeName}");

            // Lookup for cached query
            string runCacheKey = originatingPipeName + '\x01' + (pipeToImport.Filter ?? string.Empty);

            // Example key: connection "C" with table "T" on Oracle and filter "A=1" gives
            // "C.T\x01A=1". The \x01 keeps the name and the filter apart. A null filter and an
            // empty filter share one key.
            if (_runCache.TryGetValue(runCacheKey, out GMGDO.GRecordset cachedRecordset))
            {
                return cachedRecordset;
            }

            // This lookup is outside the try below, so any failure here propagates unchanged.
            GMPDBPipe.Queries queryFeaturesFolder = (document.QueryFolder as GMPDBPipe.QueryFolder).QuerySubFolders[FeatureQueryFolderName].Queries;
            GMPClient.OriginatingPipe originatingPipe = null;

            GMGDO.GRecordset recordset = null;

            // Get an existing originating pipe query with the same parameters
            try
            {
                // Get the reusable query
                // Don't reuse queries with a filter
                if (string.IsNullOrEmpty(pipeToImport.Filter))
                {
                    // A failure in this lookup is only logged in the catch below, and the pipe is
                    // then created from scratch.
                    GMPDBPipe.Query queryPipeAlreadyExist = queryFeaturesFolder[originatingPipeName];
                    if (queryPipeAlreadyExist is not null)
                    {
                        recordset = queryPipeAlreadyExist.Recordset as GMGDO.GRecordset;
                        // If the query has no OriginatingPipe extension, recordset is kept but
                        // originatingPipe stays null. A new pipe is then created, and this
                        // recordset serves only as a fallback.
                        originatingPipe = queryPipeAlreadyExist.Recordset.GetExtension(PipeTypeName) as GMPClient.OriginatingPipe;

                        if (originatingPipe is not null)
                        {
                            var existingConnection = originatingPipe.Connection as GMPClient.Connection;
                            // String != is ordinal and treats null and "" as different, so a
                            // stored empty filter does not match a null requested filter.
                            if (originatingPipe.Filter != pipeToImport.Filter || originatingPipe.Table != pipeToImport.TableName || existingConnection.Name != pipeToImport.ConnectionName)
                            {
                                Log.Debug($"There is an originating pipe ({originatingPipeName}) in the features folder, but with different properties. Existing pipe is not used");
                                originatingPipe = null;
                                recordset = null;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Swallowed on purpose, so a broken Features folder never blocks creating a new
                // pipe.
                Log.Error($"Trying to find the originating pipe in the Features Folder of the subqueries failed. Error: {e}");
            }

            string originatingPipeGeometryFieldName = pipeToImport.GeometryFieldName;

            // The complete pipe doesn't exist and should be create
            if (originatingPipe is null)
            {
                try
                {
                    // Create the originating pipe (to create the output recordset and to get the input/output schemas)
                    // such that it can be saved
                    geoMediaConnections.Item(pipeToImport.ConnectionName).CreateOriginatingPipe(out originatingPipe);
                    originatingPipe.Filter = pipeToImport.Filter;
                    originatingPipe.Table = pipeToImport.TableName;

                    // Use the previous primary geometry if no geometry field was saved with the originating pipe
                    // and if there is a GeoMedia Pro property for the primary geometry
                    if (string.IsNullOrEmpty(originatingPipeGeometryFieldName))
                    {
                        // The geometry field is filled from the GeoMedia Pro extended property
                        // only when none was stored with the domain pipe.
                        var propertySet = originatingPipe.OutputRecordset.GetExtension("ExtendedPropertySet") as GMPClient.ExtendedPropertySet;
                        if (propertySet is not null)
                        {
                            originatingPipeGeometryFieldName = propertySet.GetValue(PrimaryGeometryPropertyName) as string;
                        }
                    }

                    if (!string.IsNullOrEmpty(originatingPipeGeometryFieldName))
                    {
                        originatingPipe.GeometryFieldName = originatingPipeGeometryFieldName;

                        var spatialFilters = document.SpatialFilters as GMPClient.SpatialFilters;
                        // The document's default spatial filter is applied only when a geometry
                        // field is known and a default filter exists.
                        if (spatialFilters is not null && spatialFilters.Default is not null)
                        {
                            // Spatial filter isn't exported, i.e. it can only be stored here
                            var spatialFilter = spatialFilters.Default.Geometry;
                            // The geometry is converted to its storage form before it is assigned
                            // to SpatialFilter.
                            _geometryStorageService.GeometryToStorage(spatialFilter, out object persistedGeometry);
                            originatingPipe.SpatialFilter = persistedGeometry;
                            originatingPipe.SpatialOperator = spatialFilters.Default.Operator;
                        }
                    }

                    // Any recordset found in the Features folder is passed on as the fallback for
                    // a connection that is not connected.
                    recordset = SetQueryAndGetOutputRecordset(originatingPipeName, originatingPipe, recordset, pipeToImport.GetType().Name, pipeToImport.ConnectionName);

                    // Only add the queries with default filters to the features queries
                    // This prevents custom filters of being stored as default filters in the features queries
                    if (string.IsNullOrEmpty(pipeToImport.Filter) && this.GeoMediaQuery is not null)
                    {
                        Log.Debug("Adding the new originating pipe to the Features Queries.");
                        // GeoMediaQuery is null when the connection is not connected, so nothing
                        // is appended in that case.
                        queryFeaturesFolder.Append(this.GeoMediaQuery);
                    }
                }
                catch (ImportException)
                {
                    // re-throw
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error($"Failed to create the originating pipe for {originatingPipeName} (connection: {pipeToImport.ConnectionName}, table: {pipeToImport.TableName}). Error: {e}");
                    throw new ImportException((int)ExceptionCause.PipeCreationFailed, pipeToImport.GetType().Name);
                }
            }
            else
            {
                // Recordset and/or original pipe was already found and doesn't need to be created
                recordset = SetQueryAndGetOutputRecordset(originatingPipeName, originatingPipe, recordset, pipeToImport.GetType().Name, pipeToImport.ConnectionName);
            }

            // Failures throw before this point, so only successful imports are cached.
            _runCache[runCacheKey] = recordset;

            return recordset;
        }

        /// <summary>
        /// Returns the pipe's output recordset if its connection is connected, otherwise the folder
        /// recordset. Throws when neither is available.
        /// </summary>
        private GMGDO.GRecordset SetQueryAndGetOutputRecordset(string originatingPipeName, GMPClient.OriginatingPipe originatingPipe, GMGDO.GRecordset recordsetFromFolderQuery, string pipeTypeName, string connectionName)
        {
            // Reset first so that a query from an earlier import is never appended or renamed by
            // the caller.
            this.GeoMediaQuery = null;
            // Assign Geomedia created (or reused from QueryFolders) OriginatingPipe
            // Can only be used if the connection is connected
            if (originatingPipe.Connection is GMPClient.Connection { Status: ConnectionStatusConnected })
            {
                var recordset = originatingPipe.OutputRecordset as GMGDO.GRecordset;

                this.GeoMediaQuery = recordset.GetExtension("Name") as GMPDBPipe.Query;
                // The rename is what lets a later run find this query by name in the Features
                // folder.
                this.GeoMediaQuery.Name = originatingPipeName;
                return recordset;
            }

            // Use query from featurequery folder as a fallback if the connection can't be established/isn't available
            if (recordsetFromFolderQuery is not null)
            {
                return recordsetFromFolderQuery;
            }

            throw new ImportException((int)ExceptionCause.CreationFailedBecauseConnectionIsMissing, pipeTypeName, connectionName);
        }
    }
}

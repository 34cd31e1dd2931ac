/*
 * Maps a domain QueryReference, which carries only the name of a saved query, to and from the
 * GeoMedia recordset of that query. Export reads just the name through GetQueryName. Import looks
 * the name up in the query folders through the injected folder resource access and caches the
 * resulting recordset per name, so repeated references share one recordset until ClearRunCache
 * empties the cache. RecordsetReferencesAnotherQuery decides whether a recordset stands for a
 * reference to a saved query, combining the folder lookup with probes for several pipe extensions.
 */
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PDBPipe;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Query = Intergraph.GeoMedia.PDBPipe.Query;

    /// <summary>
    /// Importer class for Pipes of the type QueryReference
    /// </summary>
    internal class QueryReferenceImportExporter : PipeImportExporterBase<QueryReference, GRecordset>, IRunCacheable
    {
        private const string AmtQueryGroupPropertyName = "AMTQUERYGROUP";
        private readonly IGeoMediaQueryFolderResourceAccess _queryFolderResourceAccess;
        /// <summary>
        /// Keyed by the referenced query name and kept for the lifetime of this instance.
        /// </summary>
        private readonly Dictionary<string, GRecordset> _runCache = new Dictionary<string, GRecordset>();

        public QueryReferenceImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication)
        {
            _queryFolderResourceAccess = queryFolderResourceAccess;
        }

        /// <summary>
        /// Without this call, later imports of a name keep returning the recordset cached by the
        /// first import.
        /// </summary>
        public void ClearRunCache()
        {
            _runCache.Clear();
        }

        #region GeoMedia to Domain Mapping

        /// <summary>
        /// Untyped entry point. The explicit cast throws InvalidCastException for anything that is
        /// not a GRecordset, then the call goes to the typed overload.
        /// </summary>
        public override PipelineBase ExportRecursive(object geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            GRecordset geoMediaRecordset = (GRecordset) geoMediaPipelineObject;
            return ExportRecursive(geoMediaRecordset, exporterAllocator);
        }

        /// <summary>
        /// Only the query name is kept. The Query returned through the out parameter is ignored, so
        /// the pipes behind the referenced query are not exported here.
        /// </summary>
        protected override PipelineBase ExportRecursive(GRecordset geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            Query geoMediaQuery;
            string queryName = GetQueryName(geoMediaPipelineObject, out geoMediaQuery);

            return new QueryReference
                       {
                           ReferencedQueryName = queryName
                       };
        }

        #endregion

        #region Domain to GeoMedia Mapping

        protected override GRecordset ImportPipeRecursive(QueryReference pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // A cache hit returns the very recordset object from the earlier import, without any
            // folder lookup.
            if (_runCache.TryGetValue(pipeToImport.ReferencedQueryName, out GRecordset cachedGeoMediaRecordset))
            {
                return cachedGeoMediaRecordset;
            }

            Query geoMediaQuery = _queryFolderResourceAccess.LoadQueryFromFolder(pipeToImport.ReferencedQueryName);

            // A missing query throws ImportException 1103 with the name. Nothing is cached in that
            // case, so a later import of the same name looks it up again.
            if (geoMediaQuery == null)
            {
                Log.Warn($"The referenced query {pipeToImport.ReferencedQueryName} was not found in the GWS query folders. Import of a pipeline referencing a not existing query does not work.");
                throw new ImportException(1103, pipeToImport.ReferencedQueryName);
            }

            GRecordset geoMediaRecordSet = geoMediaQuery.Recordset as GRecordset;
            // Cached only after a successful lookup, under the same name used as the lookup key.
            _runCache[pipeToImport.ReferencedQueryName] = geoMediaRecordSet;

            return geoMediaRecordSet;
        }

        #endregion

        /// <summary>
        /// Checks whether a record set is a link to another GWS query
        /// </summary>
        /// <param name="geoMediaRecordset">record set to be examined</param>
        /// <returns>
        ///     True: record set referencing to another query,
        ///     False: record set is a real query  
        /// </returns>
        public bool RecordsetReferencesAnotherQuery(GRecordset geoMediaRecordset)
        {
            Log.Debug("Testing if the record set references another query");

            // These flags are combined in the finally block. A COMException part way through
            // leaves them at whatever values were reached, and the result is still computed from
            // them.
            bool referencedQueryNotSaved = false;
            bool norbemexProPipeRecordsetIsWrapped = false;
            bool geoMediaPipeRecordsetIsWrapped = false;
            string queryName = string.Empty;
            bool queryReferencesAnotherQuery = false;

            try
            {
                if (geoMediaRecordset != null)
                {
                    // An empty or null name keeps every flag false and makes the result false.
                    queryName = GetQueryName(geoMediaRecordset, out Query geoMediaQuery);

                    if (!string.IsNullOrEmpty(queryName))
                    {
                        Log.Debug($"Found Query {queryName}");
                        Query geoMediaFolderQuery = _queryFolderResourceAccess.LoadQueryFromFolder(queryName);

                        if (geoMediaFolderQuery == null)
                        {
                            referencedQueryNotSaved = true;
                        }
                        else
                        {
                            // A folder query that is a different object from the recordset's own
                            // query is treated the same as a missing one.
                            if (geoMediaQuery != geoMediaFolderQuery)
                            {
                                referencedQueryNotSaved = true;
                            }

                            Log.Debug($"Found Folder for query, trying to get extension for query. {queryName}");
                            // The extension probes run only when the folder lookup found a query,
                            // so both wrap flags stay false otherwise.
                            if (TryGetNorbemexProExtension(geoMediaRecordset, "AddFieldsPipe"))
                            {
                                Log.Debug("Conditions for norbemexProPipe are true.");
                                norbemexProPipeRecordsetIsWrapped = true;
                            }

                            if (TryGetGeoMediaExtension(geoMediaRecordset, "SchemaProjectionPipe")
                                || TryGetGeoMediaExtension(geoMediaRecordset, "CSSTransformPipe")
                                || TryGetGeoMediaExtension(geoMediaRecordset, "OriginatingPipe"))
                            {
                                Log.Debug("Conditions for geoMediaPipe are true.");
                                geoMediaPipeRecordsetIsWrapped = true;
                            }
                        }
                    }
                }
            }
            catch (COMException)
            {
                Log.Debug("Testing for QueryReference failed with COMException.");
            }
            finally
            {
                // Because && binds tighter than ||, a named recordset yields true when it is
                // either unwrapped by a NorbemexPro pipe and matches its folder query, or wrapped
                // by one of the three GeoMedia pipes. For example, a named recordset with both an
                // AddFieldsPipe NorbemexPro extension and a SchemaProjectionPipe extension is
                // true. A NorbemexPro-wrapped one without any of the three is false.
                if (!string.IsNullOrEmpty(queryName) && (!norbemexProPipeRecordsetIsWrapped && !referencedQueryNotSaved || geoMediaPipeRecordsetIsWrapped))
                {
                    queryReferencesAnotherQuery = true;
                }
            }

            return queryReferencesAnotherQuery;
        }

        /// <summary>
        /// Tries casting a recordset to a NorbemexProPipe
        /// </summary>
        /// <param name="geoMediaRecordset">geoMediaRecordset</param> 
        /// <returns>
        /// True if the casting succeeds
        /// </returns>
        private bool TryGetNorbemexProExtension(GRecordset geoMediaRecordset, string extensionType)
        {
            try
            {
                dynamic castedObject = geoMediaRecordset.GetExtension(extensionType);

                if (castedObject != null
                    && NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames().Contains(castedObject.PipeName))
                {
                    return true;
                }

            }
            catch (COMException)
            {
                Log.Debug($"Invalid cast to {extensionType}. It is not a valid extension type.");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Tries casting a recordset to a GeoMedia Extension
        /// </summary>
        /// <param name="geoMediaRecordset">geoMediaRecordset</param> 
        /// <returns>
        /// True if the casting succeeds
        /// </returns>
        private bool TryGetGeoMediaExtension(GRecordset geoMediaRecordset, string extensionType)
        {
            try
            {
                dynamic castedObject = geoMediaRecordset.GetExtension(extensionType);

                if (castedObject != null)
                {
                    return true;
                }

            }
            catch (COMException)
            {
                Log.Debug($"Invalid cast to {extensionType}. It is not a valid extension type.");
                return false;
            }

            return false;
        }
    }
}

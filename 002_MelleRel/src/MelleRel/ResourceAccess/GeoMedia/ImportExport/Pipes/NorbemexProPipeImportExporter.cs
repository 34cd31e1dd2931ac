/*
 * Handles pipes that are not built from GeoMedia pipe objects but stand for a query stored in a
 * query folder. Export only records the query name, via the base class's GetQueryName. Import
 * looks the query up by name through IGeoMediaQueryFolderResourceAccess and returns its recordset,
 * or throws ImportException 1103 when it is not found. A derived class picks the domain type T and
 * passes the type name that NorbemexProPipeTypeName returns.
 */
using System;
using MelleRel.Common;
using log4net;
using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PDBPipe;
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using DM = MelleRel.DomainModel;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    /// <summary>
    /// The GeoMedia object type is GRecordset, because the pipe is represented by the recordset of
    /// a stored query and not by a pipe object.
    /// </summary>
    internal abstract class NorbemexProPipeImportExporter<T> : PipeImportExporterBase<T, GRecordset>, INorbemexProPipeExporter where T : DM.Query.NorbemexProPipe, new()
    {

        private IGeoMediaQueryFolderResourceAccess _queryFolderResourceAccess;
        private string _norbemexProPipeTypeName;

        public NorbemexProPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess, string norbemexProPipeTypeName) : base(geoMediaApplication)
        {
            // A null query folder access is rejected here, since import depends on it for prefix
            // replacement, loading and removing queries.
            _queryFolderResourceAccess = queryFolderResourceAccess ?? throw new ArgumentNullException("queryFolderResourceAccess");
            _norbemexProPipeTypeName = norbemexProPipeTypeName;
            
        }

        public string NorbemexProPipeTypeName
        {
            get { return _norbemexProPipeTypeName; }
        }
        
        /// <summary>
        /// The untyped entry point casts the object to GRecordset and delegates to the typed
        /// overload below.
        /// </summary>
        public override DM.Query.PipelineBase ExportRecursive(object geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        { 
            var geomediaRecordset = (GRecordset)geoMediaPipelineObject;
            return ExportRecursive(geomediaRecordset, exporterAllocator);
        }

        protected override DM.Query.PipelineBase ExportRecursive(GRecordset recordset, PipelineImportExportAllocatorBase exporterAllocator)
        {
            // Only determine name of the geomedia referenced query
            // No pipeline is created in this case!
            DM.Query.NorbemexProPipe exportPipeline = new T();
            Intergraph.GeoMedia.PDBPipe.Query geomediaReferencedQuery;            
            // Only the name is set. The out query from GetQueryName is not used, and Input stays
            // unset.
            exportPipeline.Name = GetQueryName(recordset, out geomediaReferencedQuery);
            return exportPipeline;
        }
        
        protected override GRecordset ImportPipeRecursive(T pipeToImport, PipelineImportExportAllocatorBase importerAllocator,
            string queryName = "")
        {
            // Geomedia references to queries

            var referencedQueryName = queryName;
            // An explicit query name from the caller wins; nested importers pass an empty string,
            // so the pipe's own Name is used.
            if(string.IsNullOrEmpty(referencedQueryName))
            {
                referencedQueryName = pipeToImport.Name;
            }


            bool checkSecondQueryName = false;
            // The prefix is replaced before the old-name check, so both names compared below carry
            // the same prefix handling.
            referencedQueryName = _queryFolderResourceAccess.ReplacePrefix(referencedQueryName);

            // Check whether pipe references an old text pipe name
            var checkedQueryName = NorbemexProPipeHelper.ReplaceOldTextPipeNames(referencedQueryName);

            // A difference means the helper mapped an old text pipe name to a new one. The new
            // name then gets its prefix replaced too, and the old name is kept as a second
            // candidate.
            if(referencedQueryName != checkedQueryName)
            {
                checkSecondQueryName = true;
                checkedQueryName = _queryFolderResourceAccess.ReplacePrefix(checkedQueryName);
            }

            // The new name is loaded first. If it is missing, the old name is tried. If both
            // exist, the new query is used and the old one is removed from the folder.
            Intergraph.GeoMedia.PDBPipe.Query query = _queryFolderResourceAccess.LoadQueryFromFolder(checkedQueryName);
            if(checkSecondQueryName)
            {
                if(query == null)
                {
                    query = _queryFolderResourceAccess.LoadQueryFromFolder(referencedQueryName);
                }
                else
                {
                    if(_queryFolderResourceAccess.LoadQueryFromFolder(referencedQueryName) != null)
                    {
                        _queryFolderResourceAccess.RemoveQueryFromFolder(referencedQueryName);
                    }
                }
            }

            if (query != null)
            {
                // The loaded query's recordset is returned as the input for the pipe that
                // references it.
                return (object)((_DGMQuery)query).Recordset as GRecordset;
            }
            else
            {
                Log.Warn("The referenced query " + referencedQueryName + " was not found in the GWS query folders. Import of a pipeline referencing a not existing query does not work.");
                // Error 1103 carries the name after prefix replacement, which is also the name
                // written to the warning.
                throw new ImportException(1103, new[] {referencedQueryName});
            }
        }

    }
}

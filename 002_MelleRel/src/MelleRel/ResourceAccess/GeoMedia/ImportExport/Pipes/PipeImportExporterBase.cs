/*
 * Shared base for the classes that convert between domain-model pipes (Td) and GeoMedia pipe
 * objects (Tg). Import enters through ImportRecursive, which casts the domain pipe and passes it
 * to the subclass's ImportPipeRecursive. Export enters through ExportRecursive, which takes the Tg
 * extension from a recordset and passes it to the subclass's typed overload. Subclasses reach
 * their child pipes through the allocator and GetInputPipeline. They must set GeoMediaQuery to
 * their output query before AddExtendedProgIdProperty reads it.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using System;
    using Exception = System.Exception;
    using MelleRel.Common;
    using MelleRel.DomainModel.Query;
    using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
    using GeoMediaApplication = Intergraph.GeoMedia.GeoMedia.Application;
    using GMGDO = Intergraph.GeoMedia.GDO;
    using GMPDBPipe = Intergraph.GeoMedia.PDBPipe;

    internal abstract class PipeImportExporterBase<Td, Tg> : PipelineImportExporterBase, IPipeImportExporter, IPipeImporter, IPipeExporter
       where Td : PipelineBase
    {
        protected PipeImportExporterBase(GeoMediaApplication geoMediaApplication)
        {
            this.GeoMediaApplication = geoMediaApplication;
        }

        /// <summary>
        /// Also the name of the extension that ExportRecursive looks up on a recordset, for example
        /// SpatialDifferencePipe for the spatial difference exporter.
        /// </summary>
        public string GeoMediaPipeTypeName => typeof(Tg).Name;

        public Type DomainModelPipeType => typeof(Td);

        protected GeoMediaApplication GeoMediaApplication { get; }

        /// <summary>
        /// Each import overwrites this with the query of the output recordset it just built, so it
        /// only describes the latest import by this instance.
        /// </summary>
        protected GMPDBPipe.Query GeoMediaQuery { get; set; }

        public virtual GMGDO.GRecordset ImportRecursive(PipelineBase pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName)
        {
            try
            {
                Log.Debug("Create the pipe in GeoMedia for " + pipeToImport.GetType().Name);

                // A pipe that is not of type Td fails this cast, and the InvalidCastException is
                // turned into a PipeCreationFailed ImportException below.
                return this.ImportPipeRecursive((Td)pipeToImport, importerAllocator, queryName);
            }
            catch (ImportException)
            {
                // re-throw
                throw;
            }
            catch (Exception e)
            {
                // Other failures are logged and replaced by a generic PipeCreationFailed
                // ImportException. ImportExceptions from deeper in the recursion skip this handler
                // and keep their specific cause.
                Log.Warn($"Error while importing the query of type {pipeToImport.GetType()}. Error: {e}");
                throw new ImportException((int)ExceptionCause.PipeCreationFailed, pipeToImport.GetType().Name);
            }
        }

        public virtual PipelineBase ExportRecursive(object geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            var recordset = (GMGDO.GRecordset)geoMediaPipelineObject;
            // The recordset exposes its pipe as an extension named after the GeoMedia type. The
            // result goes to the protected Tg overload, which overload resolution prefers over
            // this object overload.
            var pipeline = (Tg)recordset.GetExtension(this.GeoMediaPipeTypeName);
            return this.ExportRecursive(pipeline, exporterAllocator);
        }

        protected abstract GMGDO.GRecordset ImportPipeRecursive(Td pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "");

        protected abstract PipelineBase ExportRecursive(Tg geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator);

        protected void ReopenRecordset(GMGDO.GRecordset recordset)
        {
            try
            {
                // Call Close/Open on Notification object to allow input recordset properties to be used.
                // Otherwise input properties won't be usable and GetRows would return an empty list
                var notification = recordset.GetExtension("Notification") as Intergraph.GeoMedia.PClient.Notification;
                // If the Notification extension is missing, the null reference fails here and
                // becomes a ReopenRecordsetFailed ImportException.
                notification.Reopen();
            }
            catch (Exception e)
            {
                Log.Error($"Reopening the recordset failed: {e}");
                throw new ImportException((int)ExceptionCause.ReopenRecordsetFailed);
            }
        }

        protected void AddExtendedProgIdProperty(Pipe pipeToImport, string progIdPropertyValue)
        {
            if (pipeToImport.DoesPipeSupportProgId)
            {
                // Recordset Extended Property to show in GeoMedia Pro that this is not one of the standard query types
                Log.Debug($"Adding PropertiesControlProgID with value {progIdPropertyValue}");
                // Reads GeoMediaQuery, so the caller must already have set it to the query of its
                // output recordset.
                this.GeoMediaQuery.PropertySet.SetValue(ControlProgIdPropertyName, progIdPropertyValue);
            }
        }

        protected PipelineBase GetInputPipeline(GMGDO.GRecordset recordset, PipelineImportExportAllocatorBase exporterAllocator)
        {
            // Recursion step for export: the allocator picks the exporter that matches the input
            // recordset, and that exporter may call back here for its own inputs.
            return exporterAllocator.GetExporter(recordset)
                        .ExportRecursive(recordset, exporterAllocator);
        }

        // query (also sub query) name of Geomedia. used e.g. to dynamically generate output field names
        // i.e. to solve out of date pipes when in subqueries another pipe has been changed
        protected string GetQueryName(GMGDO.GRecordset recordset, out GMPDBPipe.Query geoMediaQuery)
        {
            string queryName = null;
            // Returns null when the recordset has no Name query. An empty name triggers the
            // transform-pipe fallback below.
            geoMediaQuery = recordset.GetExtension("Name") as GMPDBPipe.Query;
            if (geoMediaQuery is not null)
            {
                queryName = geoMediaQuery.Name;

                if (string.IsNullOrEmpty(queryName))
                {
                    const string transformPipeName = @"CSSTransformPipe";

                    var traversalExtension = recordset.GetExtension("PipeTraversal") as GMPDBPipe.TraversalExtension;
                    // Example: a CSSTransformPipe with an empty name of its own, over an input
                    // query named Parcels, yields Parcels. Any other pipe type keeps the empty
                    // name.
                    if (traversalExtension is not null && traversalExtension.PipeExtensionName is transformPipeName)
                    {
                        // This is a transform pipe and naming is collected from input cursor
                        var transformPipe = recordset.GetExtension(transformPipeName) as GMPDBPipe.CSSTransformPipe;
                        if (transformPipe is not null)
                        {
                            var inputQuery = transformPipe.InputRecordset.GetExtension("Name") as GMPDBPipe.Query;
                            if (inputQuery is not null)
                            {
                                queryName = inputQuery.Name;
                                Log.Debug($"Retrieved queryName ({queryName}) via transform pipe");
                            }
                        }
                    }
                }
            }

            return queryName;
        }
    }
}

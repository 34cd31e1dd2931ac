/*
 * Converts a GeoMedia graphics-text pipe to its domain-model counterpart and back. In both
 * directions it copies the same six settings: alignment, point placement angle and mode, input and
 * output geometry field names, and string content. Export then hands the input recordset to
 * GetInputPipeline. Import creates the pipe from the "GMService.GraphicsTextPipe" service and
 * imports the nested input through the allocator. It attaches that input, then returns the output
 * recordset after storing the query under its "Name" extension in GeoMediaQuery.
 */
using log4net;

using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.GMService;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using DM = MelleRel.DomainModel;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    /// <summary>
    /// Encapsulates base methods for import and export of a pipeline in the context of GeoMedia as ole db provider
    /// </summary>
    internal class GraphicsTextPipeImportExporter  : PipeImportExporterBase<DM.Query.GraphicsTextPipe, GraphicsTextPipe>
    {

        public GraphicsTextPipeImportExporter(Application geoMediaApplication) : base(geoMediaApplication)
        {
            
        }

        protected override DM.Query.PipelineBase ExportRecursive(GraphicsTextPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            // Casting to _GraphicsTextPipe exposes the placement, content and recordset properties
            // read below.
            var geoMediaPipeline = (_GraphicsTextPipe)geoMediaPipelineObject;
            
            DM.Query.GraphicsTextPipe exportPipeline = new DM.Query.GraphicsTextPipe();
            exportPipeline.Alignment = geoMediaPipeline.Alignment;
            exportPipeline.PointPlacementAngle = geoMediaPipeline.PointPlacementAngle;
            exportPipeline.PointPlacementMode = geoMediaPipeline.PointPlacementMode;
            exportPipeline.InputGeometryFieldName = geoMediaPipeline.InputGeometryFieldName;
            exportPipeline.OutputGeometryFieldName= geoMediaPipeline.OutputGeometryFieldName;

            exportPipeline.StringContent= geoMediaPipeline.StringContent;

            // The recordset is cast through object so the conversion to the GDO recordset type is
            // checked at run time.
            var geomediaRecordset = (object)geoMediaPipeline.InputRecordset as GRecordset;
            DM.Query.PipelineBase inputPipeline = GetInputPipeline(geomediaRecordset, exporterAllocator);
            
            exportPipeline.Input = inputPipeline;
            return exportPipeline;
        }
        
        protected override GRecordset ImportPipeRecursive(DM.Query.GraphicsTextPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator,
            string queryName = "")
        {

            // The service name here uses the GMService prefix, not the GeoMedia prefix used by the
            // other pipe importers in this document.
            var geoMediaPipeline = GeoMediaApplication.CreateService("GMService.GraphicsTextPipe") as GraphicsTextPipe;

            geoMediaPipeline.Alignment = pipeToImport.Alignment;
            geoMediaPipeline.PointPlacementAngle = pipeToImport.PointPlacementAngle;
            geoMediaPipeline.PointPlacementMode = pipeToImport.PointPlacementMode;
            geoMediaPipeline.InputGeometryFieldName = pipeToImport.InputGeometryFieldName;
            geoMediaPipeline.OutputGeometryFieldName = pipeToImport.OutputGeometryFieldName;
            geoMediaPipeline.StringContent = pipeToImport.StringContent;


            // The input pipe is imported only after all six settings are on the GeoMedia pipe. An
            // empty query name makes any query-referencing input use its own name.
            var inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator, "");
            // The pipe takes its input as a PClient interop recordset, so the GDO recordset is
            // converted through object at run time.
            geoMediaPipeline.InputRecordset = (object)inputRecordset as Intergraph.GeoMedia.PClient.GRecordset;
            
            // The variable now holds the pipe's output, which callers chain on; GeoMediaQuery is
            // taken from its "Name" extension.
            inputRecordset = (object)geoMediaPipeline.OutputRecordset as GRecordset;
            GeoMediaQuery = inputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;


          
            return inputRecordset;
        }
        
    }
}

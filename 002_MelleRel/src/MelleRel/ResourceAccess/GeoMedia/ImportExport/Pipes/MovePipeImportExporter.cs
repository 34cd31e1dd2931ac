/*
 * Converts a GeoMedia move pipe to its domain-model counterpart and back. A move pipe carries the
 * DeltaX, DeltaY and DeltaZ offsets and the input and output geometry field names. Export copies
 * these five values from the GeoMedia pipe and passes its input recordset to GetInputPipeline.
 * Import creates the pipe from the "GeoMedia.MovePipe" service and sets the same five values. It
 * imports the nested input through the allocator and attaches it. It then returns the output
 * recordset after storing its "Name" query in GeoMediaQuery.
 */
using log4net;

using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PPipe;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using DM = MelleRel.DomainModel;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    /// <summary>
    /// Encapsulates base methods for import and export of a pipeline in the context of GeoMedia as ole db provider
    /// </summary>
    internal class MovePipeImportExporter  : PipeImportExporterBase<DM.Query.MovePipe, MovePipe>
    {

        public MovePipeImportExporter(Application geoMediaApplication) : base(geoMediaApplication)
        {
            
        }
        
        protected override DM.Query.PipelineBase ExportRecursive(MovePipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            // Casting to IGMMovePipe exposes the offsets, field names and input recordset read
            // below.
            var geoMediaPipeline = (IGMMovePipe)geoMediaPipelineObject;
            
            DM.Query.MovePipe exportPipeline = new DM.Query.MovePipe();
            // The three offsets are copied unchanged in both directions, so a round trip keeps the
            // same move.
            exportPipeline.DeltaX = geoMediaPipeline.DeltaX;
            exportPipeline.DeltaY = geoMediaPipeline.DeltaY;
            exportPipeline.DeltaZ = geoMediaPipeline.DeltaZ;
            exportPipeline.InputGeometryFieldName = geoMediaPipeline.InputGeometryFieldName;
            exportPipeline.OutputGeometryFieldName= geoMediaPipeline.OutputGeometryFieldName;

            var geomediaRecordset = geoMediaPipeline.InputRecordset;
            // The input is exported with the same allocator, so nested pipes become the domain
            // pipeline's Input chain.
            DM.Query.PipelineBase inputPipeline = GetInputPipeline(geomediaRecordset, exporterAllocator);

            exportPipeline.Input = inputPipeline;
            return exportPipeline;
        }
        
        protected override GRecordset ImportPipeRecursive(DM.Query.MovePipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator,
            string queryName = "")
        {

            // A new GeoMedia move pipe is created for each import; its settings are set before its
            // input is attached.
            var geoMediaPipeline = GeoMediaApplication.CreateService("GeoMedia.MovePipe") as MovePipe;

            geoMediaPipeline.DeltaX = pipeToImport.DeltaX;
            geoMediaPipeline.DeltaY = pipeToImport.DeltaY;
            geoMediaPipeline.DeltaZ = pipeToImport.DeltaZ;
            geoMediaPipeline.InputGeometryFieldName = pipeToImport.InputGeometryFieldName;
            geoMediaPipeline.OutputGeometryFieldName = pipeToImport.OutputGeometryFieldName;
            
            // The importer is chosen by the input pipe's runtime type. An empty query name lets a
            // query-referencing input use its own name.
            var inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator, "");
            geoMediaPipeline.InputRecordset = inputRecordset;
            
            // The variable now holds the pipe's output recordset, which is returned and gives
            // GeoMediaQuery through its "Name" extension.
            inputRecordset = geoMediaPipeline.OutputRecordset;
            GeoMediaQuery = inputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            return inputRecordset;
        }
        
    }
}

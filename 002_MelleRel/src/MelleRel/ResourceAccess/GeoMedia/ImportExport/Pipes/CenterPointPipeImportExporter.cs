/*
 * Converts a GeoMedia center-point pipe to its domain-model counterpart and back. Export copies
 * the input and output geometry field names from the GeoMedia pipe, then passes the pipe's input
 * recordset to the base class's GetInputPipeline, which exports it with the same allocator. Import
 * runs the other way. It creates a new GeoMedia pipe and copies the field names onto it. It then
 * imports the nested input pipe through the allocator and attaches that recordset. Finally it
 * returns the pipe's output recordset and stores the query found under its "Name" extension in
 * GeoMediaQuery.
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
    internal class CenterPointPipeImportExporter  : PipeImportExporterBase<DM.Query.CenterPointPipe, CenterPointPipe>
    {

        public CenterPointPipeImportExporter(Application geoMediaApplication) : base(geoMediaApplication)
        {
            
        }
        
        protected override DM.Query.PipelineBase ExportRecursive(CenterPointPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            // Casting to the IGMCenterPointPipe interface gives access to the field name and
            // recordset properties read below.
            var geoMediaPipeline = (IGMCenterPointPipe)geoMediaPipelineObject;
            
            DM.Query.CenterPointPipe exportPipeline = new DM.Query.CenterPointPipe();
            exportPipeline.InputGeometryFieldName = geoMediaPipeline.InputGeometryFieldName;
            exportPipeline.OutputGeometryFieldName= geoMediaPipeline.OutputGeometryFieldName;

            var geomediaRecordset = geoMediaPipeline.InputRecordset;
            // The input pipe is exported with the same allocator, so the domain pipeline nests the
            // same way as the GeoMedia chain.
            DM.Query.PipelineBase inputPipeline = GetInputPipeline(geomediaRecordset, exporterAllocator);

            exportPipeline.Input = inputPipeline;
            return exportPipeline;
        }
        
        protected override GRecordset ImportPipeRecursive(DM.Query.CenterPointPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator,
            string queryName = "")
        {

            // Each import creates a fresh GeoMedia pipe from its service name and sets the field
            // names before the input is attached.
            var geoMediaPipeline = GeoMediaApplication.CreateService("GeoMedia.CenterPointPipe") as CenterPointPipe;

            geoMediaPipeline.InputGeometryFieldName = pipeToImport.InputGeometryFieldName;
            geoMediaPipeline.OutputGeometryFieldName = pipeToImport.OutputGeometryFieldName;
            
            // The allocator chooses an importer from the runtime type of the input pipe. An empty
            // query name is passed, so a query-referencing input falls back to its own pipe name.
            var inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator, "");
            geoMediaPipeline.InputRecordset = inputRecordset;
            
            // The variable is reused: from here on it holds the pipe's output recordset, which is
            // returned to the caller and is where GeoMediaQuery comes from.
            inputRecordset = geoMediaPipeline.OutputRecordset;
            GeoMediaQuery = inputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            return inputRecordset;
        }
        
    }
}

/*
 * Converts a spatial difference pipe, with its input and mask child pipes and four field names,
 * between the domain model and GeoMedia. Export copies the field names and exports the input and
 * mask recordsets recursively. Import creates the GeoMedia service, imports both child pipes
 * through the allocator, then records the output query and tags it with its ProgID.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using MelleRel.DomainModel.Query;
    using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
    using GeoMediaApplication = Intergraph.GeoMedia.GeoMedia.Application;
    using GMGDO = Intergraph.GeoMedia.GDO; // For Recordset
    using GMPPipe = Intergraph.GeoMedia.PPipe; // For SpatialDifferencePipe

    internal class SpatialDifferencePipeImportExporter : PipeImportExporterBase<SpatialDifferencePipe, GMPPipe.SpatialDifferencePipe>
    {
        private const string ProgIdPropertyValue = "GMControl.GMSpatialDifferenceProps";

        public SpatialDifferencePipeImportExporter(GeoMediaApplication geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        protected override PipelineBase ExportRecursive(GMPPipe.SpatialDifferencePipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            // Only the field names are copied here; the two child pipes are filled in below from
            // their recordsets.
            var spatialDifferencePipe = new SpatialDifferencePipe
            {
                InputGeometryFieldName = geoMediaPipelineObject.InputGeometryFieldName,
                MaskGeometryFieldName = geoMediaPipelineObject.MaskGeometryFieldName,
                OutputGeometryFieldName = geoMediaPipelineObject.OutputGeometryFieldName,
                OutputStatusFieldName = geoMediaPipelineObject.OutputStatusFieldName,
            };

            GMGDO.GRecordset inputRecordset = geoMediaPipelineObject.InputRecordset;
            // The input is exported before the mask, and each goes through whichever exporter the
            // allocator picks for that recordset.
            PipelineBase inputPipe = this.GetInputPipeline(inputRecordset, exporterAllocator);
            spatialDifferencePipe.Input = inputPipe;

            GMGDO.GRecordset maskRecordset = geoMediaPipelineObject.MaskRecordset;
            PipelineBase maskPipe = this.GetInputPipeline(maskRecordset, exporterAllocator);
            spatialDifferencePipe.MaskPipe = maskPipe;

            return spatialDifferencePipe;
        }

        protected override GMGDO.GRecordset ImportPipeRecursive(SpatialDifferencePipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // The as cast yields null if the service is not this pipe type. That null fails at the
            // first property assignment, and ImportRecursive wraps the failure.
            Intergraph.GeoMedia.PPipe.SpatialDifferencePipe spatialDifferencePipe = this.GeoMediaApplication.CreateService("GeoMedia.SpatialDifferencePipe") as Intergraph.GeoMedia.PPipe.SpatialDifferencePipe;

            spatialDifferencePipe.InputGeometryFieldName = pipeToImport.InputGeometryFieldName;
            spatialDifferencePipe.MaskGeometryFieldName = pipeToImport.MaskGeometryFieldName;
            spatialDifferencePipe.OutputGeometryFieldName = pipeToImport.OutputGeometryFieldName;
            spatialDifferencePipe.OutputStatusFieldName = pipeToImport.OutputStatusFieldName;

            // Both child pipes get an empty query name. An ImportException from either child, such
            // as a missing connection, passes unchanged through ImportRecursive.
            GMGDO.GRecordset inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator, "");
            spatialDifferencePipe.InputRecordset = inputRecordset;

            GMGDO.GRecordset maskRecordset = importerAllocator.GetImporter(pipeToImport.MaskPipe.GetType()).ImportRecursive(pipeToImport.MaskPipe, importerAllocator, "");
            spatialDifferencePipe.MaskRecordset = maskRecordset;

            GMGDO.GRecordset outputRecordset = spatialDifferencePipe.OutputRecordset;
            // Must be set before AddExtendedProgIdProperty, which writes into this query's
            // property set.
            this.GeoMediaQuery = outputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            // Add/Modify extended properties according to the value of pipeToImport.DoesPipeSupportProgId
            this.AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return outputRecordset;
        }
    }
}

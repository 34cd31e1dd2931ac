/*
 * Converts a spatial subset pipe between the domain model and GeoMedia, covering its input and
 * filter child pipes, distance, operator, NOT flag and status field. Export copies the scalar
 * settings and exports both child recordsets recursively. Import builds the GeoMedia service and
 * imports the filter pipe before the input pipe. It also adjusts the spatial operator when a
 * distance is given.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using MelleRel.DomainModel.Query;
    using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
    using GeoMediaApplication = Intergraph.GeoMedia.GeoMedia.Application;
    using GMGDO = Intergraph.GeoMedia.GDO; // For Recordset
    using GMPDBPipe = Intergraph.GeoMedia.PDBPipe; // For Query
    using GMPPipe = Intergraph.GeoMedia.PPipe; // For SpatialSubsetPipe

    internal class SpatialSubsetPipeImportExporter : PipeImportExporterBase<SpatialSubsetPipe, GMPPipe.SpatialSubsetPipe>
    {
        private const string ProgIdPropertyValue = "GMControl.GMSpatialSubsetProps";

        public SpatialSubsetPipeImportExporter(GeoMediaApplication geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        protected override PipelineBase ExportRecursive(GMPPipe.SpatialSubsetPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            // Distance and operator are copied as stored. A pipe whose operator 8 was promoted to
            // 9 on import, because it had a distance, therefore exports back as 9.
            var spatialSubsetPipe = new SpatialSubsetPipe
            {
                Distance = geoMediaPipelineObject.Distance,
                FilterGeometryFieldName = geoMediaPipelineObject.FilterGeometryFieldName,
            };

            GMGDO.GRecordset filterRecordset = geoMediaPipelineObject.FilterRecordset;
            // The filter pipe is exported before the input, and each goes through the exporter the
            // allocator picks for its recordset.
            PipelineBase filterPipe = this.GetInputPipeline(filterRecordset, exporterAllocator);
            spatialSubsetPipe.FilterPipe = filterPipe;
            spatialSubsetPipe.InputGeometryFieldName = geoMediaPipelineObject.InputGeometryFieldName;

            GMGDO.GRecordset inputRecordset = geoMediaPipelineObject.InputRecordset;
            PipelineBase inputPipe = this.GetInputPipeline(inputRecordset, exporterAllocator);
            spatialSubsetPipe.Input = inputPipe;
            spatialSubsetPipe.NotOperator = geoMediaPipelineObject.NotOperator;
            spatialSubsetPipe.OutputStatusFieldName = geoMediaPipelineObject.OutputStatusFieldName;
            spatialSubsetPipe.SpatialOperator = geoMediaPipelineObject.SpatialOperator;

            return spatialSubsetPipe;
        }

        protected override GMGDO.GRecordset ImportPipeRecursive(SpatialSubsetPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // A spatialsubset pipe the constants 
            // 8: SpatialFilterWithin
            // 9: SpatialFilterWithinDistance
            // 10: SpatialFilterContainingDistance

            Intergraph.GeoMedia.PPipe.SpatialSubsetPipe spatialSubsetPipe = this.GeoMediaApplication.CreateService("GeoMedia.SpatialSubsetPipe") as Intergraph.GeoMedia.PPipe.SpatialSubsetPipe;

            spatialSubsetPipe.FilterGeometryFieldName = pipeToImport.FilterGeometryFieldName;
            // Both child imports pass an empty query name and ignore the queryName given to this
            // method.
            GMGDO.GRecordset filterRecordset = importerAllocator.GetImporter(pipeToImport.FilterPipe.GetType()).ImportRecursive(pipeToImport.FilterPipe, importerAllocator, queryName: "");
            spatialSubsetPipe.FilterRecordset = filterRecordset;

            spatialSubsetPipe.InputGeometryFieldName = pipeToImport.InputGeometryFieldName;
            var inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator, queryName: "");
            spatialSubsetPipe.InputRecordset = inputRecordset;

            spatialSubsetPipe.Distance = pipeToImport.Distance;
            spatialSubsetPipe.NotOperator = pipeToImport.NotOperator;
            spatialSubsetPipe.OutputStatusFieldName = pipeToImport.OutputStatusFieldName;

            // Operator 8 with a positive distance is promoted to 9, the within-distance constant.
            // Example: distance 5 with operator 8 sends 9, distance 0 with operator 8 sends 8, and
            // distance 5 with operator 10 sends 10 unchanged.
            if (pipeToImport.Distance > 0 && pipeToImport.SpatialOperator == 8)
            {
                spatialSubsetPipe.SpatialOperator = 9; //SpatialOperatorConstants.SpatialFilterWithinDistance;
            }
            else
            {
                spatialSubsetPipe.SpatialOperator = pipeToImport.SpatialOperator;
            }

            GMGDO.GRecordset outputRecordset = spatialSubsetPipe.OutputRecordset;
            // Set before AddExtendedProgIdProperty, which writes the ProgID into this query's
            // property set when the domain pipe supports it.
            this.GeoMediaQuery = outputRecordset.GetExtension("Name") as GMPDBPipe.Query;

            this.AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return outputRecordset;
        }
    }
}

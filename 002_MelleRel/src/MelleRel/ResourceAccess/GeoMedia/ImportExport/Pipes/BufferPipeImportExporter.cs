/*
 * Converts between a GeoMedia buffer zone pipe and the domain BufferPipe in both directions. The
 * buffer and distance types go through EnumConverter, and the distance, field names and units are
 * copied directly. The input distance field name is carried only when the distance type is not
 * constant distance. Import sets every property before importing the domain Input through the
 * allocator, then stores the output recordset's "Name" query and registers the ProgID.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using DomainModel.Query;
    using Intergraph.GeoMedia.GDO;
    using Intergraph.GeoMedia.GeoMedia;
    using Intergraph.GeoMedia.PPipe;
    using GeoMediaPipe = Intergraph.GeoMedia.PPipe.BufferPipe;
    using InternalPipe = DomainModel.Query.BufferPipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class BufferPipeImportExporter : Pipes.PipeImportExporterBase<InternalPipe, GeoMediaPipe>
    {
        private const string ProgIdPropertyValue = "GMControl.GMBufferZoneProps";

        public BufferPipeImportExporter(Application geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        /// <summary>
        /// Export copies the settings first and resolves the input recordset into a domain pipeline
        /// last, through GetInputPipeline.
        /// </summary>
        protected override PipelineBase ExportRecursive(GeoMediaPipe geoMediaPipelineObject, Common.PipelineImportExportAllocatorBase exporterAllocator)
        {
            InternalPipe exportPipe = new InternalPipe();
            // Both enums are converted through EnumConverter; the numeric distance is copied
            // unchanged.
            exportPipe.BufferType = ResourceAccess.GeoMedia.ImportExport.Pipes.Converter.EnumConverter.ToDomainModelEnum(geoMediaPipelineObject.BufferType);
            exportPipe.DistanceType = ResourceAccess.GeoMedia.ImportExport.Pipes.Converter.EnumConverter.ToDomainModelEnum(geoMediaPipelineObject.DistanceType);

            exportPipe.InputDistance = geoMediaPipelineObject.InputDistance;

            // A per-record distance field is only meaningful for non-constant distances, so for
            // gmBufferConstantDistance the domain pipe gets an empty string instead of whatever
            // name GeoMedia holds.
            if (geoMediaPipelineObject.DistanceType != GMBufferZoneDistanceConstants.gmBufferConstantDistance)
            {
                exportPipe.InputDistanceFieldName = geoMediaPipelineObject.InputDistanceFieldName;
            }
            else
            {
                exportPipe.InputDistanceFieldName = string.Empty;
            }

            // The unit and all geometry, distance and status field names are copied as they are,
            // with no empty-string checks.
            exportPipe.InputDistanceUnit = geoMediaPipelineObject.InputDistanceUnit;
            exportPipe.InputGeometryFieldName = geoMediaPipelineObject.InputGeometryFieldName;
            exportPipe.OutputDistanceFieldName = geoMediaPipelineObject.OutputDistanceFieldName;
            exportPipe.OutputGeometryFieldName = geoMediaPipelineObject.OutputGeometryFieldName;
            exportPipe.OutputStatusFieldName = geoMediaPipelineObject.OutputStatusFieldName;

            GRecordset geoMediaRecordset = geoMediaPipelineObject.InputRecordset;

            PipelineBase inputPipeline = GetInputPipeline(geoMediaRecordset, exporterAllocator);
            exportPipe.Input = inputPipeline;

            return exportPipe;
        }

        protected override GRecordset ImportPipeRecursive(InternalPipe pipeToImport, Common.PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // Create new Buffer Pipe
            GeoMediaPipe geoMediaPipeline = GeoMediaApplication.CreateService("GeoMedia.BufferPipe") as GeoMediaPipe;

            // DistanceType is assigned here before the check below reads it back, so the converted
            // GeoMedia constant, not the domain value, decides the branch.
            geoMediaPipeline.BufferType = ResourceAccess.GeoMedia.ImportExport.Pipes.Converter.EnumConverter.ToGeoMediaConstant(pipeToImport.BufferType);
            geoMediaPipeline.DistanceType = ResourceAccess.GeoMedia.ImportExport.Pipes.Converter.EnumConverter.ToGeoMediaConstant(pipeToImport.DistanceType);

            geoMediaPipeline.InputDistance = pipeToImport.InputDistance;

            // With a constant distance, InputDistanceFieldName is not assigned at all, which
            // matches export writing an empty string in that case.
            if (geoMediaPipeline.DistanceType != GMBufferZoneDistanceConstants.gmBufferConstantDistance)
            {
                geoMediaPipeline.InputDistanceFieldName = pipeToImport.InputDistanceFieldName;
            }

            // These field names and the unit are assigned even when empty; there are no guards
            // like those in the aggregation importer.
            geoMediaPipeline.InputDistanceUnit = pipeToImport.InputDistanceUnit;
            geoMediaPipeline.InputGeometryFieldName = pipeToImport.InputGeometryFieldName;
            geoMediaPipeline.OutputDistanceFieldName = pipeToImport.OutputDistanceFieldName;
            geoMediaPipeline.OutputGeometryFieldName = pipeToImport.OutputGeometryFieldName;
            geoMediaPipeline.OutputStatusFieldName = pipeToImport.OutputStatusFieldName;

            // The input is imported only after every buffer property has been set, and the import
            // may recurse into further nested pipes.
            GRecordset inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator);
            geoMediaPipeline.InputRecordset = inputRecordset;

            // should be an recordset
            var outputRecordset = geoMediaPipeline.OutputRecordset;

            // GeoMediaQuery takes the output recordset's "Name" extension, or null if it is not a
            // Query.
            GeoMediaQuery = outputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return outputRecordset;
        }
    }
}

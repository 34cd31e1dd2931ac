/*
 * Converts a union pipe, an ordered list of input pipes plus an output schema mode, between the
 * domain model and GeoMedia. Export walks the GeoMedia input recordsets by index and exports each
 * one recursively. Import imports each domain input in list order and appends its recordset, so
 * input order survives a round trip.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using MelleRel.DomainModel.Query;
    using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
    using GeoMediaApplication = Intergraph.GeoMedia.GeoMedia.Application;
    using GMGDO = Intergraph.GeoMedia.GDO; // For Recordset
    using GMPDBPipe = Intergraph.GeoMedia.PDBPipe; // For UnionPipe

    internal class UnionPipeImportExporter : PipeImportExporterBase<UnionPipe, GMPDBPipe.UnionPipe>
    {
        private const string ProgIdPropertyValue = "GMControl.GMUnion";

        public UnionPipeImportExporter(GeoMediaApplication geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        protected override PipelineBase ExportRecursive(GMPDBPipe.UnionPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            var unionPipe = new UnionPipe();

            // Convert the output schema mode
            unionPipe.OutputSchemaMode = Converter.EnumConverter.ToDomainModelEnum(geoMediaPipelineObject.OutputSchemaMode);

            // Loop through the input pipes
            for (int i = 0; i < geoMediaPipelineObject.InputRecordsets.Count; i++)
            {
                // Indexing runs from 0 to Count minus 1, and each entry is cast to a recordset
                // before its exporter is looked up.
                var inputRecordset = geoMediaPipelineObject.InputRecordsets[i] as GMGDO.GRecordset;
                PipelineBase inputPipe = this.GetInputPipeline(inputRecordset, exporterAllocator);
                unionPipe.InputPipes.Add(inputPipe);
            }

            return unionPipe;
        }

        protected override GMGDO.GRecordset ImportPipeRecursive(UnionPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            Intergraph.GeoMedia.PDBPipe.UnionPipe unionPipe = this.GeoMediaApplication.CreateService("GeoMedia.UnionPipe") as Intergraph.GeoMedia.PDBPipe.UnionPipe;
            unionPipe.OutputSchemaMode = Converter.EnumConverter.ToGeoMediaConstant(pipeToImport.OutputSchemaMode);

            foreach (PipelineBase inputPipe in pipeToImport.InputPipes)
            {
                // Each input is imported through the importer for its own domain type, with an
                // empty query name. A failure in any input aborts the whole union import.
                GMGDO.GRecordset inputRecordset = importerAllocator.GetImporter(inputPipe.GetType()).ImportRecursive(inputPipe, importerAllocator, "");

                unionPipe.InputRecordsets.Append(inputRecordset as Intergraph.GeoMedia.PDBPipe.GRecordset);
                Log.Debug("Added input recordset for " + inputPipe.GetType().Name);
            }

            var recordset = unionPipe.OutputRecordset as GMGDO.GRecordset;
            // Set before AddExtendedProgIdProperty, which needs this query when the pipe supports
            // a ProgID.
            GeoMediaQuery = recordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            // Add/Modify extended properties according to the value of pipeToImport.DoesPipeSupportProgId
            this.AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return recordset;
        }
    }
}

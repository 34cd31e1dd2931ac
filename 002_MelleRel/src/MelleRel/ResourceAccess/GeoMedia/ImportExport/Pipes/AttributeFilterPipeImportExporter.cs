/*
 * Converts between a GeoMedia attribute filter pipe and the domain AttributeFilterPipe. Export
 * copies the filter text and turns the input recordset into a domain pipeline via
 * GetInputPipeline. Import creates a GeoMedia attribute filter pipe, sets the filter, imports the
 * domain Input through the allocator's importer for its runtime type, stores the output
 * recordset's "Name" query in GeoMediaQuery and registers the ProgID.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using System.Diagnostics.CodeAnalysis;
    using DomainModel.Query;
    using Intergraph.GeoMedia.GDO;
    using Intergraph.GeoMedia.GeoMedia;
    using GeoMediaPipe = Intergraph.GeoMedia.PDBPipe.AttributeFilterPipe;
    using InternalPipe = DomainModel.Query.AttributeFilterPipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class AttributeFilterPipeImportExporter : Pipes.PipeImportExporterBase<InternalPipe, GeoMediaPipe>
    {
        private const string ProgIdPropertyValue = "GMControl.GMFeatureComboBoxInput";

        public AttributeFilterPipeImportExporter(Application geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        /// <summary>
        /// The filter is copied first; the input pipeline is resolved from the recordset
        /// afterwards, with the same allocator passed along.
        /// </summary>
        protected override PipelineBase ExportRecursive(GeoMediaPipe geoMediaPipelineObject, Common.PipelineImportExportAllocatorBase exporterAllocator)
        {
            InternalPipe exportPipe = new InternalPipe();
            exportPipe.Filter = geoMediaPipelineObject.Filter;

            // The as cast yields null if InputRecordset is not a GRecordset, and that null is then
            // passed to GetInputPipeline.
            var geoMediaRecordset = geoMediaPipelineObject.InputRecordset as GRecordset;

            PipelineBase inputPipeline = GetInputPipeline(geoMediaRecordset, exporterAllocator);
            exportPipe.Input = inputPipeline;

            return exportPipe;
        }

        [SuppressMessage("Style", "IDE0018:Inline-Deklaration durch Aufzählung", Justification = "<Ausstehend>")]
        protected override GRecordset ImportPipeRecursive(InternalPipe pipeToImport, Common.PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // Create new Attribute Filter Pipe
            GeoMediaPipe geoMediaPipeline = GeoMediaApplication.CreateService("GeoMedia.AttributeFilterPipe") as GeoMediaPipe;

            // The filter is set before the input is imported, unlike the buffer importer, which
            // sets the input last.
            geoMediaPipeline.Filter = pipeToImport.Filter;

            GRecordset inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator);
            // The imported recordset is cast to the PDBPipe GRecordset type that the pipe's
            // InputRecordset takes; a failed cast assigns null.
            geoMediaPipeline.InputRecordset = inputRecordset as Intergraph.GeoMedia.PDBPipe.GRecordset;

            // should be an recordset
            var outputRecordset = geoMediaPipeline.OutputRecordset as GRecordset;

            // GeoMediaQuery is null when the "Name" extension is not a Query.
            GeoMediaQuery = outputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return outputRecordset;
        }
    }
}

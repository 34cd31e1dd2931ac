/*
 * Converts between a GeoMedia aggregation pipe and the domain AggregationPipe in both directions.
 * ExportRecursive turns the GeoMedia input and detail recordsets into domain pipelines through
 * GetInputPipeline, then copies the geometry field names, operators, distance, join field names
 * and output functional attributes. ImportPipeRecursive does the reverse. It builds a new GeoMedia
 * aggregation pipe and imports the domain Input and DetailPipe through the allocator's importer
 * for each pipe's runtime type. It copies the same settings back, stores the output recordset's
 * query in GeoMediaQuery and passes ProgIdPropertyValue to AddExtendedProgIdProperty.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using System.Linq;
    using DomainModel.Query;
    using Intergraph.GeoMedia.GDO;
    using Intergraph.GeoMedia.GeoMedia;
    using GeoMediaPipe = Intergraph.GeoMedia.PPipe.AggregationPipe;
    using InternalPipe = DomainModel.Query.AggregationPipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class AggregationPipeImportExporter : Pipes.PipeImportExporterBase<InternalPipe, GeoMediaPipe>
    {
        /// <summary>
        /// ProgID handed to AddExtendedProgIdProperty as the last step of every import done by this
        /// class.
        /// </summary>
        private const string ProgIdPropertyValue = "GMControl.GMAggregationProps";

        public AggregationPipeImportExporter(Application geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        /// <summary>
        /// The main input and the detail input go through the same GetInputPipeline call with the
        /// same allocator, so each side becomes whatever domain pipeline matches its own recordset.
        /// </summary>
        protected override PipelineBase ExportRecursive(GeoMediaPipe geoMediaPipelineObject, Common.PipelineImportExportAllocatorBase exporterAllocator)
        {
            InternalPipe exportPipe = new InternalPipe();

            GRecordset geoMediaRecordset = geoMediaPipelineObject.InputRecordset;
            PipelineBase inputPipeline = GetInputPipeline(geoMediaRecordset, exporterAllocator);
            exportPipe.Input = inputPipeline;

            GRecordset detailGeoMediaRecordset = geoMediaPipelineObject.DetailRecordset;
            PipelineBase detailPipeline = GetInputPipeline(detailGeoMediaRecordset, exporterAllocator);
            exportPipe.DetailPipe = detailPipeline;
            exportPipe.InputGeometryFieldName = geoMediaPipelineObject.InputGeometryFieldName;

            // The detail geometry field name is copied only when it is a non-empty string. A null,
            // a non-string value or "" leaves the domain pipe's value as it was constructed.
            if (geoMediaPipelineObject.DetailGeometryFieldName is string detailGeometryFieldName &&
                !string.IsNullOrEmpty(detailGeometryFieldName))
            {
                exportPipe.DetailGeometryFieldName = detailGeometryFieldName;
            }

            exportPipe.SpatialOperator = geoMediaPipelineObject.SpatialOperator;
            // Only the resolution operator needs EnumConverter; the spatial operator and the
            // distance are copied as they are.
            exportPipe.ResolutionOperator = ResourceAccess.GeoMedia.ImportExport.Pipes.Converter.EnumConverter.ToDomainModelEnum(geoMediaPipelineObject.ResolutionOperator);
            exportPipe.Distance = geoMediaPipelineObject.Distance;

            // GeoMedia returns join field names as an object array, and each element becomes a
            // string via ToString, so { "ID", 5 } yields ["ID", "5"]. If the value is not an
            // object array, for example null, the domain list is not assigned.
            if (geoMediaPipelineObject.InputJoinFieldNames is object[] inputJoinFieldNames)
            {
                exportPipe.InputJoinFieldNames = inputJoinFieldNames.Select(x => x.ToString()).ToList();
            }

            if (geoMediaPipelineObject.DetailJoinFieldNames is object[] detailJoinFieldNames)
            {
                exportPipe.DetailJoinFieldNames = detailJoinFieldNames.Select(x => x.ToString()).ToList();
            }

            // Each GeoMedia functional attribute is copied field by field into a new domain
            // FunctionalAttribute and appended in the source order, so the order of output fields
            // is kept.
            foreach (Intergraph.GeoMedia.PDBPipe.FunctionalAttribute outputFunctionalAttribute in geoMediaPipelineObject.OutputFunctionalAttributes)
            {
                var outputFunction = new FunctionalAttribute();
                outputFunction.FieldName = outputFunctionalAttribute.FieldName;
                outputFunction.TextLength = outputFunctionalAttribute.TextLength;
                outputFunction.Expression = outputFunctionalAttribute.Expression;
                outputFunction.Format = outputFunctionalAttribute.Format;
                outputFunction.Precision = outputFunctionalAttribute.Precision;

                exportPipe.OutputFunctionalAttributes.Add(outputFunction);
            }

            return exportPipe;
        }

        /// <summary>
        /// Unlike export, both inputs are imported directly through importerAllocator.GetImporter,
        /// keyed by the runtime type of each domain pipe, which lets the nested pipes be of any
        /// registered kind. The queryName argument is not read here.
        /// </summary>
        protected override GRecordset ImportPipeRecursive(InternalPipe pipeToImport, Common.PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // Create new Aggregation Pipe
            GeoMediaPipe geoMediaPipeline = GeoMediaApplication.CreateService("GeoMedia.AggregationPipe") as GeoMediaPipe;

            // The main input is imported before the detail input, and each import can recurse
            // further into that pipe's own inputs.
            GRecordset inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator);
            geoMediaPipeline.InputRecordset = inputRecordset;

            // The geometry field name is set only when it is non-empty; otherwise the property on
            // the new GeoMedia pipe is left untouched.
            if (!string.IsNullOrEmpty(pipeToImport.InputGeometryFieldName))
            {
                geoMediaPipeline.InputGeometryFieldName = pipeToImport.InputGeometryFieldName;
            }

            // The inputRecordset variable is reused here for the detail recordset, after its first
            // value has already been assigned to InputRecordset.
            inputRecordset = importerAllocator.GetImporter(pipeToImport.DetailPipe.GetType()).ImportRecursive(pipeToImport.DetailPipe, importerAllocator);
            geoMediaPipeline.DetailRecordset = inputRecordset;

            if (!string.IsNullOrEmpty(pipeToImport.DetailGeometryFieldName))
            {
                geoMediaPipeline.DetailGeometryFieldName = pipeToImport.DetailGeometryFieldName;
            }

            geoMediaPipeline.SpatialOperator = pipeToImport.SpatialOperator;
            geoMediaPipeline.ResolutionOperator = ResourceAccess.GeoMedia.ImportExport.Pipes.Converter.EnumConverter.ToGeoMediaConstant(pipeToImport.ResolutionOperator);
            geoMediaPipeline.Distance = pipeToImport.Distance;

            // Join field names are assigned only when the list has entries, so an empty list
            // leaves the GeoMedia property unset rather than setting an empty array.
            if (pipeToImport.InputJoinFieldNames.Count > 0)
            {
                geoMediaPipeline.InputJoinFieldNames = pipeToImport.InputJoinFieldNames.ToArray();
            }

            if (pipeToImport.DetailJoinFieldNames.Count > 0)
            {
                geoMediaPipeline.DetailJoinFieldNames = pipeToImport.DetailJoinFieldNames.ToArray();
            }

            // Each domain attribute needs its own GeoMedia FunctionalAttribute created as a
            // service. It is logged at debug level and appended in list order, which mirrors the
            // export loop.
            foreach (FunctionalAttribute outputFunctionalAttribute in pipeToImport.OutputFunctionalAttributes)
            {
                Log.Debug(
                    "Adding output functional attributes for field name " + outputFunctionalAttribute.FieldName);

                var geoMediaFunctionalAttribute =
                    GeoMediaApplication.CreateService("GeoMedia.FunctionalAttribute") as Intergraph.GeoMedia.PDBPipe
                        .FunctionalAttribute;
                geoMediaFunctionalAttribute.FieldName = outputFunctionalAttribute.FieldName;
                geoMediaFunctionalAttribute.TextLength = outputFunctionalAttribute.TextLength;
                geoMediaFunctionalAttribute.Expression = outputFunctionalAttribute.Expression;
                geoMediaFunctionalAttribute.Format = outputFunctionalAttribute.Format;
                geoMediaFunctionalAttribute.Precision = outputFunctionalAttribute.Precision;

                geoMediaPipeline.OutputFunctionalAttributes.Append(geoMediaFunctionalAttribute);
            }

            // The output recordset is read only after all inputs, properties and functional
            // attributes have been set on the pipe.
            var outputRecordset = geoMediaPipeline.OutputRecordset;

            // The "Name" extension is cast with as, so GeoMediaQuery becomes null if the extension
            // is not a Query.
            GeoMediaQuery = outputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return outputRecordset;
        }
    }
}

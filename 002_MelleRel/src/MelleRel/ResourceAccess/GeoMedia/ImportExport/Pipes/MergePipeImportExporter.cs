/*
 * Converts a GeoMedia merge pipe to its domain-model counterpart and back. A merge pipe carries a
 * list of merge field names and a set of output functional attributes. Export reads the field
 * names from a COM variant array and copies five values per attribute. Import sets the field names
 * as an array and appends one new FunctionalAttribute service per domain attribute. In both
 * directions the input pipe is handled recursively through the allocator, or through
 * GetInputPipeline on export. Import returns the output recordset, stores its "Name" query in
 * GeoMediaQuery and tags the pipe with ProgIdPropertyValue.
 */
using System.Linq;
using log4net;

using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PDBPipe;
using Intergraph.GeoMedia.PPipe;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using DM = MelleRel.DomainModel;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    /// <summary>
    /// Encapsulates base methods for import and export of a pipeline in the context of GeoMedia as ole db provider
    /// </summary>
    internal class MergePipeImportExporter  : PipeImportExporterBase<DM.Query.MergePipe, MergePipe>
    {

        /// <summary>
        /// This prog id is passed to AddExtendedProgIdProperty after every merge pipe import.
        /// </summary>
        const string ProgIdPropertyValue = "GMControl.GMMergeProps";

        public MergePipeImportExporter(Application geoMediaApplication) : base(geoMediaApplication)
        {
            
        }

        protected override DM.Query.PipelineBase ExportRecursive(MergePipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            // Casting to DGMMergePipe exposes MergeFieldNames, the functional attributes and the
            // input recordset.
            var geoMediaPipeline = (DGMMergePipe)geoMediaPipelineObject;

            DM.Query.MergePipe exportPipeline = new DM.Query.MergePipe();

            // MergeFieldNames comes back untyped. It is converted only when it is an object array:
            // each element becomes a string through ToString. Otherwise the domain list stays at
            // the value the MergePipe constructor gives it.
            var mergeFieldNames = geoMediaPipeline.MergeFieldNames as object[];
            if (mergeFieldNames != null)
                exportPipeline.MergeFieldNames = mergeFieldNames.Select(x => x.ToString()).ToList();

            // The attribute values are copied exactly as in the functional-attributes exporter, in
            // the order the collection enumerates them.
            var geoMediaFunctionalAttributes = (DGMFunctionalAttributes)geoMediaPipeline.OutputFunctionalAttributes;
            foreach (var geoMediaFunctionalAttribute in geoMediaFunctionalAttributes)
            {
                DM.Query.FunctionalAttribute exportFunctionalAttribute = new DM.Query.FunctionalAttribute();
                exportFunctionalAttribute.FieldName =
                    ((DGMFunctionalAttribute) geoMediaFunctionalAttribute).FieldName;
                exportFunctionalAttribute.TextLength =
                    ((DGMFunctionalAttribute) geoMediaFunctionalAttribute).TextLength;
                exportFunctionalAttribute.Expression =
                    ((DGMFunctionalAttribute) geoMediaFunctionalAttribute).Expression;
                exportFunctionalAttribute.Format =
                    ((DGMFunctionalAttribute) geoMediaFunctionalAttribute).Format;
                exportFunctionalAttribute.Precision =
                    ((DGMFunctionalAttribute) geoMediaFunctionalAttribute).Precision;
                exportPipeline.OutputFunctionalAttributes.Add(exportFunctionalAttribute);
            }

            // The input recordset is used without a cast here and passed to GetInputPipeline with
            // the same allocator.
            var geomediaRecordset = geoMediaPipeline.InputRecordset;
            DM.Query.PipelineBase inputPipeline = GetInputPipeline(geomediaRecordset, exporterAllocator);

            exportPipeline.Input = inputPipeline;
            return exportPipeline;
        }
        
        protected override GRecordset ImportPipeRecursive(DM.Query.MergePipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator,
            string queryName = "")
        {

            var geoMediaPipeline = GeoMediaApplication.CreateService("GeoMedia.MergePipe") as MergePipe;

            // pipeToImport.MergeFieldNames is dereferenced here, so it must not be null. The names
            // are handed to GeoMedia as an array.
            geoMediaPipeline.MergeFieldNames = pipeToImport.MergeFieldNames.ToArray();

            // Each domain attribute creates a new FunctionalAttribute service with all five values
            // set before it is appended, so the list order is kept.
            foreach (var functionalAttribute in pipeToImport.OutputFunctionalAttributes)
            {
                Log.Debug("Adding output functional attributes for field name " + functionalAttribute.FieldName);
                var geomediaFunctionalAttribute =
                    GeoMediaApplication.CreateService("GeoMedia.FunctionalAttribute") as FunctionalAttribute;
                geomediaFunctionalAttribute.FieldName = functionalAttribute.FieldName;
                geomediaFunctionalAttribute.TextLength = functionalAttribute.TextLength;
                geomediaFunctionalAttribute.Expression = functionalAttribute.Expression;

                geomediaFunctionalAttribute.Format = functionalAttribute.Format;
                geomediaFunctionalAttribute.Precision = functionalAttribute.Precision;

                ((DGMFunctionalAttributes) geoMediaPipeline.OutputFunctionalAttributes).Append(geomediaFunctionalAttribute);
            }

            // The input pipe is imported with an empty query name, after the merge settings and
            // attributes are on the pipe. The importer is chosen by the input's runtime type.
            var inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType())
                .ImportRecursive(pipeToImport.Input, importerAllocator, "");
            // The input recordset is attached directly, with no ReopenRecordset call.
            geoMediaPipeline.InputRecordset = inputRecordset;

            // The variable is reused for the output recordset, which is returned and is the source
            // of GeoMediaQuery.
            inputRecordset = geoMediaPipeline.OutputRecordset;
            GeoMediaQuery = inputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;


            // The pipe is tagged with the merge prog id after the output and query are in place.
            AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return inputRecordset;
        }


    }
}

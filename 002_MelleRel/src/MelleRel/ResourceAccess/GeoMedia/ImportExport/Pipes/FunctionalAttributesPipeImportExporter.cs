/*
 * Converts a GeoMedia functional-attributes pipe to its domain-model counterpart and back, one
 * functional attribute at a time. Export casts the pipe to DGMFunctionalAttributesPipe and copies
 * five values from each output attribute into a new domain attribute: field name, text length,
 * expression, format and precision. It then exports the input recordset through GetInputPipeline.
 * Import creates the GeoMedia pipe and appends a newly created FunctionalAttribute service for
 * each domain attribute. Next it imports the input pipe, reopens its recordset and attaches it.
 * The output recordset is what it returns, and the pipe is tagged with ProgIdPropertyValue.
 */
using log4net;

using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PDBPipe;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using DM = MelleRel.DomainModel;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    internal class FunctionalAttributesPipeImportExporter : PipeImportExporterBase<DM.Query.FunctionalAttributesPipe, FunctionalAttributesPipe>
    {

        /// <summary>
        /// This prog id is passed to AddExtendedProgIdProperty at the end of each import of this
        /// pipe type.
        /// </summary>
        const string ProgIdPropertyValue = "GMControl.GMFunctionalAttributesProps";

        public FunctionalAttributesPipeImportExporter(Application geoMediaApplication) : base(geoMediaApplication)
        {

        }

        protected override DM.Query.PipelineBase ExportRecursive(FunctionalAttributesPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            var geoMediaPipeline = (DGMFunctionalAttributesPipe)geoMediaPipelineObject;

            DM.Query.FunctionalAttributesPipe exportPipeline = new DM.Query.FunctionalAttributesPipe();

            var geoMediaFunctionalAttributes = (DGMFunctionalAttributes)geoMediaPipeline.OutputFunctionalAttributes;
            // Attributes are exported in the order the GeoMedia collection enumerates them. An
            // empty collection leaves the domain OutputFunctionalAttributes list as the
            // constructor created it.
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

            // The recordset is cast through object so the `as` conversion is checked at run time
            // against the COM object. Without that, the interop types would have to be convertible
            // at compile time.
            var geomediaRecordset = (object)geoMediaPipeline.InputRecordset as GRecordset;
            DM.Query.PipelineBase inputPipeline = GetInputPipeline(geomediaRecordset, exporterAllocator);

            exportPipeline.Input = inputPipeline;
            return exportPipeline;
        }
        
        protected override GRecordset ImportPipeRecursive(DM.Query.FunctionalAttributesPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator,
            string queryName = "")
        {
            
            var geoMediaPipeline = GeoMediaApplication.CreateService("GeoMedia.FunctionalAttributesPipe") as FunctionalAttributesPipe;
            // Each domain attribute becomes its own GeoMedia FunctionalAttribute service, which is
            // appended to the pipe's OutputFunctionalAttributes. Because of that, the domain list
            // order is kept.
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

            // The input pipe is imported first, with an empty query name, through the importer the
            // allocator picks for its runtime type.
            var inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator, "");
            // Unlike the center-point, graphics-text, merge and move importers in this document,
            // this one passes the input recordset through ReopenRecordset before attaching it to
            // the pipe.
            ReopenRecordset(inputRecordset);
            // The pipe expects the PDBPipe interop recordset type. The conversion goes through
            // object so it is resolved at run time on the same COM object.
            geoMediaPipeline.InputRecordset = (object)inputRecordset as Intergraph.GeoMedia.PDBPipe.GRecordset;


            // From here the variable holds the output recordset; the query under its "Name"
            // extension becomes GeoMediaQuery.
            inputRecordset = (object)geoMediaPipeline.OutputRecordset as GRecordset;
            GeoMediaQuery = inputRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;


            // The pipe is tagged only after the output and query are set, using this class's prog
            // id.
            AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return inputRecordset;
        }
        

    }
}

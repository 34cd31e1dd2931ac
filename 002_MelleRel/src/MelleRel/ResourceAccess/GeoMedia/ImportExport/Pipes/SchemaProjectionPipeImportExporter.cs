/*
 * Converts a schema projection pipe, which lists fields to include or exclude and renames them
 * through field definitions, between its domain model form and a GeoMedia pipe. Import creates and
 * configures the GeoMedia service, then imports the input pipeline through the allocator and
 * attaches its recordset. Export reads the same settings back and rebuilds the input pipeline
 * through the base class. Per-field Attributes and ForceReadOnly are optional in both directions,
 * so unset or unreadable values travel as null.
 */
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PDBPipe;
using System;
using System.Linq;
using SchemaProjectionPipe = Intergraph.GeoMedia.PDBPipe.SchemaProjectionPipe;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    internal class SchemaProjectionPipeImportExporter : PipeImportExporterBase<DomainModel.Query.SchemaProjectionPipe, SchemaProjectionPipe>
    {
        public SchemaProjectionPipeImportExporter(Application geoMediaApplication) : base(geoMediaApplication)
        {
        }

        protected override GRecordset ImportPipeRecursive(DomainModel.Query.SchemaProjectionPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // The service is created by name from the base class's pipe type name; the cast with
            // as yields null if the created object is not a SchemaProjectionPipe.
            var projectionPipe = GeoMediaApplication.CreateService("GeoMedia." + GeoMediaPipeTypeName) as SchemaProjectionPipe;
            // Any mode other than ExcludeFields becomes include, so only an explicit exclude
            // setting produces an exclude list.
            projectionPipe.FieldListMode = pipeToImport.FieldListMode == DomainModel.Query.Enums.FieldListMode.ExcludeFields
                ? FieldListModeConstants.gmExcludeListedFields
                : FieldListModeConstants.gmIncludeListedFields;

            projectionPipe.ForceReadOnly = pipeToImport.ForceReadOnly;
            projectionPipe.FieldList = pipeToImport.FieldList.ToArray();

            foreach (var field in pipeToImport.FieldDefinitions)
            {
                Log.Debug("Adding FieldDefinition for output name " + field.OutputName);
                var fieldDefinition = projectionPipe.FieldDefinitions.Add(field.InputName);
                // Attributes and ForceReadOnly are assigned only when set, leaving GeoMedia's own
                // values on the definition otherwise.
                if (field.Attributes != null)
                {
                    fieldDefinition.Attributes = (int)field.Attributes;
                }

                if (field.ForceReadOnly != null)
                {
                    fieldDefinition.ForceReadOnly = (bool)field.ForceReadOnly;
                }

                fieldDefinition.OutputName = field.OutputName;
            }

            // The input is imported by the importer registered for its runtime type, so nested
            // pipes are built depth first before this pipe receives their output recordset.
            GRecordset inputRecordset = importerAllocator.GetImporter(pipeToImport.Input.GetType()).ImportRecursive(pipeToImport.Input, importerAllocator);
            projectionPipe.InputRecordset = inputRecordset as Intergraph.GeoMedia.PDBPipe.GRecordset;

            var outputRecordSet = projectionPipe.OutputRecordset as GRecordset;
            // The query behind the output recordset is stored in the base class's GeoMediaQuery
            // before the recordset is returned.
            GeoMediaQuery = outputRecordSet.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            return outputRecordSet;
        }

        protected override PipelineBase ExportRecursive(SchemaProjectionPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            var result = new DomainModel.Query.SchemaProjectionPipe();
            result.FieldListMode = geoMediaPipelineObject.FieldListMode == Intergraph.GeoMedia.PDBPipe.FieldListModeConstants.gmExcludeListedFields
                ? DomainModel.Query.Enums.FieldListMode.ExcludeFields
                : DomainModel.Query.Enums.FieldListMode.IncludeFields;
            result.ForceReadOnly = geoMediaPipelineObject.ForceReadOnly;
            // If FieldList is not an object array, the domain FieldList keeps whatever its
            // constructor set.
            var fieldList = geoMediaPipelineObject.FieldList as object[];
            if (fieldList != null)
            {
                result.FieldList = fieldList.Select(x => x.ToString()).ToList();
            }

            // GeoMedia collections are indexed from 1, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= geoMediaPipelineObject.FieldDefinitions.Count; i++)
            {
                var geoMediaFieldDefinition = geoMediaPipelineObject.FieldDefinitions[i];

                var domainModelFieldDefinition = new DomainModel.Query.FieldDefinition
                {
                    InputName = geoMediaFieldDefinition.InputName,
                    Attributes =
                        (int?)GetAttributeValueOrNull<int?>(()=>geoMediaFieldDefinition.Attributes),
                    ForceReadOnly = (bool?)GetAttributeValueOrNull<bool?>(() => geoMediaFieldDefinition.ForceReadOnly),
                    OutputName = geoMediaFieldDefinition.OutputName
                };
                result.FieldDefinitions.Add(domainModelFieldDefinition);
            }

            var geoMediaInputRecordset = geoMediaPipelineObject.InputRecordset as GRecordset;
            var inputPipeline = GetInputPipeline(geoMediaInputRecordset, exporterAllocator);
            result.Input = inputPipeline;

            return result;
        }

        /// <summary>
        /// Only COMException is caught: such a property read is logged as a warning and returns
        /// null, while any other exception reaches the caller.
        /// </summary>
        private object GetAttributeValueOrNull<T>(Func<T> getterFunction)
        {
            try
            {
                return getterFunction.Invoke();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                Log.Warn("Retrieving GeoMedia.property resulted in an ComException.");
                return null;
            }
        }
    }
}

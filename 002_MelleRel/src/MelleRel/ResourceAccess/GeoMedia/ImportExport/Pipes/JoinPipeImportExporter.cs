/*
 * Converts a domain JoinPipe to and from a GeoMedia EquijoinPipe. Export reads the join type, the
 * join field name pairs and both input recordsets, and turns each input into a domain pipeline
 * through GetInputPipeline. Import creates an EquijoinPipe service and fills it the same way.
 * Before wiring each input, it imports that input with the importer the allocator picks for the
 * input's domain type, so nested pipelines are built depth first. The pipe's output recordset is
 * the import result, and its Name extension is kept in GeoMediaQuery.
 */
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PDBPipe;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Query = Intergraph.GeoMedia.PDBPipe.Query;

    /// <summary>
    /// Importer class for Pipes of the type EquijoinPipe (Join in GWS)
    /// </summary>
    internal class JoinPipeImportExporter : PipeImportExporterBase<JoinPipe, EquijoinPipe>
    {
        /// <summary>
        /// Passed to AddExtendedProgIdProperty as the last step of each import.
        /// </summary>
        private const string ProgIdPropertyValue = "GMControl.GMJoinProperties";

        public JoinPipeImportExporter(Application geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        #region GeoMedia to Domain Mapping

        /// <summary>
        /// Both inputs are exported with the same allocator, so any nested pipes below each side go
        /// to their own exporters through GetInputPipeline.
        /// </summary>
        protected override PipelineBase ExportRecursive(EquijoinPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            JoinPipe domainJoinPipe = new JoinPipe();
            domainJoinPipe.JoinType = geoMediaPipelineObject.JoinType;
            // JoinFieldNames is a two-row array with one column per field pair. Row 0 holds the
            // left-side names and row 1 the matching right-side names. A join on two pairs
            // therefore gives a 2 x 2 array and two loop passes.
            object[,] joinFields = geoMediaPipelineObject.JoinFieldNames as object[,];

            for (int i = 0; i < joinFields.GetLength(1); i++)
            {
                JoinFieldName joinFieldName = new JoinFieldName();
                joinFieldName.LeftSideFieldName = joinFields[0, i].ToString();
                joinFieldName.RightSideFieldName = joinFields[1, i].ToString();
                domainJoinPipe.JoinFieldNames.Add(joinFieldName);
                Log.Debug($"Exporting join field for Join {i}: Left {joinFieldName.LeftSideFieldName} / Right {joinFieldName.RightSideFieldName}");
            }

            GRecordset inputRecordset = geoMediaPipelineObject.LeftRecordset as GRecordset;
            PipelineBase leftInput = GetInputPipeline(inputRecordset, exporterAllocator);
            domainJoinPipe.LeftInput = leftInput;

            inputRecordset = geoMediaPipelineObject.RightRecordset as GRecordset;
            PipelineBase rightInput = GetInputPipeline(inputRecordset, exporterAllocator);
            domainJoinPipe.RightInput = rightInput;

            return domainJoinPipe;
        }

        #endregion

        #region Domain to GeoMedia Mapping

        protected override GRecordset ImportPipeRecursive(JoinPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // The service ProgID is GeoMediaPipeTypeName with a "GeoMedia." prefix.
            EquijoinPipe geoMediaPipe = GeoMediaApplication.CreateService($"GeoMedia.{GeoMediaPipeTypeName}") as EquijoinPipe;
            geoMediaPipe.JoinType = pipeToImport.JoinType;

            // Uses the same layout as on export: a domain list of three pairs becomes string[2,
            // 3], with left names in row 0 and right names in row 1.
            string[,] joinFieldNames = new string[2, pipeToImport.JoinFieldNames.Count];

            for (int i = 0; i < pipeToImport.JoinFieldNames.Count; i++)
            {
                JoinFieldName joinFieldName = pipeToImport.JoinFieldNames[i];
                joinFieldNames[0, i] = joinFieldName.LeftSideFieldName;
                joinFieldNames[1, i] = joinFieldName.RightSideFieldName;
                Log.Debug($"Adding join field for Join {i}: Left {joinFieldName.LeftSideFieldName} / Right {joinFieldName.RightSideFieldName}");
            }

            geoMediaPipe.JoinFieldNames = joinFieldNames;

            // The left input is imported before the right. Each result goes through
            // ReopenRecordset and is then cast to the PDBPipe recordset type that the pipe's
            // inputs take.
            GRecordset geoMediaRecordset = importerAllocator.GetImporter(pipeToImport.LeftInput.GetType()).ImportRecursive(pipeToImport.LeftInput, importerAllocator);
            ReopenRecordset(geoMediaRecordset);
            geoMediaPipe.LeftRecordset = geoMediaRecordset as Intergraph.GeoMedia.PDBPipe.GRecordset;

            geoMediaRecordset = importerAllocator.GetImporter(pipeToImport.RightInput.GetType()).ImportRecursive(pipeToImport.RightInput, importerAllocator);
            ReopenRecordset(geoMediaRecordset);
            geoMediaPipe.RightRecordset = geoMediaRecordset as Intergraph.GeoMedia.PDBPipe.GRecordset;

            // The output recordset is read only after the join type, the fields and both inputs
            // are set. Its Name extension is stored in GeoMediaQuery.
            geoMediaRecordset = geoMediaPipe.OutputRecordset as GRecordset;
            GeoMediaQuery = geoMediaRecordset.GetExtension("Name") as Query;
            AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return geoMediaRecordset;
        }

        #endregion
    }
}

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
        private const string ProgIdPropertyValue = "GMControl.GMJoinProperties";

        public JoinPipeImportExporter(Application geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        #region GeoMedia to Domain Mapping

        protected override PipelineBase ExportRecursive(EquijoinPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            JoinPipe domainJoinPipe = new JoinPipe();
            domainJoinPipe.JoinType = geoMediaPipelineObject.JoinType;
            object[,] joinFields = geoMediaPipelineObject.JoinFieldNames as object[,];

            for (int i = 0; i < joinFields.GetLength(1); i++)
            {
                JoinFieldName joinFields1 = new JoinFieldName();
                joinFields1.LeftSideFieldName = joinFields[0, i].ToString();
                joinFields1.RightSideFieldName = joinFields[1, i].ToString();
                domainJoinPipe.JoinFieldNames.Add(joinFields1);
                Log.Debug($"Exporting join field for Join {i}: Left {joinFields1.LeftSideFieldName} / Right {joinFields1.RightSideFieldName}");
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
            EquijoinPipe geoMediaPipe = GeoMediaApplication.CreateService($"GeoMedia.{GeoMediaPipeTypeName}") as EquijoinPipe;
            geoMediaPipe.JoinType = pipeToImport.JoinType;

            string[,] joinFieldNames = new string[2, pipeToImport.JoinFieldNames.Count];

            for (int i = 0; i < pipeToImport.JoinFieldNames.Count; i++)
            {
                JoinFieldName o = pipeToImport.JoinFieldNames[i];
                joinFieldNames[0, i] = o.LeftSideFieldName;
                joinFieldNames[1, i] = o.RightSideFieldName;
                Log.Debug($"Adding join field for Join {i}: Left {o.LeftSideFieldName} / Right {o.RightSideFieldName}");
            }

            geoMediaPipe.JoinFieldNames = joinFieldNames;

            GRecordset geoMediaRecordset = importerAllocator.GetImporter(pipeToImport.LeftInput.GetType()).ImportRecursive(pipeToImport.LeftInput, importerAllocator);
            ReopenRecordset(geoMediaRecordset);
            geoMediaPipe.LeftRecordset = geoMediaRecordset as Intergraph.GeoMedia.PDBPipe.GRecordset;

            geoMediaRecordset = importerAllocator.GetImporter(pipeToImport.RightInput.GetType()).ImportRecursive(pipeToImport.RightInput, importerAllocator);
            ReopenRecordset(geoMediaRecordset);
            geoMediaPipe.RightRecordset = geoMediaRecordset as Intergraph.GeoMedia.PDBPipe.GRecordset;

            geoMediaRecordset = geoMediaPipe.OutputRecordset as GRecordset;
            GeoMediaQuery = geoMediaRecordset.GetExtension("Name") as Query;
            AddExtendendProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return geoMediaRecordset;
        }

        #endregion
    }
}

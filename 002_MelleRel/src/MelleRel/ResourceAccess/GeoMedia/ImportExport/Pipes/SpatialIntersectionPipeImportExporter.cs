/*
 * Converts a domain SpatialIntersectionPipe to and from GeoMedia's PPipe SpatialIntersectionPipe;
 * the two share a name and are told apart by the using alias and full qualification. Export copies
 * the spatial operator, the left and right geometry field names and the output geometry and status
 * field names. It also turns both input recordsets into domain pipelines through GetInputPipeline.
 * Import creates the GeoMedia service and imports each domain input with the importer the
 * allocator picks for its type. It then sets the same properties and returns the pipe's output
 * recordset, storing that recordset's Name extension in GeoMediaQuery.
 */
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PPipe;
using SpatialIntersectionPipe = MelleRel.DomainModel.Query.SpatialIntersectionPipe;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    /// <summary>
    /// Importer class for Pipes of the type SpatialIntersectionPipe (Spatial Join in GWS)
    /// </summary>
    internal class SpatialIntersectionPipeImportExporter : PipeImportExporterBase<SpatialIntersectionPipe, Intergraph.GeoMedia.PPipe.SpatialIntersectionPipe>
    {
        /// <summary>
        /// Passed to AddExtendedProgIdProperty after the output recordset has been read.
        /// </summary>
        private const string ProgIdPropertyValue = "GMControl.GMSpatialIntersectionProps";

        public SpatialIntersectionPipeImportExporter(Application geoMediaApplication)
            : base(geoMediaApplication)
        {
        }

        #region GeoMedia to Domain Mapping

        /// <summary>
        /// Here LeftRecordset and RightRecordset are already GDO recordsets, so unlike the join
        /// exporter no cast is needed before GetInputPipeline.
        /// </summary>
        protected override PipelineBase ExportRecursive(Intergraph.GeoMedia.PPipe.SpatialIntersectionPipe geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator)
        {
            SpatialIntersectionPipe domainSpatialIntersectionPipe = new SpatialIntersectionPipe();

            GRecordset leftInputRecordset = geoMediaPipelineObject.LeftRecordset;
            PipelineBase leftInput = GetInputPipeline(leftInputRecordset, exporterAllocator);
            domainSpatialIntersectionPipe.LeftInput = leftInput;
            domainSpatialIntersectionPipe.LeftGeometryFieldName = geoMediaPipelineObject.LeftGeometryFieldName;

            GRecordset rightInputRecordset = geoMediaPipelineObject.RightRecordset;
            PipelineBase rightInput = GetInputPipeline(rightInputRecordset, exporterAllocator);
            domainSpatialIntersectionPipe.RightInput = rightInput;
            domainSpatialIntersectionPipe.RightGeometryFieldName = geoMediaPipelineObject.RightGeometryFieldName;

            domainSpatialIntersectionPipe.SpatialOperator = geoMediaPipelineObject.SpatialOperator;
            domainSpatialIntersectionPipe.OutputGeometryFieldName = geoMediaPipelineObject.OutputGeometryFieldName;
            domainSpatialIntersectionPipe.OutputStatusFieldName = geoMediaPipelineObject.OutputStatusFieldName;

            return domainSpatialIntersectionPipe;
        }


        #endregion

        #region Domain to GeoMedia Mapping

        protected override GRecordset ImportPipeRecursive(SpatialIntersectionPipe pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "")
        {
            // The service is created from a fixed ProgID rather than one built from
            // GeoMediaPipeTypeName.
            Intergraph.GeoMedia.PPipe.SpatialIntersectionPipe geoMediaSpatialIntersectionPipe = GeoMediaApplication.CreateService("GeoMedia.SpatialIntersectionPipe") as Intergraph.GeoMedia.PPipe.SpatialIntersectionPipe;

            // Inputs are imported left then right. Unlike the join importer, the returned
            // recordsets are assigned directly, without ReopenRecordset.
            GRecordset geoMediaLeftInputProxyRecordset = importerAllocator.GetImporter(pipeToImport.LeftInput.GetType()).ImportRecursive(pipeToImport.LeftInput, importerAllocator);
            geoMediaSpatialIntersectionPipe.LeftRecordset = geoMediaLeftInputProxyRecordset;
            geoMediaSpatialIntersectionPipe.LeftGeometryFieldName = pipeToImport.LeftGeometryFieldName;

            GRecordset geoMediaInputRightProxyRecordset = importerAllocator.GetImporter(pipeToImport.RightInput.GetType()).ImportRecursive(pipeToImport.RightInput, importerAllocator);
            geoMediaSpatialIntersectionPipe.RightRecordset = geoMediaInputRightProxyRecordset;
            geoMediaSpatialIntersectionPipe.RightGeometryFieldName = pipeToImport.RightGeometryFieldName;

            // The operator and output field names are set after both inputs. OutputRecordset is
            // read only once every property is in place.
            geoMediaSpatialIntersectionPipe.SpatialOperator = pipeToImport.SpatialOperator;
            geoMediaSpatialIntersectionPipe.OutputGeometryFieldName = pipeToImport.OutputGeometryFieldName;
            geoMediaSpatialIntersectionPipe.OutputStatusFieldName = pipeToImport.OutputStatusFieldName;

            GRecordset geoMediaRecordset = geoMediaSpatialIntersectionPipe.OutputRecordset;
            GeoMediaQuery = geoMediaRecordset.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;
            AddExtendedProgIdProperty(pipeToImport, ProgIdPropertyValue);

            return geoMediaRecordset;
        }

        #endregion

    }
}

/*
 * Converts whole queries between GeoMedia pipelines and the domain model; unlike the pipe-level
 * interfaces it takes no allocator argument.
 */
using MelleRel.DomainModel.Query;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Query
{
    public interface IQueryImportExporter
    {
        PipelineBase ExportRecursive(object geoMediaPipelineObject);

        GRecordset ImportPipeRecursive(DomainModel.Query.Query pipeToImport, string queryName = "");

        void ClearRunCache();
    }
}

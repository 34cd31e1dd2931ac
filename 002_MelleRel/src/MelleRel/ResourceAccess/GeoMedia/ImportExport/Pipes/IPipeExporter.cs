/*
 * Turns a GeoMedia pipe object into a domain model pipeline, with the allocator passed along for
 * looking up further exporters.
 */
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    internal interface IPipeExporter
    {
        PipelineBase ExportRecursive(object geoMediaPipelineObject, PipelineImportExportAllocatorBase exporterAllocator);
    }
}

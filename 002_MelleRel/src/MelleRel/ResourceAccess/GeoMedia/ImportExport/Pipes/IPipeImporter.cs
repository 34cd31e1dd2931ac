/*
 * Builds the GeoMedia pipe for a domain model pipe and returns its output recordset; the allocator
 * supplies the importers of nested pipes.
 */
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    internal interface IPipeImporter
    {
        GRecordset ImportRecursive(PipelineBase pipeToImport, PipelineImportExportAllocatorBase importerAllocator, string queryName = "");
    }
}

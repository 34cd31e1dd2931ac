/*
 * Ties the domain SurfacePipe to NorbemexProPipeImportExporter with entry [9] of
 * GetAllNorbemexProPipeTypeNames, "UgSurfacePipe", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using InternalPipe = DomainModel.Query.SurfacePipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class SurfacePipeImportExporter : Pipes.NorbemexProPipeImportExporter<SurfacePipe>
    {
        /// <summary>
        /// The index must stay in step with NorbemexProPipeHelper's list order.
        /// </summary>
        public SurfacePipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[9])
        {
        }
    }
}

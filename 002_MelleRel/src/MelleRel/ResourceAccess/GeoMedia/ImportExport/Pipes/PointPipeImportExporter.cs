/*
 * Ties the domain PointPipe to NorbemexProPipeImportExporter with entry [6] of
 * GetAllNorbemexProPipeTypeNames, "PointPipe", as its pipe type name, and adds no behaviour beyond
 * the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using InternalPipe = DomainModel.Query.PointPipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class PointPipeImportExporter : Pipes.NorbemexProPipeImportExporter<PointPipe>
    {
        /// <summary>
        /// The index must stay in step with NorbemexProPipeHelper's list order.
        /// </summary>
        public PointPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[6])
        {
        }
    }
}

/*
 * Ties the domain MutationPipe to NorbemexProPipeImportExporter with entry [8] of
 * GetAllNorbemexProPipeTypeNames, "LbMutnPipe", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using InternalPipe = DomainModel.Query.MutationPipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class MutationPipeImportExporter : Pipes.NorbemexProPipeImportExporter<MutationPipe>
    {
        /// <summary>
        /// The index must stay in step with NorbemexProPipeHelper's list order.
        /// </summary>
        public MutationPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[8])
        {
        }
    }
}

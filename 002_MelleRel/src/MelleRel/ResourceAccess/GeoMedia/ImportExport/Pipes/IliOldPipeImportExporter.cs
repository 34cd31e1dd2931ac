/*
 * Ties the domain IliOldPipe to NorbemexProPipeImportExporter with entry [1] of
 * GetAllNorbemexProPipeTypeNames, "LbIliAltPipe", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using InternalPipe = DomainModel.Query.IliOldPipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class IliOldPipeImportExporter : Pipes.NorbemexProPipeImportExporter<IliOldPipe>
    {
        /// <summary>
        /// The name is chosen by list position, so reordering NorbemexProPipeHelper's list changes
        /// it.
        /// </summary>
        public IliOldPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[1])
        {
        }
    }
}

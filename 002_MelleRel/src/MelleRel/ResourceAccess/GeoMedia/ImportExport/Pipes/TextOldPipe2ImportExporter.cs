/*
 * Ties the domain TextOldPipe2 to NorbemexProPipeImportExporter with entry [5] of
 * GetAllNorbemexProPipeTypeNames, "LbTxtAltPipe", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using InternalPipe = DomainModel.Query.TextOldPipe2;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class TextOldPipe2ImportExporter : Pipes.NorbemexProPipeImportExporter<TextOldPipe2>
    {
        /// <summary>
        /// The index must stay in step with NorbemexProPipeHelper's list order.
        /// </summary>
        public TextOldPipe2ImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[5])
        {
        }
    }
}

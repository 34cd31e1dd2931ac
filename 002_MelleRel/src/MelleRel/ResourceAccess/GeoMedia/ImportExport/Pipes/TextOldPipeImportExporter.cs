/*
 * Ties the domain TextOldPipe to NorbemexProPipeImportExporter with entry [11] of
 * GetAllNorbemexProPipeTypeNames, "LbTxtAltPipe2", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using InternalPipe = DomainModel.Query.TextOldPipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class TextOldPipeImportExporter : Pipes.NorbemexProPipeImportExporter<TextOldPipe>
    {
        /// <summary>
        /// The index must stay in step with NorbemexProPipeHelper's list order.
        /// </summary>
        public TextOldPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[11])
        {
        }
    }
}

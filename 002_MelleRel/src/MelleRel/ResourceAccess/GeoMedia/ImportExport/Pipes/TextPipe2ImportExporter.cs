/*
 * Ties the domain TextPipe2 to NorbemexProPipeImportExporter with entry [3] of
 * GetAllNorbemexProPipeTypeNames, "LbTextPipe2", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class TextPipe2ImportExporter : Pipes.NorbemexProPipeImportExporter<TextPipe2>
    {
        /// <summary>
        /// The index must match NorbemexProPipeHelper's list order.
        /// </summary>
        public TextPipe2ImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[3])
        {
        }
    }
}

/*
 * Ties the domain TextPipe to NorbemexProPipeImportExporter with entry [2] of
 * GetAllNorbemexProPipeTypeNames, "LbTextPipe", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class TextPipeImportExporter : Pipes.NorbemexProPipeImportExporter<TextPipe>
    {
        /// <summary>
        /// The index must match NorbemexProPipeHelper's list order.
        /// </summary>
        public TextPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[2])
        {
        }
    }
}

/*
 * Ties the domain SymbolPipe to NorbemexProPipeImportExporter with entry [7] of
 * GetAllNorbemexProPipeTypeNames, "LbSymbolPipe", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using InternalPipe = DomainModel.Query.SymbolPipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class SymbolPipeImportExporter : Pipes.NorbemexProPipeImportExporter<SymbolPipe>
    {
        /// <summary>
        /// The index must stay in step with NorbemexProPipeHelper's list order.
        /// </summary>
        public SymbolPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[7])
        {
        }
    }
}

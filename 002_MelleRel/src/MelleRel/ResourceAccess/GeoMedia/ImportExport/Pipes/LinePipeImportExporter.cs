/*
 * Ties the domain LinePipe to NorbemexProPipeImportExporter with entry [10] of
 * GetAllNorbemexProPipeTypeNames, "UgLinePipe", as its pipe type name, and adds no behaviour
 * beyond the constructor.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using InternalPipe = DomainModel.Query.LinePipe;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class LinePipeImportExporter : Pipes.NorbemexProPipeImportExporter<LinePipe>
    {
        /// <summary>
        /// The index must stay in step with NorbemexProPipeHelper's list order.
        /// </summary>
        public LinePipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[10])
        {
        }
    }
}

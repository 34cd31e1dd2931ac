/*
 * Import/exporter for PointPipe whose behaviour comes entirely from the NorbemexPro base class.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using Intergraph.GeoMedia.GeoMedia;
    using Manager.Interfaces;
    using DomainModel.Query;
    using Pipes = ResourceAccess.GeoMedia.ImportExport.Pipes;

    internal class LbPointPipeImportExporter : Pipes.NorbemexProPipeImportExporter<PointPipe>
    {
        /// <summary>
        /// The type name is picked by position, index 12, so a change to the order of that list
        /// changes which pipe type this class claims.
        /// </summary>
        public LbPointPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess)
            : base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[12])
        {
        }
    }
}

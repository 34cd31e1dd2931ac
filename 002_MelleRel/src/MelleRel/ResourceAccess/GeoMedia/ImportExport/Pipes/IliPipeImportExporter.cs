/*
 * Binds the query-referencing pipe importer/exporter to DM.Query.IliPipe.
 */
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using DM = MelleRel.DomainModel;
using Intergraph.GeoMedia.GeoMedia;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    internal class IliPipeImportExporter : NorbemexProPipeImportExporter<DM.Query.IliPipe> 
    {
        /// <summary>
        /// The type name is element 0 of NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames(), so
        /// it depends on the order that list has.
        /// </summary>
        public IliPipeImportExporter(Application geoMediaApplication, IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess) : 
            base(geoMediaApplication, queryFolderResourceAccess, NorbemexProPipeHelper.GetAllNorbemexProPipeTypeNames()[0]) {

        }
    }
}

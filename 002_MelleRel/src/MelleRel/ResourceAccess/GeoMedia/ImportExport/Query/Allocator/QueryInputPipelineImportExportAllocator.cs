/*
 * Picks the exporter for a GeoMedia recordset that feeds a query. A recordset that references
 * another query gets the query-reference exporter. Any other recordset goes first to the base
 * allocator's lookup, and then to a lookup by pipe name among the NorbemexPro exporters. If
 * neither finds one, an ImportException is thrown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes;
using Intergraph.GeoMedia.GDO;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Query.Allocator
{
    internal class QueryInputPipelineImportExportAllocator : PipelineImportExportAllocatorBase
    {
        private Dictionary<string, IPipeImportExporter> _allNorbemexProPipeExporters;

        /// <summary>
        /// The base gets the full exporter list, the list without NorbemexProPipe-derived types,
        /// and the QueryReference exporter; First throws if no exporter handles QueryReference.
        /// </summary>
        public QueryInputPipelineImportExportAllocator(IEnumerable<IPipeImportExporter> allPipeImporterExporter) :
            base(
            allPipeImporterExporter, allPipeImporterExporter.Where(
                e => !typeof(NorbemexProPipe).IsAssignableFrom(e.DomainModelPipeType)).ToList(),
            (QueryReferenceImportExporter)allPipeImporterExporter.First(e => e.DomainModelPipeType == typeof(QueryReference)))
        {
            // Keyed by NorbemexProPipeTypeName; ToDictionary throws if two exporters share a type
            // name.
            _allNorbemexProPipeExporters = allPipeImporterExporter
                .Where(e => e is INorbemexProPipeExporter)
                .ToDictionary(e => (e as INorbemexProPipeExporter).NorbemexProPipeTypeName);
        }

		public override IPipeExporter GetExporter(GRecordset geoMediaRecordset)
		{
		    // The reference check runs before any pipe lookup, so a recordset pointing at another
		    // query is exported as a reference, not as its underlying pipes.
		    if (QueryReferenceImportExporter.RecordsetReferencesAnotherQuery(geoMediaRecordset))
		    {
		        return QueryReferenceImportExporter;
		    }

			return GetPipeOnlyExporter(geoMediaRecordset);
		}

		/// <summary>
		/// This never returns null: it returns an exporter or throws.
		/// </summary>
		public IPipeExporter GetPipeOnlyExporter(GRecordset geoMediaRecordset)
		{
			var exporter = base.GetExporter(geoMediaRecordset);
            
			// try to see if we have a geospro pipe
			if (exporter == null)
			{
				exporter = GetNorbemexProPipeExporter(geoMediaRecordset);
			}

			if (exporter != null)
			{
				return exporter;
			}

			throw new ImportException(1204);
		}

        private IPipeExporter GetNorbemexProPipeExporter(GRecordset geoMediaRecordset)
        {
            try
            {
                // The pipe name is read through the recordset's "AddFieldsPipe" extension; a null
                // extension or an unknown name falls through to null.
                dynamic geoAmtPipe = geoMediaRecordset.GetExtension("AddFieldsPipe");
                if (geoAmtPipe != null && _allNorbemexProPipeExporters.ContainsKey(geoAmtPipe.PipeName))
                {
                    return _allNorbemexProPipeExporters[geoAmtPipe.PipeName];
                }
            }
            catch(COMException)
            {
                // no geospro pipe is set
                return null;
            }

            return null;
        }
    }
}

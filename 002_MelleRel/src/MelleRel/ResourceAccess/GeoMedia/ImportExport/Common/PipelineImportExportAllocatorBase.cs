using System;
using System.Collections.Generic;
using System.Linq;

using log4net;

using MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes;

using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.PDBPipe;

using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Common
{
    /// <summary>
    /// Hands out the pipe importer for a domain model pipe type and the pipe exporter for a GeoMedia recordset
    /// among the registered <see cref="IPipeImportExporter"/>s.
    /// </summary>
    internal abstract class PipelineImportExportAllocatorBase
    {
        private readonly List<IPipeImportExporter> _allPipeImporterExporter;
        private readonly List<IPipeImportExporter> _pipeExporters;

        protected PipelineImportExportAllocatorBase(IEnumerable<IPipeImportExporter> allPipeImporterExporter,
            List<IPipeImportExporter> pipeExporters, QueryReferenceImportExporter queryReferenceImportExporter)
        {
            // The sequence is copied once, so later lookups do not enumerate the caller's sequence
            // again.
            _allPipeImporterExporter = allPipeImporterExporter.ToList();
            _pipeExporters = pipeExporters;
            QueryReferenceImportExporter = queryReferenceImportExporter;
        }

        protected static ILog Log { get; } = LogManager.GetLogger(typeof(PipelineImportExportAllocatorBase));

        protected QueryReferenceImportExporter QueryReferenceImportExporter { get; }

        /// <summary>
        /// Gets the importer of the domain model pipe type.
        /// </summary>
        public IPipeImporter GetImporter(Type domainModelPipeType)
        {
            // The first entry with that pipe type wins. The result is null when none matches or
            // when the match does not implement IPipeImporter.
            return _allPipeImporterExporter.FirstOrDefault(e => e.DomainModelPipeType == domainModelPipeType) as IPipeImporter;
        }

        /// <summary>
        /// Gets the exporter of the pipe whose output the recordset is, null if none is registered for it.
        /// </summary>
        public virtual IPipeExporter GetExporter(GRecordset geoMediaRecordset)
        {
            // Without a "PipeTraversal" extension the name is null, so only an exporter whose
            // GeoMediaPipeTypeName is null could match.
            var traversalExtension = geoMediaRecordset.GetExtension("PipeTraversal") as TraversalExtension;
            var pipeTypeName = traversalExtension?.PipeExtensionName;
            // Only the exporter list given to the constructor is searched, not all registered
            // import/exporters.
            return _pipeExporters.FirstOrDefault(e => e.GeoMediaPipeTypeName == pipeTypeName) as IPipeExporter;
        }

        /// <summary>
        /// Forgets what the import/exporters kept during the last run.
        /// </summary>
        public void ClearRunCaches()
        {
            // Only import/exporters that implement IRunCacheable are cleared. The others are left
            // as they are.
            foreach (var runCacheable in _allPipeImporterExporter.OfType<IRunCacheable>())
            {
                runCacheable.ClearRunCache();
            }
        }
    }
}

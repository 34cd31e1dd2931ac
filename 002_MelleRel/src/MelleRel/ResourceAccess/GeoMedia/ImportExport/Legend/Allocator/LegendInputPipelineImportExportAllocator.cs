using System.Collections.Generic;
using System.Linq;

using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Common;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes;

using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.PDBPipe;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Allocator
{
    /// <summary>
    /// Resolves the input recordsets of legend entries. Only originating, join, union and merge
    /// pipes are exported directly. Other recordsets are unwrapped or handed to the query reference
    /// exporter.
    /// </summary>
    internal class LegendInputPipelineImportExportAllocator : PipelineImportExportAllocatorBase
    {
        /// <summary>
        /// The sequence is enumerated several times here. First throws if no QueryReference
        /// import/exporter is registered, and the cast throws if the match is not a
        /// QueryReferenceImportExporter.
        /// </summary>
        public LegendInputPipelineImportExportAllocator(IEnumerable<IPipeImportExporter> allPipeImporterExporter)
            : base(allPipeImporterExporter,
                  allPipeImporterExporter.Where(e =>
                     e.DomainModelPipeType == typeof(DomainModel.Query.OriginatingPipe) ||
                     e.DomainModelPipeType == typeof(DomainModel.Query.JoinPipe) ||
                     e.DomainModelPipeType == typeof(DomainModel.Query.UnionPipe) ||
                     e.DomainModelPipeType == typeof(DomainModel.Query.MergePipe)).ToList(),
                  (QueryReferenceImportExporter)allPipeImporterExporter.First(e =>
                     e.DomainModelPipeType == typeof(QueryReference))
                 )
        { }


        /// <summary>
        /// Gets the exporter for a recordset, falling back to the query reference exporter
        /// if no other exporter matches.
        /// </summary>
        /// <param name="geoMediaRecordset">The recordset to resolve.</param>
        /// <returns></returns>
        public override IPipeExporter GetExporter(GRecordset geoMediaRecordset)
        {
            // This never returns null, because the query reference exporter is the fallback.
            return base.GetExporter(geoMediaRecordset) ?? QueryReferenceImportExporter;
        }

        /// <summary>
        /// Resolves the exporter and the underlying recordset for a recordset, traversing into extensions if needed.
        /// This handles cases where Main CrossFilter wraps an event pipe (e.g. UI Event Recordset Pipe)
        /// which wraps the actual pipeline (e.g. Select Pipe -> Join Pipe -> ...).
        /// </summary>
        /// <param name="geoMediaRecordset">The input Geomedia recordset to resolve.</param>
        /// <param name="resolvedRecordset">The resolved recordset to use for the pipe conversion.</param>
        /// <returns></returns>
        public IPipeExporter GetExporterWithRecordset(GRecordset geoMediaRecordset, out GRecordset resolvedRecordset)
        {
            // The order matters. A recordset of a known pipe is exported as that pipe even if it
            // also references another query.
            IPipeExporter directExporter = base.GetExporter(geoMediaRecordset);
            if (directExporter != null)
            {
                resolvedRecordset = geoMediaRecordset;
                return directExporter;
            }

            // A recordset that references another query is kept as a reference. It is not
            // unwrapped into that query's pipeline.
            if (QueryReferenceImportExporter.RecordsetReferencesAnotherQuery(geoMediaRecordset))
            {
                resolvedRecordset = geoMediaRecordset;
                return QueryReferenceImportExporter;
            }

            // The inner recordset comes back with its exporter. The caller must export that inner
            // recordset, not the outer wrapper.
            var unwrappedResult = this.TryUnwrapToKnownExporter(geoMediaRecordset);
            if (unwrappedResult != null)
            {
                resolvedRecordset = unwrappedResult.Value.Recordset;
                return unwrappedResult.Value.Exporter;
            }

            // When nothing is found, the original recordset is exported as a query reference.
            resolvedRecordset = geoMediaRecordset;
            return QueryReferenceImportExporter;
        }

        /// <summary>
        /// Traverses the pipe extension chain to find a known pipe type.
        /// This handles wrapper pipes like UI Event Recordset Pipe that don't have
        /// their own recordset but contain an inner recordset from another pipe.
        /// </summary>
        /// <param name="geoMediaRecordset">The recordset to unwrap.</param>
        /// <returns></returns>
        private ExporterWithRecordset? TryUnwrapToKnownExporter(GRecordset geoMediaRecordset)
        {
            try
            {
                // The concrete type of the pipe extension is not known here, so InputRecordset is
                // bound at run time.
                dynamic pipeExtension = GetPipeExtension(geoMediaRecordset);
                if (pipeExtension == null)
                {
                    return null;
                }

                GRecordset innerRecordset;
                try
                {
                    // A COMException while reading the input ends the unwrapping with null, so the
                    // caller falls back to a query reference.
                    innerRecordset = pipeExtension.InputRecordset as GRecordset;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    return null;
                }

                if (innerRecordset == null)
                {
                    return null;
                }

                IPipeExporter exporter = base.GetExporter(innerRecordset);
                if (exporter != null)
                {
                    Log.Debug($"Unwrapped unknown pipe to find exporter: {exporter.GetType().Name}.");
                    return new ExporterWithRecordset(exporter, innerRecordset);
                }

                // Each call goes one pipe deeper. It stops when an extension, an input recordset
                // or a matching exporter is found missing.
                return TryUnwrapToKnownExporter(innerRecordset);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // COM errors anywhere in the chain are only logged at debug level. They never fail
                // the export.
                Log.Debug($"Error while unwrapping pipe chain: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Gets the pipe extension.
        /// </summary>
        /// <param name="recordset">The recordset.</param>
        /// <returns>The pipe extension named by the traversal extension of the given recordset,
        /// null if none is found.</returns>
        private object GetPipeExtension(GRecordset recordset)
        {
            try
            {
                // This is a two-step lookup: "PipeTraversal" names the pipe's own extension, which
                // is then fetched under that name. COM failures give null.
                TraversalExtension extension = recordset.GetExtension("PipeTraversal") as TraversalExtension;
                if (extension != null)
                {
                    return recordset.GetExtension(extension.PipeExtensionName);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Ignore
            }

            return null;
        }

        /// <summary>
        /// Represents the result of unwrapping a recordset to find a known exporter.
        /// </summary>
        private struct ExporterWithRecordset
        {
            /// <summary>
            /// The exporter.
            /// </summary>
            public IPipeExporter Exporter;

            /// <summary>
            /// The recordset.
            /// </summary>
            public GRecordset Recordset;

            /// <summary>
            /// Initializes a new instance of the
            /// <see cref="ExporterWithRecordset"/> struct.
            /// </summary>
            /// <param name="exporter">The exporter.</param>
            /// <param name="recordset">The recordset.</param>
            public ExporterWithRecordset(IPipeExporter exporter, GRecordset recordset)
            {
                this.Exporter = exporter;
                this.Recordset = recordset;
            }
        }
    }
}

using System;

using log4net;

using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PDBPipe;

using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    /// <summary>
    /// Puts a coordinate system transformation pipe on top of the input recordset of a legend entry, so that its
    /// geometries are shown in the coordinate system of the map view, and takes it away again on export.
    /// </summary>
    internal class CoordinateTransformation : ICoordinateTransformation
    {
        /// <summary>
        /// This name is used both to create the service, with the "GeoMedia." prefix, and to
        /// recognise the pipe on export, so the two stay in step.
        /// </summary>
        private const string TransformPipeName = "CSSTransformPipe";
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Application _geoMediaApplication;

        public CoordinateTransformation(Application geoMediaApplication)
        {
            _geoMediaApplication = geoMediaApplication ?? throw new ArgumentNullException(nameof(geoMediaApplication));
        }

        public GRecordset AddCoordinateTransformation(GRecordset recordset, string geometryFieldName, string csAlias)
        {
            // A null input gives null, and no pipe is created.
            if (recordset == null)
            {
                return null;
            }

            // csAlias is only logged. The pipe is configured with nothing but the input recordset
            // and the geometry field.
            Log.Debug($"Add the coordinate transformation on {geometryFieldName} of {csAlias}");
            var transformPipe = _geoMediaApplication.CreateService("GeoMedia." + TransformPipeName) as CSSTransformPipe;
            transformPipe.InputRecordset = recordset;
            transformPipe.InputGeometryFieldName = geometryFieldName;
            return transformPipe.OutputRecordset;
        }

        public GRecordset RemoveCoordinateTransformation(GRecordset recordset)
        {
            // Only the outermost pipe is removed, and only when it is this transform pipe. Any
            // other recordset, including null, comes back unchanged.
            if (recordset?.GetExtension("PipeTraversal") is TraversalExtension traversalExtension
                && traversalExtension.PipeExtensionName == TransformPipeName
                && recordset.GetExtension(TransformPipeName) is CSSTransformPipe transformPipe)
            {
                return transformPipe.InputRecordset;
            }

            return recordset;
        }
    }
}

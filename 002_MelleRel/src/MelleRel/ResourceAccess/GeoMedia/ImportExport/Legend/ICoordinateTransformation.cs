/*
 * Wraps a recordset in a coordinate transformation pipe and unwraps it again; the shown
 * implementation maps null to null.
 */
using Intergraph.GeoMedia.GDO;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    public interface ICoordinateTransformation
    {
        GRecordset AddCoordinateTransformation(GRecordset recordset, string geometryFieldName, string csAlias);

        GRecordset RemoveCoordinateTransformation(GRecordset recordset);
    }
}

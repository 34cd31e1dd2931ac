/*
 * Single-input pipe naming input and output geometry fields and holding text placement settings:
 * the text content, an alignment code, a placement mode and an angle; the int codes are not
 * validated here.
 */
using System.Windows.Controls;
using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.DomainModel.Query
{
    public class GraphicsTextPipe : InputPipe, IInputGeometryFieldName, IOutputGeometryFieldName
    {
        public string InputGeometryFieldName { get; set; }

        public string OutputGeometryFieldName { get; set; }

        public int Alignment { get; set; }
        public double PointPlacementAngle { get; set; }

        public int PointPlacementMode { get; set; }

        public string StringContent { get; set; }

    }
}

// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.GMService types that this project uses, written from
// how its code calls them.
using Intergraph.GeoMedia.PDBPipe;

namespace Intergraph.GeoMedia.GMService
{
    public interface _GraphicsTextPipe
    {
        GDO.GRecordset InputRecordset { get; set; }

        string InputGeometryFieldName { get; set; }

        string OutputGeometryFieldName { get; set; }

        int Alignment { get; set; }

        double PointPlacementAngle { get; set; }

        int PointPlacementMode { get; set; }

        string StringContent { get; set; }
    }

    public interface GraphicsTextPipe : _GraphicsTextPipe
    {
        GDO.GRecordset OutputRecordset { get; }
    }

    public class GraphicsTextPipeClass : PipeClass, GraphicsTextPipe
    {
        internal GraphicsTextPipeClass()
            : base(nameof(GraphicsTextPipe))
        {
        }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }

        public string InputGeometryFieldName { get; set; }

        public string OutputGeometryFieldName { get; set; }

        public int Alignment { get; set; }

        public double PointPlacementAngle { get; set; }

        public int PointPlacementMode { get; set; }

        public string StringContent { get; set; }
    }
}

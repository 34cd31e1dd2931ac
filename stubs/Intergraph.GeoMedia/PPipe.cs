// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.PPipe types that this project uses, written from how
// its code calls them.
using Intergraph.GeoMedia.PDBPipe;

namespace Intergraph.GeoMedia.PPipe
{
    public enum GMBufferZoneTypeConstants
    {
        gmBufferLinearRoundEnd = 1,
        gmBufferLinearSquareEnd = 2
    }

    public enum GMBufferZoneDistanceConstants
    {
        gmBufferConstantDistance = 1,
        gmBufferVariableDistance = 2
    }

    public enum GMResolutionOperatorConstants
    {
        gmResolveAll = 0,
        gmResolveNone = 1,
        gmResolveFirst = 2,
        gmResolveLargest = 3,
        gmResolveLargestOverlap = 4,
        gmResolveNearest = 5
    }

    public interface AggregationPipe
    {
        GDO.GRecordset InputRecordset { get; set; }

        string InputGeometryFieldName { get; set; }

        GDO.GRecordset DetailRecordset { get; set; }

        string DetailGeometryFieldName { get; set; }

        int SpatialOperator { get; set; }

        GMResolutionOperatorConstants ResolutionOperator { get; set; }

        double Distance { get; set; }

        object InputJoinFieldNames { get; set; }

        object DetailJoinFieldNames { get; set; }

        DGMFunctionalAttributes OutputFunctionalAttributes { get; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface BufferPipe
    {
        GMBufferZoneTypeConstants BufferType { get; set; }

        GMBufferZoneDistanceConstants DistanceType { get; set; }

        string InputDistance { get; set; }

        string InputDistanceFieldName { get; set; }

        int InputDistanceUnit { get; set; }

        string InputGeometryFieldName { get; set; }

        string OutputDistanceFieldName { get; set; }

        string OutputGeometryFieldName { get; set; }

        string OutputStatusFieldName { get; set; }

        GDO.GRecordset InputRecordset { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface SpatialDifferencePipe
    {
        GDO.GRecordset InputRecordset { get; set; }

        string InputGeometryFieldName { get; set; }

        GDO.GRecordset MaskRecordset { get; set; }

        string MaskGeometryFieldName { get; set; }

        string OutputGeometryFieldName { get; set; }

        string OutputStatusFieldName { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface SpatialIntersectionPipe
    {
        GDO.GRecordset LeftRecordset { get; set; }

        string LeftGeometryFieldName { get; set; }

        GDO.GRecordset RightRecordset { get; set; }

        string RightGeometryFieldName { get; set; }

        int SpatialOperator { get; set; }

        string OutputGeometryFieldName { get; set; }

        string OutputStatusFieldName { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface SpatialSubsetPipe
    {
        GDO.GRecordset InputRecordset { get; set; }

        string InputGeometryFieldName { get; set; }

        GDO.GRecordset FilterRecordset { get; set; }

        string FilterGeometryFieldName { get; set; }

        int SpatialOperator { get; set; }

        double Distance { get; set; }

        bool NotOperator { get; set; }

        string OutputStatusFieldName { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface IGMCenterPointPipe
    {
        GDO.GRecordset InputRecordset { get; set; }

        string InputGeometryFieldName { get; set; }

        string OutputGeometryFieldName { get; set; }
    }

    public interface CenterPointPipe : IGMCenterPointPipe
    {
        GDO.GRecordset OutputRecordset { get; }
    }

    public interface IGMMovePipe
    {
        GDO.GRecordset InputRecordset { get; set; }

        string InputGeometryFieldName { get; set; }

        string OutputGeometryFieldName { get; set; }

        double DeltaX { get; set; }

        double DeltaY { get; set; }

        double DeltaZ { get; set; }
    }

    public interface MovePipe : IGMMovePipe
    {
        GDO.GRecordset OutputRecordset { get; }
    }

    public interface MergePipe : DGMMergePipe
    {
        GDO.GRecordset OutputRecordset { get; }
    }

    public class AggregationPipeClass : PipeClass, AggregationPipe
    {
        internal AggregationPipeClass()
            : base(nameof(AggregationPipe))
        {
        }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }

        public string InputGeometryFieldName { get; set; }

        public GDO.GRecordset DetailRecordset { get; set; }

        public string DetailGeometryFieldName { get; set; }

        public int SpatialOperator { get; set; }

        public GMResolutionOperatorConstants ResolutionOperator { get; set; }

        public double Distance { get; set; }

        public object InputJoinFieldNames { get; set; }

        public object DetailJoinFieldNames { get; set; }

        public DGMFunctionalAttributes OutputFunctionalAttributes { get; } = new FunctionalAttributesClass();
    }

    /// <summary>
    /// No buffer zones are made in this stub: the distance, unit and field names are only stored
    /// and the output keeps the input's record count, while GeoMedia's BufferPipe builds a zone
    /// geometry around each input geometry.
    /// </summary>
    public class BufferPipeClass : PipeClass, BufferPipe
    {
        internal BufferPipeClass()
            : base(nameof(BufferPipe))
        {
        }

        public GMBufferZoneTypeConstants BufferType { get; set; }

        public GMBufferZoneDistanceConstants DistanceType { get; set; }

        public string InputDistance { get; set; }

        public string InputDistanceFieldName { get; set; }

        public int InputDistanceUnit { get; set; }

        public string InputGeometryFieldName { get; set; }

        public string OutputDistanceFieldName { get; set; }

        public string OutputGeometryFieldName { get; set; }

        public string OutputStatusFieldName { get; set; }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }
    }

    public class SpatialDifferencePipeClass : PipeClass, SpatialDifferencePipe
    {
        internal SpatialDifferencePipeClass()
            : base(nameof(SpatialDifferencePipe))
        {
        }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }

        public string InputGeometryFieldName { get; set; }

        public GDO.GRecordset MaskRecordset { get; set; }

        public string MaskGeometryFieldName { get; set; }

        public string OutputGeometryFieldName { get; set; }

        public string OutputStatusFieldName { get; set; }
    }

    public class SpatialIntersectionPipeClass : PipeClass, SpatialIntersectionPipe
    {
        internal SpatialIntersectionPipeClass()
            : base(nameof(SpatialIntersectionPipe))
        {
        }

        public GDO.GRecordset LeftRecordset
        {
            get => Input;
            set => Input = value;
        }

        public string LeftGeometryFieldName { get; set; }

        public GDO.GRecordset RightRecordset { get; set; }

        public string RightGeometryFieldName { get; set; }

        public int SpatialOperator { get; set; }

        public string OutputGeometryFieldName { get; set; }

        public string OutputStatusFieldName { get; set; }
    }

    /// <summary>
    /// The filter recordset, SpatialOperator, Distance and NotOperator are only stored, so no
    /// record is dropped and the output keeps the input's count; GeoMedia's SpatialSubsetPipe keeps
    /// just the records that meet the spatial test.
    /// </summary>
    public class SpatialSubsetPipeClass : PipeClass, SpatialSubsetPipe
    {
        internal SpatialSubsetPipeClass()
            : base(nameof(SpatialSubsetPipe))
        {
        }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }

        public string InputGeometryFieldName { get; set; }

        public GDO.GRecordset FilterRecordset { get; set; }

        public string FilterGeometryFieldName { get; set; }

        public int SpatialOperator { get; set; }

        public double Distance { get; set; }

        public bool NotOperator { get; set; }

        public string OutputStatusFieldName { get; set; }
    }

    public class CenterPointPipeClass : PipeClass, CenterPointPipe
    {
        internal CenterPointPipeClass()
            : base(nameof(CenterPointPipe))
        {
        }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }

        public string InputGeometryFieldName { get; set; }

        public string OutputGeometryFieldName { get; set; }
    }

    /// <summary>
    /// DeltaX, DeltaY and DeltaZ are stored but no geometry is moved, unlike GeoMedia's MovePipe,
    /// which shifts each input geometry by these offsets.
    /// </summary>
    public class MovePipeClass : PipeClass, MovePipe
    {
        internal MovePipeClass()
            : base(nameof(MovePipe))
        {
        }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }

        public string InputGeometryFieldName { get; set; }

        public string OutputGeometryFieldName { get; set; }

        public double DeltaX { get; set; }

        public double DeltaY { get; set; }

        public double DeltaZ { get; set; }
    }

    /// <summary>
    /// MergeFieldNames is ignored and no records are merged, so the output keeps the input's record
    /// count; GeoMedia's MergePipe combines records that share the values of those fields.
    /// </summary>
    public class MergePipeClass : PipeClass, MergePipe
    {
        internal MergePipeClass()
            : base(nameof(MergePipe))
        {
        }

        public object MergeFieldNames { get; set; }

        public DGMFunctionalAttributes OutputFunctionalAttributes { get; } = new FunctionalAttributesClass();

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }
    }
}

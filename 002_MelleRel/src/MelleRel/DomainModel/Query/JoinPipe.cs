/*
 * Configures a join of two pipelines, which are stored in DoubleInputPipe as Input and
 * AdditionalInput and exposed here as LeftInput and RightInput for XML. Besides the two inputs it
 * keeps an integer join type and a list of field name pairs, each pairing a left-side field with a
 * right-side field. Dependency collection and the validity check come from DoubleInputPipe, so
 * both sides must be set before either is used. The class only holds this configuration and
 * performs no join itself.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace MelleRel.DomainModel.Query
{
    /// <summary>
    /// Because the base Input and AdditionalInput are XmlIgnore, the two inputs reach the XML only
    /// through LeftInput and RightInput, next to JoinType and JoinFieldNames.
    /// </summary>
    public class JoinPipe : DoubleInputPipe
    {
        /// <summary>
        /// Raw int with no validation here; any value serializes and round-trips, and its meaning
        /// is defined by the code that runs the join.
        /// </summary>
        public int JoinType { get; set; }

        /// <summary>
        /// Alias for the base Input, carrying the element mappings that let XmlSerializer pick the
        /// concrete pipe from the name of the child element, so an element named SpatialSubsetPipe
        /// becomes a SpatialSubsetPipe. The names are qualified with the namespace LeftInput
        /// because RightInput maps the same names; if both used one namespace, two members would
        /// claim the same element name and the serializer would refuse the type. JoinPipe appears
        /// in its own list, so joins can be nested on either side.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe),
        Form = System.Xml.Schema.XmlSchemaForm.Qualified,
        Namespace = "LeftInput")]
        [XmlElement("MovePipe", typeof(MovePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("JoinPipe", typeof(JoinPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("CenterPointPipe", typeof(CenterPointPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("BufferPipe", typeof(BufferPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("MergePipe", typeof(MergePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("UnionPipe", typeof(UnionPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("AggregationPipe", typeof(AggregationPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("IliPipe", typeof(IliPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("IliOldPipe", typeof(IliOldPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("TextPipe", typeof(TextPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("TextPipe2", typeof(TextPipe2),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("TextOldPipe2", typeof(TextOldPipe2),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("TextOldPipe", typeof(TextOldPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("PointPipe", typeof(PointPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("SymbolPipe", typeof(SymbolPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("MutationPipe", typeof(MutationPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("SurfacePipe", typeof(SurfacePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("LinePipe", typeof(LinePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("OriginatingPipe", typeof(OriginatingPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        [XmlElement("QueryReference", typeof(QueryReference),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "LeftInput")]
        public PipelineBase LeftInput { get => Input; set => Input = value; }
        /// <summary>
        /// Alias for the base AdditionalInput, mapped with the same type list as LeftInput but in
        /// the namespace RightInput, so a file may hold, say, a JoinPipe on each side and each is
        /// read back into the right property. A new pipe type must be added to both lists, and to
        /// the lists in InputPipe and AggregationPipe, or it cannot be written or read in that
        /// position.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe),
        Form = System.Xml.Schema.XmlSchemaForm.Qualified,
        Namespace = "RightInput")]
        [XmlElement("MovePipe", typeof(MovePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("JoinPipe", typeof(JoinPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("CenterPointPipe", typeof(CenterPointPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("BufferPipe", typeof(BufferPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("MergePipe", typeof(MergePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("UnionPipe", typeof(UnionPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("AggregationPipe", typeof(AggregationPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("IliPipe", typeof(IliPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("IliOldPipe", typeof(IliOldPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("TextPipe", typeof(TextPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("TextPipe2", typeof(TextPipe2),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("TextOldPipe2", typeof(TextOldPipe2),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("TextOldPipe", typeof(TextOldPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("PointPipe", typeof(PointPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("SymbolPipe", typeof(SymbolPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("MutationPipe", typeof(MutationPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("SurfacePipe", typeof(SurfacePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("LinePipe", typeof(LinePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("OriginatingPipe", typeof(OriginatingPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        [XmlElement("QueryReference", typeof(QueryReference),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "RightInput")]
        public PipelineBase RightInput { get => AdditionalInput; set => AdditionalInput = value; }
        /// <summary>
        /// Starts empty rather than null, so a new join, or one read from XML without pairs, still
        /// has a list to iterate. Each entry pairs LeftSideFieldName with RightSideFieldName, and
        /// nothing here checks that either name exists in its input.
        /// </summary>
        public List<JoinFieldName> JoinFieldNames { get; set; } = new List<JoinFieldName>();
    }
}

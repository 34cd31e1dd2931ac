/*
 * Describes one aggregation step in an XML-serialized query pipeline: a main input pipeline and a
 * detail pipeline, plus the settings that pair their records, namely geometry field names, a
 * spatial operator with a distance, lists of join field names, a resolution operator and the
 * functional attributes to produce. Both pipelines are stored in DoubleInputPipe as Input and
 * AdditionalInput, and this class only re-exposes them under XML mappings, with DetailPipe as the
 * name for AdditionalInput. Dependency collection and the structure check come from
 * DoubleInputPipe, so both pipelines must be set before either is used. The class holds data only
 * and performs no aggregation itself.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Serialization;
using MelleRel.DomainModel.Query.Enums;
using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.DomainModel.Query
{
    /// <summary>
    /// Each of the four implemented interfaces is satisfied by a plain auto-property below; the
    /// class adds no behavior of its own beyond what DoubleInputPipe provides.
    /// </summary>
    public class AggregationPipe : DoubleInputPipe, IInputGeometryFieldName, IOutputFunctionalAttributes, ISpatialOperator, IDistance
    {
        /// <summary>
        /// Property betrifft Input
        /// </summary>
        public string InputGeometryFieldName { get; set; }
        /// <summary>
        /// Held as a raw int rather than an enum, so any integer round-trips through XML unchecked;
        /// the meaning of each value lies with the code that reads it.
        /// </summary>
        public int SpatialOperator { get; set; }
        /// <summary>
        /// Overrides Input only to attach element mappings: the name of the XML child element picks
        /// the concrete pipe type to create, so an element named BufferPipe becomes a BufferPipe
        /// instance. The list includes AggregationPipe itself, so aggregations can nest. Every name
        /// is qualified with the namespace Input because DetailPipe maps the same element names,
        /// and XmlSerializer rejects a type in which two members map the same name and namespace.
        /// The getter and setter just forward to the base property, which the base marks XmlIgnore.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe),
        Form = System.Xml.Schema.XmlSchemaForm.Qualified,
        Namespace = "Input")]
        [XmlElement("MovePipe", typeof(MovePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("JoinPipe", typeof(JoinPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("CenterPointPipe", typeof(CenterPointPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("BufferPipe", typeof(BufferPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("MergePipe", typeof(MergePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("UnionPipe", typeof(UnionPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("AggregationPipe", typeof(AggregationPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("IliPipe", typeof(IliPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("IliOldPipe", typeof(IliOldPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("TextPipe", typeof(TextPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("TextPipe2", typeof(TextPipe2),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("TextOldPipe2", typeof(TextOldPipe2),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("TextOldPipe", typeof(TextOldPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("PointPipe", typeof(PointPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("SymbolPipe", typeof(SymbolPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("MutationPipe", typeof(MutationPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("SurfacePipe", typeof(SurfacePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("LinePipe", typeof(LinePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("OriginatingPipe", typeof(OriginatingPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        [XmlElement("QueryReference", typeof(QueryReference),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "Input")]
        public override PipelineBase Input { get => base.Input; set => base.Input = value; }
        /// <summary>
        /// Alias for AdditionalInput, the second pipeline of DoubleInputPipe, exposed under its own
        /// name so it can carry mappings. The mapped type list matches the one on Input, but every
        /// element sits in the namespace DetailPipe, so a saved file can hold, say, a JoinPipe
        /// under Input and another JoinPipe under DetailPipe without ambiguity. A pipe type added
        /// to one list must also be added to the other, and to InputPipe and JoinPipe, or it cannot
        /// be written or read in that position.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe),
        Form = System.Xml.Schema.XmlSchemaForm.Qualified,
        Namespace = "DetailPipe")]
        [XmlElement("MovePipe", typeof(MovePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("JoinPipe", typeof(JoinPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("CenterPointPipe", typeof(CenterPointPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("BufferPipe", typeof(BufferPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("MergePipe", typeof(MergePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("UnionPipe", typeof(UnionPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("AggregationPipe", typeof(AggregationPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("IliPipe", typeof(IliPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("IliOldPipe", typeof(IliOldPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("TextPipe", typeof(TextPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("TextPipe2", typeof(TextPipe2),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("TextOldPipe2", typeof(TextOldPipe2),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("TextOldPipe", typeof(TextOldPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("PointPipe", typeof(PointPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("SymbolPipe", typeof(SymbolPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("MutationPipe", typeof(MutationPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("SurfacePipe", typeof(SurfacePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("LinePipe", typeof(LinePipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("OriginatingPipe", typeof(OriginatingPipe),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        [XmlElement("QueryReference", typeof(QueryReference),
            Form = System.Xml.Schema.XmlSchemaForm.Qualified,
            Namespace = "DetailPipe")]
        public PipelineBase DetailPipe { get => AdditionalInput; set => AdditionalInput = value; }
        /// <summary>
        /// Property betrifft Detail
        /// </summary>
        public string DetailGeometryFieldName { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new instance, or XML without this element, gives an empty
        /// list rather than null.
        /// </summary>
        public List<string> InputJoinFieldNames { get; set; } = new List<string>();
        /// <summary>
        /// Also starts empty; nothing in this class ties its length or order to
        /// InputJoinFieldNames, so any pairing by position is left to the code that consumes both
        /// lists.
        /// </summary>
        public List<string> DetailJoinFieldNames { get; set; } = new List<string>();
        /// <summary>
        /// Empty by default, like the join field lists; it satisfies IOutputFunctionalAttributes,
        /// which FunctionalAttributesPipe and MergePipe implement as well.
        /// </summary>
        public List<FunctionalAttribute> OutputFunctionalAttributes { get; set; } = new List<FunctionalAttribute>();
        /// <summary>
        /// An enum from the Enums namespace; with no initializer a new instance holds the enum
        /// value zero.
        /// </summary>
        public ResolutionOperator ResolutionOperator { get; set; }
        /// <summary>
        /// Satisfies IDistance; defaults to 0 and is not range-checked here, so negative values
        /// pass through unchanged.
        /// </summary>
        public double Distance { get; set; }

    }
}

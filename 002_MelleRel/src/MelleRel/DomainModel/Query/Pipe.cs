/*
 * Defines the XML-serializable settings objects that make up a query pipeline; the classes here
 * hold configuration only and contain no processing code. Nodes chain together through the Input
 * and AdditionalInput properties they inherit from PipelineBase. Single-input nodes derive from
 * InputPipe, and two-input nodes derive from DoubleInputPipe and give their second input a role
 * name such as MaskPipe or RightInput. Whole trees are read and written by XmlSerializer.
 * XmlElement attribute lists fix, for each input slot, which concrete pipe types may appear there,
 * and give each slot its own XML namespace so that children with the same element name reach the
 * right property. OriginatingPipe names the connection, table, filter and geometry field the
 * features come from.
 */
using MelleRel.DomainModel.Query.Interfaces;
using MelleRel.DomainModel.Query.Enums;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
namespace MelleRel.DomainModel.Query
{
    /// <summary>
    /// Carries three double offsets plus the names of the geometry field read and the geometry
    /// field written, which satisfies both geometry-field interfaces; the class has no logic of its
    /// own, so any use of these values belongs to whatever consumes the pipe.
    /// </summary>
    public class MovePipe : InputPipe, IInputGeometryFieldName, IOutputGeometryFieldName
    {
        /// <summary>
        /// Each delta is 0.0 unless set or present in the XML, since double properties start at
        /// zero.
        /// </summary>
        public double DeltaX { get; set; }
        public double DeltaY { get; set; }
        public double DeltaZ { get; set; }
        /// <summary>
        /// Both field names start as null, and nothing here stops the input and output names from
        /// being the same field.
        /// </summary>
        public string InputGeometryFieldName { get; set; }
        public string OutputGeometryFieldName { get; set; }
    }
    /// <summary>
    /// Queries for features from the given connection and table.
    /// </summary>
    public class OriginatingPipe : Pipe, IFilter
    {
        /// <summary>
        /// XmlSerializer needs and calls this parameterless constructor when it rebuilds an
        /// OriginatingPipe from XML, so every deserialized instance also gets the flag set below.
        /// </summary>
        public OriginatingPipe()
        {
            // Sets the inherited IsPipelineStructureValid flag to true as soon as the object is
            // created.
            IsPipelineStructureValid = true;
        }
        /// <summary>
        /// Takes over only these four properties; inherited members such as DoesPipeSupportProgId
        /// keep their defaults, and a null copyBase throws NullReferenceException on the first
        /// property read.
        /// </summary>
        public OriginatingPipe(OriginatingPipe copyBase)
        {
            // Strings are immutable, so sharing the references is enough: reassigning a property
            // on either object later does not change the other.
            ConnectionName = copyBase.ConnectionName;
            TableName = copyBase.TableName;
            Filter = copyBase.Filter;
            GeometryFieldName = copyBase.GeometryFieldName;
        }
        /// <summary>
        /// Gets or sets the defined connection to use.
        /// </summary>
        public string ConnectionName { get; set; }
        /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// Filter implements IFilter; the text is stored exactly as given, with no parsing or
        /// checking in this class.
        /// </summary>
        public string Filter { get; set; }
        /// <summary>
        /// Names the geometry column of TableName; it stays null when not configured, including
        /// when absent from the XML.
        /// </summary>
        public string GeometryFieldName { get; set; }
    }
    /// <summary>
    /// Abstract base that adds only the ProgId support flag to PipelineBase; OriginatingPipe
    /// derives from it directly rather than from InputPipe.
    /// </summary>
    public abstract class Pipe : PipelineBase
    {
        /// <summary>
        /// XmlIgnore keeps this flag out of the stored XML, so it is not restored on load and holds
        /// whatever the constructors leave, which is false for the types shown here.
        /// </summary>
        [XmlIgnore]
        public bool DoesPipeSupportProgId { get; set; }
    }
    /// <summary>
    /// A single-input pipe that adds a name, description, control property id and group to whatever
    /// chain its inherited Input holds. Query does not appear in the type lists of the nested input
    /// slots below, so it cannot be serialized as a child there; QueryReference can.
    /// </summary>
    public class Query : InputPipe
    {
        /// <summary>
        /// XmlAttribute writes Name inside the Query start tag rather than as a child element;
        /// Description, ControlPropertyId and QueryGroup are still written as child elements.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
        public string Description { get; set; }
        public string ControlPropertyId { get; set; }
        public string QueryGroup { get; set; }
    }
    /// <summary>
    /// Describes a change to the input's field schema: FieldListMode selects how FieldList is read,
    /// FieldDefinitions supplies field definitions, and ForceReadOnly is a flag that starts false.
    /// </summary>
    public class SchemaProjectionPipe : InputPipe
    {
        public FieldListMode FieldListMode { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so code can enumerate or add to them straight
        /// after construction; assigning null through a setter removes that guarantee.
        /// </summary>
        public List<string> FieldList { get; set; } = new List<string>();
        public List<FieldDefinition> FieldDefinitions { get; set; } = new List<FieldDefinition>();
        public bool ForceReadOnly { get; set; }
    }
    /// <summary>
    /// Two-input pipe that exposes its second input as MaskPipe. It names the geometry field read
    /// from the main input, the one read from the mask, the output geometry field and a status
    /// field.
    /// </summary>
    public class SpatialDifferencePipe : DoubleInputPipe, IInputGeometryFieldName, IOutputGeometryFieldName, IOutputStatusFieldName
    {
        public string InputGeometryFieldName { get; set; }
        public string OutputGeometryFieldName { get; set; }
        public string OutputStatusFieldName { get; set; }
        /// <summary>
        /// Each XmlElement entry maps one element name to one concrete pipe type, all qualified
        /// with the namespace MaskPipe. On load, a child whose element name and namespace match
        /// decides which type is created; on save, the runtime type decides the element name. A
        /// pipe type outside these 27 entries cannot be written into this slot, because
        /// XmlSerializer rejects types it was not told to expect.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("MovePipe", typeof(MovePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("JoinPipe", typeof(JoinPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("CenterPointPipe", typeof(CenterPointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("BufferPipe", typeof(BufferPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("MergePipe", typeof(MergePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("UnionPipe", typeof(UnionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("AggregationPipe", typeof(AggregationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("IliPipe", typeof(IliPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("IliOldPipe", typeof(IliOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("TextPipe", typeof(TextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("TextPipe2", typeof(TextPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("TextOldPipe2", typeof(TextOldPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("TextOldPipe", typeof(TextOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("PointPipe", typeof(PointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("SymbolPipe", typeof(SymbolPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("MutationPipe", typeof(MutationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("SurfacePipe", typeof(SurfacePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("LinePipe", typeof(LinePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("OriginatingPipe", typeof(OriginatingPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe"), XmlElement("QueryReference", typeof(QueryReference), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "MaskPipe")]
        public PipelineBase MaskPipe
        {
            get
            {
                // MaskPipe has no storage of its own: both accessors go to the inherited
                // AdditionalInput, so setting either name changes what the other returns.
                return AdditionalInput;
            }

            set
            {
                AdditionalInput = value;
            }
        }
        /// <summary>
        /// Same 27 types as MaskPipe, but under the namespace Input. The distinct namespaces let
        /// the deserializer tell an OriginatingPipe meant for the main input from one meant for the
        /// mask, even though both use the element name OriginatingPipe.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("MovePipe", typeof(MovePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("JoinPipe", typeof(JoinPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("CenterPointPipe", typeof(CenterPointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("BufferPipe", typeof(BufferPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("MergePipe", typeof(MergePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("UnionPipe", typeof(UnionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("AggregationPipe", typeof(AggregationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("IliPipe", typeof(IliPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("IliOldPipe", typeof(IliOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("TextPipe", typeof(TextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("TextPipe2", typeof(TextPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("TextOldPipe2", typeof(TextOldPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("TextOldPipe", typeof(TextOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("PointPipe", typeof(PointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("SymbolPipe", typeof(SymbolPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("MutationPipe", typeof(MutationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("SurfacePipe", typeof(SurfacePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("LinePipe", typeof(LinePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("OriginatingPipe", typeof(OriginatingPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input"), XmlElement("QueryReference", typeof(QueryReference), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "Input")]
        public override PipelineBase Input
        {
            get
            {
                // Forwarding to base.Input leaves the stored value and behavior unchanged; only
                // the attributes above, which control how this input is serialized, differ from
                // the base property.
                return base.Input;
            }

            set
            {
                base.Input = value;
            }
        }
        /// <summary>
        /// Kept apart from InputGeometryFieldName, so the mask side can name its geometry field
        /// independently of the main input.
        /// </summary>
        public string MaskGeometryFieldName { get; set; }
    }
    /// <summary>
    /// Two-input pipe whose inputs are named left and right. LeftInput aliases the inherited Input
    /// and RightInput aliases AdditionalInput. It also carries an integer spatial operator code, a
    /// status field name, and geometry field names for each side and for the output.
    /// </summary>
    public class SpatialIntersectionPipe : DoubleInputPipe, IOutputStatusFieldName, ISpatialOperator
    {
        public string OutputStatusFieldName { get; set; }
        /// <summary>
        /// Plain int required by ISpatialOperator; there is no range check here, so any value,
        /// including 0 and negatives, is stored and serialized as given.
        /// </summary>
        public int SpatialOperator { get; set; }
        /// <summary>
        /// Same type list and qualified form as the other slots, with the namespace LeftInput, so
        /// left and right children of the same pipe type stay apart in the XML.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("MovePipe", typeof(MovePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("JoinPipe", typeof(JoinPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("CenterPointPipe", typeof(CenterPointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("BufferPipe", typeof(BufferPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("MergePipe", typeof(MergePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("UnionPipe", typeof(UnionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("AggregationPipe", typeof(AggregationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("IliPipe", typeof(IliPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("IliOldPipe", typeof(IliOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("TextPipe", typeof(TextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("TextPipe2", typeof(TextPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("TextOldPipe2", typeof(TextOldPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("TextOldPipe", typeof(TextOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("PointPipe", typeof(PointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("SymbolPipe", typeof(SymbolPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("MutationPipe", typeof(MutationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("SurfacePipe", typeof(SurfacePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("LinePipe", typeof(LinePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("OriginatingPipe", typeof(OriginatingPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput"), XmlElement("QueryReference", typeof(QueryReference), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "LeftInput")]
        public PipelineBase LeftInput
        {
            get
            {
                // LeftInput stores nothing itself; reading and writing go to the inherited Input,
                // so both names always refer to the same pipe.
                return Input;
            }

            set
            {
                Input = value;
            }
        }
        /// <summary>
        /// Namespace RightInput marks children for the second slot; a nested
        /// SpatialIntersectionPipe may appear here, so trees can nest to any depth the XML holds.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("MovePipe", typeof(MovePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("JoinPipe", typeof(JoinPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("CenterPointPipe", typeof(CenterPointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("BufferPipe", typeof(BufferPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("MergePipe", typeof(MergePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("UnionPipe", typeof(UnionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("AggregationPipe", typeof(AggregationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("IliPipe", typeof(IliPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("IliOldPipe", typeof(IliOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("TextPipe", typeof(TextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("TextPipe2", typeof(TextPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("TextOldPipe2", typeof(TextOldPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("TextOldPipe", typeof(TextOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("PointPipe", typeof(PointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("SymbolPipe", typeof(SymbolPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("MutationPipe", typeof(MutationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("SurfacePipe", typeof(SurfacePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("LinePipe", typeof(LinePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("OriginatingPipe", typeof(OriginatingPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput"), XmlElement("QueryReference", typeof(QueryReference), Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "RightInput")]
        public PipelineBase RightInput
        {
            get
            {
                // RightInput reads and writes AdditionalInput, the same slot that
                // SpatialDifferencePipe exposes as MaskPipe.
                return AdditionalInput;
            }

            set
            {
                AdditionalInput = value;
            }
        }
        /// <summary>
        /// Separate names per side let left and right inputs use differently named geometry
        /// columns; each stays null until set.
        /// </summary>
        public string LeftGeometryFieldName { get; set; }
        public string RightGeometryFieldName { get; set; }
        /// <summary>
        /// Declared directly on this class; IOutputGeometryFieldName is not among its interfaces,
        /// so code that reaches this field through that interface will not find it here.
        /// </summary>
        public string OutputGeometryFieldName { get; set; }
    }
}

/*
 * Describes a pipeline step that combines two input pipelines, the main Input and a FilterPipe,
 * using a spatial operator, a distance and a NOT flag. It names the geometry field on each side
 * and an optional output status field. FilterPipe holds no value itself but reads and writes
 * DoubleInputPipe's AdditionalInput. Input is overridden only to attach XML mapping while the base
 * keeps the value. Either property may hold any listed pipeline type, including another
 * SpatialSubsetPipe, so steps nest into trees of any depth.
 */
using System.Xml.Serialization;
using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.DomainModel.Query
{
  /// <summary>
  /// Both inputs are held by DoubleInputPipe; the four interfaces are satisfied by the public
  /// properties below.
  /// </summary>
  public class SpatialSubsetPipe : DoubleInputPipe, IOutputStatusFieldName, IInputGeometryFieldName, ISpatialOperator, IDistance
  {
    #region *** Properties ***

		/// <summary>
		/// Each attribute maps one concrete pipeline type to an element of that name in the
		/// "FilterPipe" XML namespace, and qualified form writes that namespace on the element. The
		/// separate namespace keeps these elements apart from the same names used under Input, so
		/// on load XmlSerializer can tell which property a JoinPipe element belongs to. A pipe
		/// class missing from this list cannot be written as the filter, so a new pipe type needs
		/// an entry here, in the Input list and in other mapped lists such as UnionPipe.InputPipes.
		/// </summary>
		[XmlElement(ElementName = "SchemaProjectionPipe", Namespace = "FilterPipe", Type = typeof(SchemaProjectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "MovePipe", Namespace = "FilterPipe", Type = typeof(MovePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "JoinPipe", Namespace = "FilterPipe", Type = typeof(JoinPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "CenterPointPipe", Namespace = "FilterPipe", Type = typeof(CenterPointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "GraphicsTextPipe", Namespace = "FilterPipe", Type = typeof(GraphicsTextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "FunctionalAttributesPipe", Namespace = "FilterPipe", Type = typeof(FunctionalAttributesPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "AttributeFilterPipe", Namespace = "FilterPipe", Type = typeof(AttributeFilterPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "BufferPipe", Namespace = "FilterPipe", Type = typeof(BufferPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "MergePipe", Namespace = "FilterPipe", Type = typeof(MergePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "UnionPipe", Namespace = "FilterPipe", Type = typeof(UnionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SpatialSubsetPipe", Namespace = "FilterPipe", Type = typeof(SpatialSubsetPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SpatialDifferencePipe", Namespace = "FilterPipe", Type = typeof(SpatialDifferencePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SpatialIntersectionPipe", Namespace = "FilterPipe", Type = typeof(SpatialIntersectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "AggregationPipe", Namespace = "FilterPipe", Type = typeof(AggregationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "IliPipe", Namespace = "FilterPipe", Type = typeof(IliPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "IliOldPipe", Namespace = "FilterPipe", Type = typeof(IliOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "TextPipe", Namespace = "FilterPipe", Type = typeof(TextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "TextPipe2", Namespace = "FilterPipe", Type = typeof(TextPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "TextOldPipe2", Namespace = "FilterPipe", Type = typeof(TextOldPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "TextOldPipe", Namespace = "FilterPipe", Type = typeof(TextOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "PointPipe", Namespace = "FilterPipe", Type = typeof(PointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SymbolPipe", Namespace = "FilterPipe", Type = typeof(SymbolPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "MutationPipe", Namespace = "FilterPipe", Type = typeof(MutationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SurfacePipe", Namespace = "FilterPipe", Type = typeof(SurfacePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "LinePipe", Namespace = "FilterPipe", Type = typeof(LinePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "OriginatingPipe", Namespace = "FilterPipe", Type = typeof(OriginatingPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "QueryReference", Namespace = "FilterPipe", Type = typeof(QueryReference), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		public PipelineBase FilterPipe
	    {
			// Reads straight from AdditionalInput, so FilterPipe and AdditionalInput are two names
			// for one value and setting either changes both.
			get { return AdditionalInput; }
			set { AdditionalInput = value; }
	    }

		/// <summary>
		/// Distance.
		/// </summary>
		public double Distance { get; set; }

		/// <summary>
		/// The geometry field name of the filter geometry.
		/// </summary>
		public string FilterGeometryFieldName { get; set; }

		/// <summary>
		/// Input pipeline for S1.
		/// </summary>
		[XmlElement(ElementName = "SchemaProjectionPipe", Namespace = "Input", Type = typeof(SchemaProjectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "MovePipe", Namespace = "Input", Type = typeof(MovePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "JoinPipe", Namespace = "Input", Type = typeof(JoinPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "CenterPointPipe", Namespace = "Input", Type = typeof(CenterPointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "GraphicsTextPipe", Namespace = "Input", Type = typeof(GraphicsTextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "FunctionalAttributesPipe", Namespace = "Input", Type = typeof(FunctionalAttributesPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "AttributeFilterPipe", Namespace = "Input", Type = typeof(AttributeFilterPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "BufferPipe", Namespace = "Input", Type = typeof(BufferPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "MergePipe", Namespace = "Input", Type = typeof(MergePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "UnionPipe", Namespace = "Input", Type = typeof(UnionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SpatialSubsetPipe", Namespace = "Input", Type = typeof(SpatialSubsetPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SpatialDifferencePipe", Namespace = "Input", Type = typeof(SpatialDifferencePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SpatialIntersectionPipe", Namespace = "Input", Type = typeof(SpatialIntersectionPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "AggregationPipe", Namespace = "Input", Type = typeof(AggregationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "IliPipe", Namespace = "Input", Type = typeof(IliPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "IliOldPipe", Namespace = "Input", Type = typeof(IliOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "TextPipe", Namespace = "Input", Type = typeof(TextPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "TextPipe2", Namespace = "Input", Type = typeof(TextPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "TextOldPipe2", Namespace = "Input", Type = typeof(TextOldPipe2), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "TextOldPipe", Namespace = "Input", Type = typeof(TextOldPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "PointPipe", Namespace = "Input", Type = typeof(PointPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SymbolPipe", Namespace = "Input", Type = typeof(SymbolPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "MutationPipe", Namespace = "Input", Type = typeof(MutationPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "SurfacePipe", Namespace = "Input", Type = typeof(SurfacePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "LinePipe", Namespace = "Input", Type = typeof(LinePipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "OriginatingPipe", Namespace = "Input", Type = typeof(OriginatingPipe), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		[XmlElement(ElementName = "QueryReference", Namespace = "Input", Type = typeof(QueryReference), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		public override PipelineBase Input
		{
			// Only carries the attributes; the value lives in the base Input property, so code
			// that reads the base sees the same pipeline. The "Input" namespace mirrors the
			// FilterPipe list entry for entry, so a pipe type accepted in one position is accepted
			// in the other.
			get => base.Input;
			set => base.Input = value;
		}

		/// <summary>
		/// The geometry field name of the input geometry.
		/// </summary>
		public string InputGeometryFieldName { get; set; }

		/// <summary>
		/// True if the spatial operator result should be 'NOT'ed.
		/// </summary>
		public bool NotOperator { get; set; }

		/// <summary>
		/// Name of field that will hold the status of the spatial relationship. If neither output status field name nor geometry field name is given, the result will be a true spatial subset (result of pipe doesn't contain any status field, only S1 fields).
		/// </summary>
		public string OutputStatusFieldName { get; set; }

		/// <summary>
		/// Spatial operator.
		/// </summary>
		public int SpatialOperator { get; set; }
    #endregion
  }
}

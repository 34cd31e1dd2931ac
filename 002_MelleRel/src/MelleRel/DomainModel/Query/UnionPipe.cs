/*
 * Describes a pipeline step fed by several input pipelines, with OutputSchemaMode choosing how
 * their schemas combine. Dependencies and structural validity are both derived from every input,
 * and since inputs may be further composite pipes, both walk the whole nested tree. An empty
 * InputPipes counts as structurally valid, because All over no items returns true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MelleRel.Common.Extensions;
using MelleRel.DomainModel.Query.Enums;

namespace MelleRel.DomainModel.Query
{
	public class UnionPipe : Pipe
  {
		#region *** Properties ***

		/// <summary>
		/// If set to concatenate, all input pipes must have exactly the same schema.
		/// If set to intersect, union will only return common fields from all input pipes.
		/// </summary>
		public OutputSchemaMode OutputSchemaMode { get; set; }

		/// <summary>
		/// All input pipes which output will be merged.
		/// </summary>
		[XmlArray("InputPipes")]
		[XmlArrayItem("SchemaProjectionPipe", Type = typeof(SchemaProjectionPipe))]
		[XmlArrayItem("MovePipe", Type = typeof(MovePipe))]
		[XmlArrayItem("JoinPipe", Type = typeof(JoinPipe))]
		[XmlArrayItem("CenterPointPipe", Type = typeof(CenterPointPipe))]
		[XmlArrayItem("GraphicsTextPipe", Type = typeof(GraphicsTextPipe))]
		[XmlArrayItem("FunctionalAttributesPipe", Type = typeof(FunctionalAttributesPipe))]
		[XmlArrayItem("AttributeFilterPipe", Type = typeof(AttributeFilterPipe))]
		[XmlArrayItem("BufferPipe", Type = typeof(BufferPipe))]
		[XmlArrayItem("MergePipe", Type = typeof(MergePipe))]
		[XmlArrayItem("UnionPipe", Type = typeof(UnionPipe))]
		[XmlArrayItem("SpatialSubsetPipe", Type = typeof(SpatialSubsetPipe))]
		[XmlArrayItem("SpatialDifferencePipe", Type = typeof(SpatialDifferencePipe))]
		[XmlArrayItem("SpatialIntersectionPipe", Type = typeof(SpatialIntersectionPipe))]
		[XmlArrayItem("AggregationPipe", Type = typeof(AggregationPipe))]
		[XmlArrayItem("IliPipe", Type = typeof(IliPipe))]
		[XmlArrayItem("IliOldPipe", Type = typeof(IliOldPipe))]
		[XmlArrayItem("TextPipe", Type = typeof(TextPipe))]
		[XmlArrayItem("TextPipe2", Type = typeof(TextPipe2))]
		[XmlArrayItem("TextOldPipe2", Type = typeof(TextOldPipe2))]
		[XmlArrayItem("TextOldPipe", Type = typeof(TextOldPipe))]
		[XmlArrayItem("PointPipe", Type = typeof(PointPipe))]
		[XmlArrayItem("SymbolPipe", Type = typeof(SymbolPipe))]
		[XmlArrayItem("MutationPipe", Type = typeof(MutationPipe))]
		[XmlArrayItem("SurfacePipe", Type = typeof(SurfacePipe))]
		[XmlArrayItem("LinePipe", Type = typeof(LinePipe))]
		[XmlArrayItem("OriginatingPipe", Type = typeof(OriginatingPipe))]
		[XmlArrayItem("QueryReference", Type = typeof(QueryReference))]
		public List<PipelineBase> InputPipes { get; set; } = new List<PipelineBase>();

		/// <summary>
		/// Computed from the inputs on every read and never stored, so XmlIgnore keeps it out of
		/// the serialized form.
		/// </summary>
		[XmlIgnore]
		public override List<string> DependingQueryNames
		{
			get
			{
				// Starts from a fresh list, so whatever a caller does to the returned list never
				// reaches the base's list.
				List<string> result = new List<string>(base.DependingQueryNames);
				foreach (var p in InputPipes)
				{
					// Each input's names are merged through AddIfNotExisting after the base names,
					// in input order. An empty InputPipes leaves only the base names.
					result.AddIfNotExisting(p.DependingQueryNames);
				}
				return result;
			}
		}

		/// <inheritdoc />
		public override bool IsPipelineStructureValid => InputPipes.All(p => p.IsPipelineStructureValid);

		#endregion
	}
}

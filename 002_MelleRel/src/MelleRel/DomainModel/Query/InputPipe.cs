/*
 * Abstract base for pipes with exactly one upstream pipeline, Input, which is serialized as a
 * child element whose name selects the concrete pipe type. Pipelines nest through this property
 * into a tree, and both the dependency list and the validity check recurse down it.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Serialization;
using MelleRel.Common.Extensions;

namespace MelleRel.DomainModel.Query
{
    public abstract class InputPipe : Pipe
    {
        #region Pipes

        /// <summary>
        /// Element names here are unqualified, unlike those in DoubleInputPipe subclasses, because
        /// a single child element cannot clash with another member. A new pipe type needs a line
        /// here before it can be serialized as an input.
        /// </summary>
        [XmlElement("SchemaProjectionPipe", typeof(SchemaProjectionPipe))]
        [XmlElement("MovePipe", typeof(MovePipe))]
        [XmlElement("JoinPipe", typeof(JoinPipe))]
        [XmlElement("CenterPointPipe", typeof(CenterPointPipe))]
        [XmlElement("GraphicsTextPipe", typeof(GraphicsTextPipe))]
        [XmlElement("FunctionalAttributesPipe", typeof(FunctionalAttributesPipe))]
        [XmlElement("AttributeFilterPipe", typeof(AttributeFilterPipe))]
        [XmlElement("BufferPipe", typeof(BufferPipe))]
        [XmlElement("MergePipe", typeof(MergePipe))]
        [XmlElement("UnionPipe", typeof(UnionPipe))]
        [XmlElement("SpatialSubsetPipe", typeof(SpatialSubsetPipe))]
        [XmlElement("SpatialDifferencePipe", typeof(SpatialDifferencePipe))]
        [XmlElement("SpatialIntersectionPipe", typeof(SpatialIntersectionPipe))]
        [XmlElement("AggregationPipe", typeof(AggregationPipe))]
        [XmlElement("IliPipe", typeof(IliPipe))]
        [XmlElement("IliOldPipe", typeof(IliOldPipe))]
        [XmlElement("TextPipe", typeof(TextPipe))]
        [XmlElement("TextPipe2", typeof(TextPipe2))]
        [XmlElement("TextOldPipe2", typeof(TextOldPipe2))]
        [XmlElement("TextOldPipe", typeof(TextOldPipe))]
        [XmlElement("PointPipe", typeof(PointPipe))]
        [XmlElement("SymbolPipe", typeof(SymbolPipe))]
        [XmlElement("MutationPipe", typeof(MutationPipe))]
        [XmlElement("SurfacePipe", typeof(SurfacePipe))]
        [XmlElement("LinePipe", typeof(LinePipe))]
        [XmlElement("OriginatingPipe", typeof(OriginatingPipe))]
        [XmlElement("QueryReference", typeof(QueryReference))]

        public PipelineBase Input { get; set; }

        #endregion

        #region linking

        /// <summary>
        /// List of names of queries the pipeline depends on
        /// </summary>
        [XmlIgnore]
        public override List<string> DependingQueryNames
        {
            get
            {
                // Copies the base list and merges in the upstream names, so the dependencies of a
                // query include those of every pipe beneath it; Input must be set before this is
                // read.
                List<string> returnList = new List<string>(base.DependingQueryNames);
                returnList.AddIfNotExisting(Input.DependingQueryNames);
                return returnList;
            }
        }

        /// <summary>
        /// Valid only when Input exists and is itself valid, so one missing link anywhere in the
        /// chain makes the whole pipeline invalid.
        /// </summary>
        [XmlIgnore]
        public override bool IsPipelineStructureValid => Input != null && Input.IsPipelineStructureValid;
        #endregion


    }
}

/*
 * Abstract base for pipes fed by two pipelines, Input and AdditionalInput, both marked XmlIgnore
 * so that subclasses expose them under their own element mappings. Its dependency list and
 * validity check combine both inputs with the results of the base Pipe.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml.Serialization;
using MelleRel.Common.Extensions;

namespace MelleRel.DomainModel.Query
{
    public abstract class DoubleInputPipe : Pipe
    {
        #region Pipes

        [XmlIgnore]
        public virtual PipelineBase Input { get; set;}
        [XmlIgnore]
        public PipelineBase AdditionalInput { get; set; }

        #endregion

        #region linking

        [XmlIgnore]
        public override List<string> DependingQueryNames
        {
            get
            {
                // Copies the base list first, so merging in the inputs' names never alters the
                // list the base returned; both inputs must be non-null when this getter runs.
                List<string> returnList = new List<string>(base.DependingQueryNames);
                returnList.AddIfNotExisting(Input.DependingQueryNames);
                returnList.AddIfNotExisting(AdditionalInput.DependingQueryNames);
                return returnList;
            }
        }

        [XmlIgnore]
        public override bool IsPipelineStructureValid => Input != null && AdditionalInput != null && Input.IsPipelineStructureValid && AdditionalInput.IsPipelineStructureValid;
#endregion
    }
}

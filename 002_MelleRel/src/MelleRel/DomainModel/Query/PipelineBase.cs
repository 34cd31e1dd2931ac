/*
 * Base for pipeline nodes. Each node starts with an empty list of names of the queries it depends
 * on and is marked structurally invalid until a subclass sets validity. Both properties are
 * excluded from XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MelleRel.DomainModel.Query
{
    public abstract class PipelineBase
    {
        protected PipelineBase()
        {
            DependingQueryNames = new List<string>();
            IsPipelineStructureValid = false;
        }

        [XmlIgnore]
        public virtual List<string> DependingQueryNames { get; }

        [XmlIgnore]
        public virtual bool IsPipelineStructureValid { get; protected set; }
    }
}

/*
 * Pipeline node that points to another query by name; the name is serialized as the XML element
 * "Name". The default constructor marks the structure valid. The copy constructor copies validity
 * and sets the name through the setter, which also fills the dependency list.
 */
using MelleRel.Common.Extensions;
using System.Xml.Serialization;

namespace MelleRel.DomainModel.Query
{
    public class QueryReference : PipelineBase
    {
        private string _name;

        public QueryReference()
        {
            IsPipelineStructureValid = true;
        }

        public QueryReference(QueryReference copyBase)
        {
            IsPipelineStructureValid = copyBase.IsPipelineStructureValid;
            ReferencedQueryName = copyBase.ReferencedQueryName;
        }

        [XmlElement(ElementName = "Name")]
        public string ReferencedQueryName
        {
            get { return _name; }
            set
            {
                // The old name is removed before the new one is added, so DependingQueryNames
                // tracks the current reference rather than piling up earlier ones.
                DependingQueryNames.Remove(_name);
                _name = value;
                DependingQueryNames.AddIfNotExisting(value);
            }
        }
    }
}

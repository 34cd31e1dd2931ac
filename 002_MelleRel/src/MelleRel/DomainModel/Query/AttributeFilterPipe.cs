/*
 * Single-input pipe that only adds a filter expression, kept as an unparsed string.
 */
using System.Windows.Controls;
using System.Xml.Serialization;
using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.DomainModel.Query
{
    public class AttributeFilterPipe : InputPipe, IFilter
    {
        #region Properties

        public string Filter { get; set; }

        #endregion
    }
}

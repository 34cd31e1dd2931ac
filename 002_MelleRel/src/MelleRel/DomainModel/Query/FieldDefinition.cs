/*
 * Maps an input field name to an output name; the nullable settings keep an unset value distinct
 * from 0 or false.
 */
using System.Windows.Controls;
using System.Xml.Serialization;

namespace MelleRel.DomainModel.Query
{
    public class FieldDefinition
    {
        public int? Attributes { get; set; }

        public bool? ForceReadOnly { get; set; }

        public string InputName { get; set; }

        public string OutputName { get; set; }
    }
}

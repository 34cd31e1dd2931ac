/*
 * A plain data holder for one functional attribute: field name, expression, text length, format
 * and precision, each settable.
 */
using System.Xml.Serialization;

namespace MelleRel.DomainModel.Query
{
    public class FunctionalAttribute
    {
        public string FieldName { get; set; }
        public int TextLength { get; set; }
        public string Expression { get; set; }
        public string Format { get; set; }
        public int Precision { get; set; }

    }
}

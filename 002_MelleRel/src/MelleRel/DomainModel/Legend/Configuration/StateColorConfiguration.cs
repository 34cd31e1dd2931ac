/*
 * Assigns a display color to a legal state.
 */
using System.Drawing;
using System.Xml.Serialization;
using MelleRel.DomainModel.Legend.Enums;

namespace MelleRel.DomainModel.Legend.Configuration
{
    public class StateColorConfiguration
    {
        public StateColorConfiguration()
        {
        }

        public StateColorConfiguration(LegalState state, Color color)
        {
            LegalState = state;
            Color = color;
        }

        public LegalState LegalState { get; set; }

        [XmlIgnore]
        public Color Color { get; set; }

        /// <summary>
        /// The color reaches XML through this HTML string form: known colors are written by name,
        /// such as Red, and other colors as #RRGGBB, while a string that cannot be parsed throws on
        /// load.
        /// </summary>
        public string StateColor
        {
            get { return System.Drawing.ColorTranslator.ToHtml(Color); }
            set { Color = System.Drawing.ColorTranslator.FromHtml(value); }
        }
    }
}

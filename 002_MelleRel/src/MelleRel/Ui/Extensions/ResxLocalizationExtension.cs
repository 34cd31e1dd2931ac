/*
 * Markup extension that resolves its ResxKey to a translated string through a Translator, passing
 * an empty argument array. The internal constructor takes a given Translator in place of creating
 * a new one.
 */
using MelleRel.DomainModel;
using System;
using System.Windows.Markup;

namespace MelleRel.Ui.Extensions
{
    internal class ResxLocalizationExtension : MarkupExtension
    {
        private Translator _translator;

        public ResxLocalizationExtension()
        {
            _translator = new Translator();
        }

        internal ResxLocalizationExtension(Translator translator)
        {
            _translator = translator;
        }

        /// <summary>
        /// Resx-keys are valid XML names and may not contain spaces.
        /// </summary>
        public string ResxKey { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _translator.GetTranslatedString(ResxKey, Array.Empty<string>());
        }
    }
}

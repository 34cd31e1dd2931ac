/*
 * Turns enum values into display text for WPF bindings by asking a Translator, and passes every
 * other value through unchanged. It converts only one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MelleRel.DomainModel;

namespace MelleRel.Ui.Converter
{
    public class EnumToLocalizedStringConverter : IValueConverter
    {
        private readonly Translator _translator;

        /// <summary>
        /// XAML needs a public parameterless constructor to create the converter, so this one
        /// builds its own Translator.
        /// </summary>
        public EnumToLocalizedStringConverter()
        {
            _translator = new Translator();
        }

        /// <summary>
        /// The internal constructor takes a given Translator instead.
        /// </summary>
        internal EnumToLocalizedStringConverter(Translator translator)
        {
            _translator = translator;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum enumValue)
            {
                return _translator.GetTranslatedEnumValue(enumValue);
            }

            // Non-enum values, null included, are returned as they are.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Extension methods that turn property value strings into bool, int, byte, double or float. When
 * the text doesn't convert, they throw ParseException with ParsingErrorCode.InvalidValueAssigned,
 * the property key and the raw value. The nullable overloads add one case: with allowEmptyValue
 * set, null or empty text yields null instead of an error.
 */
using System.Globalization;
using MelleRel.Common;

namespace MelleRel.ResourceAccess.IO.Extensions
{
    internal static class ValueConverter
    {
        public static bool? ToBoolConverter(this string valueToConvert, string propertyKey, bool allowEmptyValue = false)
        {
            if (allowEmptyValue && string.IsNullOrEmpty(valueToConvert))
            {
                return null;
            }

            // Calls the two-argument overload, which C# prefers because it needs no omitted
            // optional argument. Without allowEmptyValue, empty text reaches that overload and
            // throws.
            return valueToConvert.ToBoolConverter(propertyKey);
        }

        public static bool ToBoolConverter(this string valueToConvert, string propertyKey)
        {
            // Only the exact strings "-1" and "0" are accepted; "1", "true" and " -1" all throw.
            if (valueToConvert == Common.Vb6Constants.VbTrue)
            {
                return true;
            }

            else if (valueToConvert == Common.Vb6Constants.VbFalse)
            {
                return false;
            }

            throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, propertyKey, valueToConvert);
        }

        public static int? ToIntConverter(this string valueToConvert, string propertyKey, bool allowEmptyValue = false)
        {
            if (allowEmptyValue && string.IsNullOrEmpty(valueToConvert))
            {
                return null;
            }

            return valueToConvert.ToIntConverter(propertyKey);
        }

        public static int ToIntConverter(this string valueToConvert, string propertyKey)
        {
            // Parsed with the current culture; values outside the Int32 range fail and throw.
            if (int.TryParse(valueToConvert, out var intValue))
            {
                return intValue;
            }

            throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, propertyKey, valueToConvert);
        }

        public static byte ToByteConverter(this string valueToConvert, string propertyKey)
        {
            // Accepts 0 to 255; "256" and "-1" throw.
            if (byte.TryParse(valueToConvert, out var byteValue))
            {
                return byteValue;
            }

            throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, propertyKey, valueToConvert);
        }

        public static double ToDoubleConverter(this string valueToConvert, string propertyKey)
        {
            // Uses invariant culture and allows thousands separators, so "1,234.5" gives 1234.5
            // whatever the machine's locale.
            if (double.TryParse(valueToConvert, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var doubleValue))
            {
                return doubleValue;
            }

            throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, propertyKey, valueToConvert);
        }

        public static float ToFloatConverter(this string valueToConvert, string propertyKey)
        {
            if (float.TryParse(valueToConvert, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var floatValue))
            {
                return floatValue;
            }

            throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, propertyKey, valueToConvert);
        }
    }
}

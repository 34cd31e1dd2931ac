using MelleRel.ResourceAccess.GeoMedia;
using System;
using System.Globalization;
using System.Threading;
using log4net;
using System.Reflection;

namespace MelleRel.DomainModel
{
    /// <summary>
    /// Manages translations of texts defined within resource files and making them available
    /// within the application
    /// </summary>
    public class Translator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private CultureInfo _currentDialogLanguage;

        public Translator()
        {
            // The dialog language is read once here, so later changes of the host language are not
            // seen by this instance.
            _currentDialogLanguage = GetCurrentDialogLanguage();
        }

        /// <summary>
        /// Internal constructor needed for testing to override the GeoMedia integration.
        /// </summary>
        internal Translator(CultureInfo currentDialogLanguage)
        {
            _currentDialogLanguage = currentDialogLanguage;
        }
        
        /// <summary>
        /// Get the translated value of string resources, which where defined based on the following scheme: ENUMTYPE_ENUMVALUE
        /// </summary>
        public string GetTranslatedEnumValue(Enum enumValue)
        {
            // The key is the enum type name and the value name joined by an underscore, e.g. a
            // value Red of an enum Color gives "Color_Red".
            string key = $"{enumValue.GetType().Name}_{enumValue}";
            return GetTranslatedString(key);
        }
        
        /// <summary>
        /// Get a translated string from the resources with the dialog culture. When the translated string contains
        /// parameter placeholders (e.g. {0}, {1}) they are replaced with the passed parameters. It also replaces
        /// new line placeholders with the environment's new line character (\n -> \r\n).
        /// </summary>
        /// <param name="key">Resource name of the string</param>
        /// <param name="parameters">Parameters to be formatted into translated string</param>
        /// <returns></returns>
        public string GetTranslatedString(string key, params string[] parameters)
        {
            // A literal backslash followed by n in the resource text becomes the environment
            // newline before formatting.
            string translatedString = Resources.LegendManager_en.ResourceManager.GetString(key, _currentDialogLanguage).Replace(@"\n", Environment.NewLine);
            // The translated text is a format string: literal braces must be written as {{ and }},
            // and a placeholder index at or beyond the number of parameters throws
            // FormatException.
            return string.Format(translatedString, parameters);
        }

        private CultureInfo GetCurrentDialogLanguage()
        {
            try
            {
                // Only the exception types caught below are handled here; in those cases the
                // current thread's UI culture is used instead.
                return new CultureInfo(NativeMethods.NORBEMEX_ET_Translator_GetDialogLocale());
            }
            catch (EntryPointNotFoundException entryPointNotFoundException)
            {
                Log.Error($"Retrieving the dialog culture failed. Error: {entryPointNotFoundException}");
            }
            catch (MissingMethodException missingMethodException)
            {
                Log.Error($"Retrieving the dialog culture failed. Error: {missingMethodException}");
            }
            catch (NotSupportedException notSupportedException)
            {
                Log.Error($"Retrieving the dialog culture failed. Error: {notSupportedException}");
            }
            catch (DllNotFoundException dllNotFoundException)
            {
                Log.Error($"Retrieving the dialog culture failed. Error: {dllNotFoundException}");
            }
            return Thread.CurrentThread.CurrentUICulture;
        }
    }
}

/*
 * Reads one appSettings value from the configuration file of the executing assembly and logs the
 * key and value at debug level before returning the value.
 */
using System.Configuration;
using System.Reflection;
using log4net;

namespace MelleRel.Common.AppConfig
{
    class AppConfig : IAppConfig
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string GetAppSettings(string key)
        {
            // The configuration is opened again on every call, so nothing is cached between reads.
            var configuration = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            var result = configuration.AppSettings.Settings[key].Value;
            Log.Debug("Reading AppSettings.Key: " + key + " ==> returning Value: " + result);

            return configuration.AppSettings.Settings[key].Value;
        }
    }
}

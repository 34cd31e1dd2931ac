/*
 * Stores import configurations as one XML file per configuration in a storage folder and reads
 * them back. It also loads the object-query assignment list from an XML file beside the executing
 * assembly. Saving and deleting build the same path from the folder, the configuration name and
 * the .xml extension, so a configuration saved under a name can be found and deleted under that
 * name. Loading lists the .xml files in the folder, deserializes each one and takes the
 * configuration name from the file name. A file that fails to load is logged and skipped, so the
 * remaining files still load.
 */
using System;
using Exception = System.Exception;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using MelleRel.Common;
using MelleRel.Common.AppConfig;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.Manager.Interfaces;
using log4net;

namespace MelleRel.ResourceAccess.IO
{
    public class ConfigurationFileParser : IConfigurationResourceAccess
    {
        /// <summary>
        /// Used both as the search pattern when listing files and as the suffix when composing a
        /// path, which keeps listing, saving and deleting in step.
        /// </summary>
        private const string ConfigFileExtension = ".xml";

        private readonly IFileAdapter _fileAdapter;

        private readonly IAppConfig _appConfig;

        private static readonly ILog Log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ConfigurationFileParser(IFileAdapter fileAdapter, IAppConfig appConfig)
        {
            _fileAdapter = fileAdapter;
            _appConfig = appConfig;
        }

        /// <summary>
        /// A missing folder is created first, so the listing that follows has a folder to search. A
        /// new, empty folder yields an empty list.
        /// </summary>
        public List<ImportConfiguration> GetAvailableConfigurations(string storageLocation)
        {
            Log.Info($"Loading configuration from {storageLocation}");

            if (_fileAdapter.DirectoryExists(storageLocation) == false)
            {
                _fileAdapter.CreateDirectory(storageLocation);
            }

            var storedConfigurations = _fileAdapter.GetAllFilesIn(storageLocation, "*" + ConfigFileExtension);
            return LoadAllAvailableConfigurations(storedConfigurations);
        }

        /// <summary>
        /// Returns the full path that was written. FileMode.Create replaces an existing file of the
        /// same name, so saving twice under one name overwrites the first file.
        /// </summary>
        public string SaveConfiguration(string storageLocation, ImportConfiguration configurationToSave)
        {
            var completeConfigurationFilePath = ComposeConfigurationFilePath(storageLocation, configurationToSave.ConfigurationName);
            Log.Info($"Saving the configuration {configurationToSave.ConfigurationName} to {completeConfigurationFilePath}.");
            // The parent folder must exist before the stream is opened, because opening a file
            // does not create folders.
            _fileAdapter.EnsureFileDirectoryStructure(completeConfigurationFilePath);

            var serializer = new XmlSerializer(typeof(ImportConfiguration));

            using (var fileStream = _fileAdapter.FileStream(completeConfigurationFilePath, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fileStream, configurationToSave);
                fileStream.Flush();
            }

            return completeConfigurationFilePath;
        }
        
        /// <summary>
        /// Read from the app setting on every access; nothing is cached here.
        /// </summary>
        public string DefaultStorageLocation => _appConfig.GetAppSettings("ImportConfigurationStoragePath");

        /// <summary>
        /// Uses the same name-to-path rule as SaveConfiguration. With FileAdapter, a file that does
        /// not exist is ignored.
        /// </summary>
        public void DeleteConfiguration(string pathOfSelectedConfig, string nameOfConfigToDelete)
        {
            var completeConfigurationFilePath = ComposeConfigurationFilePath(pathOfSelectedConfig, nameOfConfigToDelete);
            _fileAdapter.DeleteFile(completeConfigurationFilePath);
        }

        /// <summary>
        /// Reads ObjectQueryAssignmentConfiguration.xml from the folder holding the executing
        /// assembly, not from any storage location passed in.
        /// </summary>
        public List<ObjectQueryAssignments> GetObjectQueryAssignments()
        {
            var location = Assembly.GetExecutingAssembly().Location;
            var path = Path.GetDirectoryName(location);
            var objectQueryAssignmentConfigurationFilePath = Path.Combine(path, "ObjectQueryAssignmentConfiguration.xml");
            var objectQueryAssignments = new List<ObjectQueryAssignments>();
            try
            {
                var serializer = new XmlSerializer(typeof(List<ObjectQueryAssignments>));

                using (Stream reader = _fileAdapter.FileStream(objectQueryAssignmentConfigurationFilePath, FileMode.Open, FileAccess.Read))
                {
                    objectQueryAssignments = (List<ObjectQueryAssignments>)serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException e)
            {
                // XmlSerializer reports malformed XML as InvalidOperationException with the parser
                // error as its inner exception. That inner error is logged, then replaced by a
                // ConfigurationException that carries the file path. Other exceptions, such as one
                // for a missing file, pass through unchanged.
                Log.Error(string.Format("Error while parsing the file {0}. {1}", objectQueryAssignmentConfigurationFilePath, e.InnerException));
                throw new ConfigurationException(1600, objectQueryAssignmentConfigurationFilePath);
            }

            return objectQueryAssignments;
        }

        /// <summary>
        /// Each path is loaded on its own, and any exception is logged and that file left out. The
        /// result holds only the files that deserialized to a non-null configuration.
        /// </summary>
        private List<ImportConfiguration> LoadAllAvailableConfigurations(List<string> storedConfigurations)
        {
            List<ImportConfiguration> importConfigurations = new List<ImportConfiguration>();

            foreach (string configPath in storedConfigurations)
            {
                try
                {
                    ImportConfiguration configuration = null;
                    configuration = LoadConfiguration(configPath);

                    if (configuration != null)
                    {
                        importConfigurations.Add(configuration);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Loading file {0} into {1} failed with error: {2}", configPath, nameof(ImportConfiguration), e));
                }
            }

            return importConfigurations;
        }

        /// <summary>
        /// The configuration name is overwritten with the file name without its extension, so
        /// renaming the file on disk renames the configuration. Example: Weekly.xml loads with the
        /// name Weekly whatever name the XML holds.
        /// </summary>
        private static ImportConfiguration LoadConfiguration(string configurationFilePath)
        {
            ImportConfiguration importConfiguration;
            var serializer = new XmlSerializer(typeof(ImportConfiguration));

            using (var fileStream = new FileStream(configurationFilePath, FileMode.Open, FileAccess.Read))
            {
                importConfiguration = (ImportConfiguration)serializer.Deserialize(fileStream);
                importConfiguration.ConfigurationName = Path.GetFileNameWithoutExtension(configurationFilePath);
            }

            return importConfiguration;
        }

        /// <summary>
        /// Example: folder C:\cfg and name Daily give C:\cfg\Daily.xml. Path.Combine inserts the
        /// separator when one is needed.
        /// </summary>
        private static string ComposeConfigurationFilePath(string storageLocation, string configurationName)
        {
            var configurationFileName = configurationName + ConfigFileExtension;
            return Path.Combine(storageLocation, configurationFileName);
        }
    }
}

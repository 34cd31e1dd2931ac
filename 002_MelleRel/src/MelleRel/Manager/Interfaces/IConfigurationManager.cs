/*
 * Contract for managing import configurations. It supplies the available color and representation
 * settings and combines legend entry settings with a legend file. It saves, loads, validates and
 * deletes configurations at a storage location, with a default location available. It also
 * supplies the object-to-query assignments.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend.Configuration;

namespace MelleRel.Manager.Interfaces
{
    interface IConfigurationManager
    {
        List<StateColorConfiguration> GetAvailableColorConfigurations();

        List<RepresentationConfiguration> GetAvailableRepresentationConfigurations();

        List<LegendEntryConfiguration> ComposeLegendEntryConfiguration(string legendFile,
            List<LegendEntryConfiguration> availableEntryConfigurations);

        string SaveConfiguration(string storageLocation, ImportConfiguration importConfiguration);

        List<ImportConfiguration> ImportAvailableConfigurations(string storageLocation);

        bool IsValidConfiguration(ImportConfiguration configurationToValidate);

        string DefaultStorageLocation { get;  }

        void DeleteConfiguration(string pathOfSelectedConfig, string nameOfConfigToDelete);

        List<ObjectQueryAssignments> GetObjectQueryAssignments();
    }
}

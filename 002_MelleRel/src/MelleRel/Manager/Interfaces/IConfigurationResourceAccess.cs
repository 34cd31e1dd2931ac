/*
 * Contract for stored import configurations: lists those in a storage location, saves one and
 * returns a string, deletes one by path and name, and reads object-query assignments.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend.Configuration;

namespace MelleRel.Manager.Interfaces
{
    public interface IConfigurationResourceAccess
    {
        string DefaultStorageLocation { get; }

        List<ImportConfiguration> GetAvailableConfigurations(string storageLocation);

        string SaveConfiguration(string storageLocation, ImportConfiguration configurationToSave);

        void DeleteConfiguration(string pathOfSelectedConfig, string nameOfConfigToDelete);

        List<ObjectQueryAssignments> GetObjectQueryAssignments();
    }
}

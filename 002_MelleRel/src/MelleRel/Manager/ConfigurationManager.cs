/*
 * Serves the configuration side of legend import. It offers fixed color and representation choices
 * and builds per-entry configurations for a legend file. It also checks whether a configuration
 * covers that file and passes save, list, delete and query-assignment calls straight to the
 * configuration resource access. Both the building and the checking import the legend file through
 * the legend exchange resource access and keep only successfully imported Display-category
 * entries. When building, each entry keeps a caller-supplied configuration matched by name.
 * Otherwise, template entries get the R and RO legal states and all other entries get a
 * configuration built from the name alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;
using MelleRel.Manager.Interfaces;

namespace MelleRel.Manager
{
    public class ConfigurationManager : IConfigurationManager
    {
        private readonly ILegendExchangeResourceAccess _legendExchangeResourceAccess;
        private readonly IAvTemplateConverter _avTemplateConverter;
        private readonly IConfigurationResourceAccess _configurationResourceAccess;

        public ConfigurationManager(ILegendExchangeResourceAccess legendExchangeResourceAccess, IAvTemplateConverter avTemplateConverter, IConfigurationResourceAccess configurationResourceAccess)
        {
            // Each dependency is required, so a null argument throws here rather than failing
            // later inside a method call.
            _legendExchangeResourceAccess = legendExchangeResourceAccess ?? throw new ArgumentNullException("legendExchangeResourceAccess");
            _avTemplateConverter = avTemplateConverter ?? throw new ArgumentNullException("avTemplateConverter");
            _configurationResourceAccess = configurationResourceAccess ?? throw new ArgumentNullException("configurationResourceAccess");
        }

        /// <summary>
        /// Builds a fresh list on every call with two pairs: state P shown in red and state M shown
        /// in green.
        /// </summary>
        public List<StateColorConfiguration> GetAvailableColorConfigurations()
        {
            StateColorConfiguration redForP = new StateColorConfiguration(LegalState.P, Color.Red);
            StateColorConfiguration greenForM = new StateColorConfiguration(LegalState.M, Color.Green);

            return new List<StateColorConfiguration>() { redForP, greenForM };
        }

        /// <summary>
        /// Builds a fresh list on every call: new text is underlined, while obsolete text, symbols
        /// and borders are struck through.
        /// </summary>
        public List<RepresentationConfiguration> GetAvailableRepresentationConfigurations()
        {
            var newText = new RepresentationConfiguration(RepresentationAction.Underline, RepresentationObject.NewText);
            var obsoleteText = new RepresentationConfiguration(RepresentationAction.Strikethrough, RepresentationObject.ObsoleteText);
            var obsoleteSymbols =
                new RepresentationConfiguration(RepresentationAction.Strikethrough,
                    RepresentationObject.ObsoleteSymbols);
            var obsoleteBorders =
                new RepresentationConfiguration(RepresentationAction.Strikethrough,
                    RepresentationObject.ObsoleteBorders);

            return new List<RepresentationConfiguration>() { newText, obsoleteText, obsoleteSymbols, obsoleteBorders };
        }

        /// <summary>
        /// The result holds one configuration per successfully imported Display entry, in import
        /// order. Supplied configurations whose name matches no loaded entry are left out of the
        /// result.
        /// </summary>
        public List<LegendEntryConfiguration> ComposeLegendEntryConfiguration(string legendFile, List<LegendEntryConfiguration> availableEntryConfigurations)
        {
            List<LegendEntryBase> allLoadedDisplayEntries = LoadAllDisplayEntries(legendFile);
            return ComposeEntryConfigurationList(allLoadedDisplayEntries, availableEntryConfigurations);
        }
        
        public string SaveConfiguration(string storageLocation, ImportConfiguration importConfiguration)
        {
            return _configurationResourceAccess.SaveConfiguration(storageLocation, importConfiguration);
        }

        public List<ImportConfiguration> ImportAvailableConfigurations(string storageLocation)
        {
            return _configurationResourceAccess.GetAvailableConfigurations(storageLocation);
        }

        /// <summary>
        /// Returns true only when every successfully imported Display entry in the configuration's
        /// legend file has a configuration with the same name and a legal-state abbreviation is
        /// set. For example, entries A and B with a configuration only for A give false. A file
        /// with no such entries passes the name check, because All returns true on an empty
        /// sequence. Extra configurations that match no entry do not cause a failure.
        /// </summary>
        public bool IsValidConfiguration(ImportConfiguration configurationToValidate)
        {
            var allSuccessfullyImportedEntriesInConfigurationFile = _legendExchangeResourceAccess
                .ImportLegendEntries(configurationToValidate.LegendFile).SuccessfulItems
                .Where(le => le.Category == LegendCategory.Display).All(legendEntry =>
                    configurationToValidate.LegendEntryConfigurations.Any(c =>
                        c.LegendEntryName == legendEntry.Name));

            bool legalStateAbbreviationIsValid = configurationToValidate.UsedLegalStateAbbreviation != null;

            return allSuccessfullyImportedEntriesInConfigurationFile && legalStateAbbreviationIsValid;
        }
        
        public string DefaultStorageLocation
        {
            get { return _configurationResourceAccess.DefaultStorageLocation; }
        }

        public void DeleteConfiguration(string pathOfSelectedConfig, string nameOfConfigToDelete)
        {
            _configurationResourceAccess.DeleteConfiguration(pathOfSelectedConfig, nameOfConfigToDelete);
        }

        public List<ObjectQueryAssignments> GetObjectQueryAssignments()
        {
            return _configurationResourceAccess.GetObjectQueryAssignments();
        }

        #region private methods

        private List<LegendEntryConfiguration> ComposeEntryConfigurationList(List<LegendEntryBase> allLoadedDisplayEntries, List<LegendEntryConfiguration> availableEntryConfigurations)
        {
            List<LegendEntryConfiguration> result = new List<LegendEntryConfiguration>();

            foreach (LegendEntryBase loadedDisplayEntry in allLoadedDisplayEntries)
            {
                // A null availableEntryConfigurations makes this null, so the entry falls through
                // to the defaults below. If several configurations share a name, the first one
                // wins.
                LegendEntryConfiguration availableConfig = availableEntryConfigurations?.FirstOrDefault(ac => ac.LegendEntryName == loadedDisplayEntry.Name);
                if (availableConfig != null)
                {
                    result.Add(availableConfig);
                }
                else if (_avTemplateConverter.IsTemplateEntryName(loadedDisplayEntry.Name))
                {
                    result.Add(new LegendEntryConfiguration(loadedDisplayEntry.Name, DefaultLegalStates));
                }
                else
                {
                    // An entry that is neither configured nor a template gets a configuration
                    // built from its name alone.
                    result.Add(new LegendEntryConfiguration(loadedDisplayEntry.Name));
                }
            }
            return result;
        }

        private List<LegendEntryBase> LoadAllDisplayEntries(string legendFile)
        {
            return _legendExchangeResourceAccess.ImportLegendEntries(legendFile).SuccessfulItems
                .Where(le => le.Category == LegendCategory.Display).ToList();
        }

        /// <summary>
        /// A new list is built on every read, so template entries never share one list instance.
        /// </summary>
        private static List<LegalState> DefaultLegalStates => new List<LegalState> { LegalState.R, LegalState.RO };

        #endregion
    }
}

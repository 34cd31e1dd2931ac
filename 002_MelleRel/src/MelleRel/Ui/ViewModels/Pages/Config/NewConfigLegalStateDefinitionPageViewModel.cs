/*
 * A wizard page for the representation and state-colour settings of the shared
 * ImportConfiguration. On entry it reads the configuration from the wizard parent and fills two
 * observable lists with wrapper view models. Entries come from the configuration when it already
 * has some, and otherwise from the configuration manager's available set. On leaving it writes
 * both lists back into the configuration, stores it again under the same key, then disposes and
 * clears the items. EnteringAsync must run before LeavingAsync, because _configuration is only
 * assigned on entry.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MelleRel.Ui.ViewModels.Pages.Config
{
    internal class NewConfigLegalStateDefinitionPageViewModel : WizardPageViewModel, IDisposable
    {
        #region class members
        private readonly IConfigurationManager _configurationManager;
        private readonly Translator _translator;

        /// <summary>
        /// Null until the first EnteringAsync; it is then the object taken from the parent's
        /// use-case data and handed back on leaving.
        /// </summary>
        private ImportConfiguration _configuration;
        private ObservableCollection<RepresentationConfigurationViewModel> _presentationConfigurations;
        private ObservableCollection<StateColorConfigurationViewModel> _colorConfigurations;
        #endregion


        #region c'tor
        public NewConfigLegalStateDefinitionPageViewModel(Translator translator, IConfigurationManager configurationManager)
        {
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));
            _configurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));

            // Both collections are created once and reused across visits: entering appends rows
            // and leaving clears them, so returning to the page does not duplicate entries.
            PresentationConfigurations = new ObservableCollection<RepresentationConfigurationViewModel>();
            ColorConfigurations = new ObservableCollection<StateColorConfigurationViewModel>();
        }
        #endregion
        #region public vm interface

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();
            // The configuration is shared through the parent under the Configuration key, and
            // SaveConfigurationChanges stores it back under the same key.
            _configuration = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);

            SetupPresentationConfigurations();
            SetupColorConfigurations();
        }

        public override Task<bool> LeavingAsync()
        {
            // Saving must come before RemoveAllExistingItems, because the saved lists are built
            // from the item view models that are then disposed and cleared.
            SaveConfigurationChanges();
            RemoveAllExistingItems();
            return base.LeavingAsync();
        }
        #endregion


        #region public interface
        public ObservableCollection<RepresentationConfigurationViewModel> PresentationConfigurations
        {
            get { return _presentationConfigurations; }
            set { SetProperty(ref _presentationConfigurations, value); }
        }

        public ObservableCollection<StateColorConfigurationViewModel> ColorConfigurations
        {
            get { return _colorConfigurations; }
            set { SetProperty(ref _colorConfigurations, value); }
        }
        #endregion


        #region private helper
        /// <summary>
        /// Guards Dispose(bool) so the item loop runs at most once.
        /// </summary>
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the representation view models are disposed here; the colour view
                    // models are left as they are.
                    if (this.PresentationConfigurations != null)
                        foreach (RepresentationConfigurationViewModel item in this.PresentationConfigurations)
                            item.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        private void SetupPresentationConfigurations()
        {
            List<RepresentationConfiguration> presentations;
            // Configuration entries take priority: a configuration holding three representation
            // entries shows exactly those three, while an empty list falls back to the manager's
            // defaults.
            if (_configuration.RepresenationConfigurations.Any())
            {
                presentations = _configuration.RepresenationConfigurations;
            }
            else
            {
                presentations = _configurationManager.GetAvailableRepresentationConfigurations();
            }

            foreach (RepresentationConfiguration item in presentations)
            {
                PresentationConfigurations.Add(new RepresentationConfigurationViewModel(_translator, item));
            }
        }

        private void SetupColorConfigurations()
        {
            List<StateColorConfiguration> colors;
            // Same choice as for representations, but for the colour list.
            if (_configuration.ColorConfigurations.Any())
            {
                colors = _configuration.ColorConfigurations;
            }
            else
            {
                colors = _configurationManager.GetAvailableColorConfigurations();
            }

            foreach (StateColorConfiguration item in colors)
            {
                ColorConfigurations.Add(new StateColorConfigurationViewModel(item));
            }
        }

        private void SaveConfigurationChanges()
        {
            // Replaces the previous list with new objects created by each view model, in the order
            // shown, rather than merging into it.
            _configuration.RepresenationConfigurations = PresentationConfigurations.Select(vm => vm.CreateRepresentationConfiguration()).ToList();

            // Colour entries are stored as each view model's CurrentConfiguration, not rebuilt the
            // way representations are.
            _configuration.ColorConfigurations = ColorConfigurations.Select(vm => vm.CurrentConfiguration).ToList();

            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Configuration, _configuration);
        }

        /// <summary>
        /// Leaves both collections empty, so the next EnteringAsync starts from a clean list.
        /// </summary>
        private void RemoveAllExistingItems()
        {
            foreach (RepresentationConfigurationViewModel item in PresentationConfigurations)
                item?.Dispose();

            PresentationConfigurations.Clear();
            ColorConfigurations.Clear();
        }
        #endregion
    }
}

/*
 * Lets the user pick an import configuration stored in a folder. Any change of StorageLocation,
 * whether from the default on entering or from the folder dialog, is caught in the
 * OnPropertyChanged override. That override reloads AvailableConfigurations from the folder and
 * clears the selection, or sets a translated warning if loading throws. After every property
 * change the page re-evaluates CanNavigateNext, which needs a selected configuration and no
 * warning. Entering restores a configuration kept in the parent's use-case data, and leaving
 * writes the current selection back under the same key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommunityToolkit.Mvvm.Input;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;

namespace MelleRel.Ui.ViewModels.Pages.Base
{
    internal abstract class LegendConfigSelectionBasePageViewModel : WizardPageViewModel
    {
        #region Private fields

        private IConfigurationManager _configurationManager;

        private Translator _translator;

        private List<ImportConfiguration> _availableConfigurations;

        private string _storageLocation;

        private ImportConfiguration _selectedConfiguration;

        #endregion

        #region ctor

        public LegendConfigSelectionBasePageViewModel(IConfigurationManager configurationManager, Translator translator)
        {
            ConfigurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));

            Translator = translator ?? throw new ArgumentNullException(nameof(translator));

            SelectDirectoryCommand = new RelayCommand(OnBrowseDirectory);
        }

        #endregion

        #region Public Properties

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            // This is set before the selection is restored. If it changes the folder, the reload
            // clears SelectedConfiguration, so a selection restored first would be lost.
            StorageLocation = _configurationManager.DefaultStorageLocation;

            if (Parent.ContainsUseCaseRelatedData(UseCaseRelatedDataKey.Configuration))
            {
                SelectedConfiguration = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);
            }
        }

        public override Task<bool> LeavingAsync()
        {
            // Stores whatever is selected, null included, so a later page reading this key sees
            // the current choice.
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Configuration, SelectedConfiguration);

            return base.LeavingAsync();
        }

        public List<ImportConfiguration> AvailableConfigurations
        {
            get => _availableConfigurations;
            set => SetProperty(ref _availableConfigurations, value);
        }

        public ImportConfiguration SelectedConfiguration
        {
            get => _selectedConfiguration;
            set => SetProperty(ref _selectedConfiguration, value);
        }

        #endregion

        #region Protected Properties

        protected Translator Translator
        {
            get => _translator;
            set => _translator = value;
        }

        protected IConfigurationManager ConfigurationManager
        {
            get => _configurationManager;
            set => _configurationManager = value;
        }

        #endregion

        #region Public Properties

        public string StorageLocation
        {
            get => _storageLocation;
            set
            {
                if (_storageLocation != value)
                {
                    _storageLocation = value;
                    OnPropertyChanged(nameof(StorageLocation));
                }
            }
        }

        #endregion

        #region Commands

        public IRelayCommand SelectDirectoryCommand { get; set; }

        private void OnBrowseDirectory()
        {
            // The dialog opens at the current folder. On cancel the location, and so the loaded
            // list, stays unchanged.
            FolderBrowserDialog folderBrowser = new()
            {
                SelectedPath = StorageLocation
            };

            var result = folderBrowser.ShowDialog();

            if (result == DialogResult.OK)
            {
                StorageLocation = folderBrowser.SelectedPath;
            }
        }

        #endregion

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == nameof(StorageLocation))
            {
                try
                {
                    // Cleared first so that a warning left by an earlier failed folder does not
                    // block navigation once this folder loads. If the import throws,
                    // AvailableConfigurations and SelectedConfiguration keep their previous values
                    // and only the warning is set.
                    WarningText = null;
                    AvailableConfigurations = _configurationManager.ImportAvailableConfigurations(StorageLocation);
                    SelectedConfiguration = null;
                }
                catch (Exception ex)
                {
                    Log.Error($"Problems while loading avaialable configurations from {StorageLocation}: {ex}");

                    WarningText = _translator.GetTranslatedString("LoadingConfigFailed", new string[] { StorageLocation });
                }
            }

            // Runs for every property name, including the nested changes raised above, so the
            // navigation state follows each change of selection and warning.
            UpdateCanNavigateNext();
        }

        /// <summary>
        /// Virtual so derived pages can add conditions. The base allows Next only with a selection
        /// and a null or empty warning.
        /// </summary>
        protected virtual void UpdateCanNavigateNext()
        {
            if ((SelectedConfiguration != null) && (string.IsNullOrEmpty(WarningText)))
            {
                CanNavigateNext = true;
            }
            else
            {
                CanNavigateNext = false;
            }
        }
    }
}

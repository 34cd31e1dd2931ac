/*
 * Backs the wizard page that names a new import configuration and picks its mutation number,
 * storage folder and legal-state abbreviation. On entering it starts a fresh configuration at the
 * manager's default location, or restores the configuration and path an earlier visit stored in
 * the parent's use-case data. On leaving it stores both back under the same keys, which is how
 * later pages and revisits receive them. Any property change recomputes whether Next is allowed.
 * MutationNumber and ConfigurationName read the current configuration directly, so they depend on
 * EnteringAsync having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommunityToolkit.Mvvm.Input;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;

namespace MelleRel.Ui.ViewModels.Pages.Config
{
    /// <summary>
    /// ViewModel for <see cref="NewConfigNamePage"/>
    /// </summary>
    internal class NewConfigNamePageViewModel : WizardPageViewModel
    {
        #region ctor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configurationManager">The configured <see cref="IConfigurationManager"/></param>
        /// <exception cref="ArgumentNullException">When one of the provided arguments is null</exception>
        public NewConfigNamePageViewModel(IConfigurationManager configurationManager)
        {
            _configurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));
            // The abbreviation list is built once here and reused on each visit to the page.
            _legalStateAbbreviations = LegalStateAbbreviation.ModelLanguageSpecificAbbreviations();
            SelectDirectoryCommand = new RelayCommand(OnBrowseDirectory);
        }
        #endregion

        #region Properties

        public int MutationNumber
        {
            get => _currentConfiguration.MutationNumber;
            set
            {
                _currentConfiguration.MutationNumber = value;
                OnPropertyChanged();
            }
        }

        public string ConfigurationName
        {
            get => _currentConfiguration.ConfigurationName;
            set
            {
                _currentConfiguration.ConfigurationName = value;
                OnPropertyChanged();
            }
        }

        public string StorageLocation
        {
            get => _storageLocation;
            set => SetProperty(ref _storageLocation, value);
        }

        public List<LegalStateAbbreviation> LegalStateAbbreviations => _legalStateAbbreviations;
        public LegalStateAbbreviation SelectedLegalStateAbbreviation
        {
            get => _selectedLegalStateAbbreviation;
            set
            {
                SetProperty(ref _selectedLegalStateAbbreviation, value);
                // A null selection is also written through, clearing the abbreviation stored in
                // the configuration.
                if (value != _currentConfiguration.UsedLegalStateAbbreviation)
                {
                    _currentConfiguration.UsedLegalStateAbbreviation = value;
                }
            }
        }

        public IRelayCommand SelectDirectoryCommand { get; set; }
        #endregion

        #region Methods
        #region Base methods
        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();
            _currentConfiguration = new ImportConfiguration();
            // The default location is only kept when no configuration is stored yet; otherwise the
            // next lines replace it.
            StorageLocation = _configurationManager.DefaultStorageLocation;
            // Only the Configuration key is checked before the path is also read; LeavingAsync
            // always stores both keys together.
            if (Parent.ContainsUseCaseRelatedData(UseCaseRelatedDataKey.Configuration))
            {
                StorageLocation = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.SelectedConfigurationPath);
                _currentConfiguration = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);
                // The matching entry is taken from this page's own list via Equals, so the
                // selection refers to an item of LegalStateAbbreviations; with no match it stays
                // null and Next stays disabled.
                SelectedLegalStateAbbreviation = LegalStateAbbreviations
                    .FirstOrDefault(l => l.Equals(_currentConfiguration.UsedLegalStateAbbreviation));
            }
            // Raising this notification also runs the override below, so CanNavigateNext is
            // recomputed for the loaded or fresh configuration.
            OnPropertyChanged(nameof(ConfigurationName));
        }

        public override Task<bool> LeavingAsync()
        {
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Configuration, _currentConfiguration);
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.SelectedConfigurationPath, StorageLocation);
            return base.LeavingAsync();
        }

        /// <summary>
        /// Runs for every change notification before it is raised; e.g. name "A" with no
        /// abbreviation disables Next, and name "A" with an abbreviation enables it.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(ConfigurationName)
                && SelectedLegalStateAbbreviation != null)
            {
                CanNavigateNext = true;
            }
            else
            {
                CanNavigateNext = false;
            }
            base.OnPropertyChanged(e);
        }
        #endregion

        private void OnBrowseDirectory()
        {
            // The dialog opens at the current location; cancelling leaves StorageLocation
            // unchanged, and the using declaration disposes the dialog.
            using var folderBrowserDialog = new FolderBrowserDialog { SelectedPath = StorageLocation };
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                StorageLocation = folderBrowserDialog.SelectedPath;
            }
        }
        #endregion

        #region Data members
        private readonly IConfigurationManager _configurationManager;
        private ImportConfiguration _currentConfiguration;
        private string _storageLocation;
        private List<LegalStateAbbreviation> _legalStateAbbreviations;
        private LegalStateAbbreviation _selectedLegalStateAbbreviation;
        #endregion
    }
}

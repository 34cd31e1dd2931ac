/*
 * The last wizard page, which saves the shared configuration as soon as it is entered. It passes
 * the path chosen earlier to the configuration manager and shows the configuration name and the
 * returned file path. A command opens Explorer at the folder of the saved file. A failed save is
 * logged and shown as a translated warning that includes the configuration name.
 */
using CommunityToolkit.Mvvm.Input;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Threading.Tasks;

namespace MelleRel.Ui.ViewModels.Pages.Config
{
    internal class NewConfigSaveSummaryPageViewModel : WizardPageViewModel
    {
        #region class memebers
        private readonly IConfigurationManager _configurationManager;
        private readonly Translator _translator;

        private string _configurationName;
        private string _configurationFilePath;
        #endregion

        #region c'tor
        public NewConfigSaveSummaryPageViewModel(IConfigurationManager configurationManager, Translator translator)
        {
            _configurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));
            _translator = translator;

            // The command is created once and bound to OnOpenExplorer, which needs
            // ConfigurationFilePath from a successful save.
            OpenExplorerCommand = new RelayCommand(OnOpenExplorer);
        }
        #endregion

        #region public vm interface
        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();
            ImportConfiguration configuration = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);
            string selectedConfigurationPath = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.SelectedConfigurationPath);

            // The name is set before saving, so the error message below can include it.
            ConfigurationName = configuration.ConfigurationName;
            try
            {
                // SaveConfiguration returns the path it wrote; that path is displayed and later
                // used by OnOpenExplorer.
                ConfigurationFilePath = _configurationManager.SaveConfiguration(selectedConfigurationPath, configuration);
            }
            catch (Exception ex)
            {
                // On failure ConfigurationFilePath keeps whatever value it had before this entry.
                Log.Error($"Saving the configuration failed with error: {ex}");
                WarningText = _translator.GetTranslatedString("NewConfigSaveErrorMessage", ConfigurationName);
            }
        }
        #endregion

        #region public interface
        public string ConfigurationName
        {
            get { return _configurationName; }
            // Private setter: only EnteringAsync sets the displayed values.
            private set { SetProperty(ref _configurationName, value); }
        }

        public string ConfigurationFilePath
        {
            get { return _configurationFilePath; }
            private set { SetProperty(ref _configurationFilePath, value); }
        }

        public IRelayCommand OpenExplorerCommand { get; set;}
        #endregion

        #region private helper
        private void OnOpenExplorer()
        {
            // Explorer receives only the directory part of the saved path, so it opens the
            // containing folder.
            Process.Start("Explorer.exe", Path.GetDirectoryName(ConfigurationFilePath));
        }
        #endregion
    }
}

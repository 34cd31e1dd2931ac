/*
 * Deletes a configuration as soon as the page is entered, using the name and folder that the
 * selection page stored in the parent's use-case data. A failure is logged and shown as a
 * translated warning rather than thrown. The two properties show what was targeted.
 */
using System;
using System.Threading.Tasks;
using MelleRel.DomainModel;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;

namespace MelleRel.Ui.ViewModels.Pages.Config
{
    internal class DeleteConfigSummaryPageViewModel : WizardPageViewModel
    {
        #region Private fields

        private readonly IConfigurationManager _configurationManager;
        private readonly Translator _translator;
        private string _configurationName;
        private string _configurationLocation;

        #endregion

        #region ctor

        public DeleteConfigSummaryPageViewModel(IConfigurationManager configurationManager, Translator translator)
        {
            _configurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));
        }

        #endregion

        #region Public methods

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            PageHeader = _translator.GetTranslatedString("DeleteConfigSummaryHeader");
            ContentHeader = _translator.GetTranslatedString("DeleteConfigContentHeader");

            // Both values are read into bindable properties and then passed to the delete, so the
            // page displays exactly the name and folder that were used.
            ConfigurationName = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.ModifyingImportConfigurationName);
            ConfigurationLocation = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.SelectedConfigurationPath);

            try
            {
                // Runs on every entry into the page, so coming back to it tries the delete again
                // with the same stored values.
                _configurationManager.DeleteConfiguration(ConfigurationLocation, ConfigurationName);
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to delete configuration {ConfigurationName} under {ConfigurationLocation}: {ex}");

                // The exception details go only to the log; the user sees a fixed translated
                // message with no parameters.
                WarningText = _translator.GetTranslatedString("DeleteConfigFailedWarningText");
            }
        }

        public string ConfigurationLocation
        {
            get => _configurationLocation;
            set => SetProperty(ref _configurationLocation, value);
        }

        public string ConfigurationName
        {
            get => _configurationName;
            set => SetProperty(ref _configurationName, value);
        }

        #endregion
    }
}

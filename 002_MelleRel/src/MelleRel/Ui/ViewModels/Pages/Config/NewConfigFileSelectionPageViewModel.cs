/*
 * Lets the user choose the legend file and, through the second selector, an optional query file
 * for the configuration being built. Entering reads the ImportConfiguration that an earlier page
 * stored in the parent's use-case data and pre-fills both names from it. Leaving writes the names
 * back into that same object and stores it again. The browse handlers open a file dialog with a
 * translated filter and assign the chosen path; the base setters then record it under the
 * LegendFile or QueryFile key.
 */
using System.Threading.Tasks;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Pages.Base;
using Microsoft.Win32;

namespace MelleRel.Ui.ViewModels.Pages.Config
{
    internal class NewConfigFileSelectionPageViewModel : FilePageBaseViewModel
    {
        private readonly Translator _translator;

        private ImportConfiguration _configuration;

        public NewConfigFileSelectionPageViewModel(Translator translator)
            : base(UseCaseRelatedDataKey.LegendFile, UseCaseRelatedDataKey.QueryFile, true)
        {
            _translator = translator;

            QuerySelectionText = _translator.GetTranslatedString("NewConfigIncludeQueryFile");

            PageHeader = _translator.GetTranslatedString("NewConfigFileFileSelectionHeader");
            ContentHeader = _translator.GetTranslatedString("SelectLegendFile");
            SecondFileControlHeader = _translator.GetTranslatedString("SelectQueryFile");
        }

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            _configuration = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);

            // _configuration is dereferenced without a check, so an earlier page must have stored
            // a configuration before this page is entered.
            if (!string.IsNullOrEmpty(_configuration.LegendFile))
            {
                PrimaryFileName = _configuration.LegendFile;
            }

            if (!string.IsNullOrEmpty(_configuration.QueryFile))
            {
                HasSecondFileSelector = true;
                SecondaryFileName = _configuration.QueryFile;
            }

            // Needed because the name setters recompute navigation only when a value changes.
            // Without this, a revisit with unchanged names could keep a stale navigation state.
            CanNavigateNext = CanProceed();
        }

        public override Task<bool> LeavingAsync()
        {
            _configuration.LegendFile = PrimaryFileName;
            if (HasSecondFileSelector)
            {
                _configuration.QueryFile = SecondaryFileName;
            }
            else
            {
                // With the selector off, any query file from an earlier visit is dropped from the
                // configuration.
                _configuration.QueryFile = null;
            }

            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Configuration, _configuration);

            return base.LeavingAsync();
        }

        protected override void OnBrowsePrimaryFile()
        {
            Log.Info("[UserAction] User browses for legend file.");

            WarningText = null;

            OpenFileDialog openFileDialog = new()
            {
                CheckPathExists = true,
                Filter = _translator.GetTranslatedString("LegendExportFileFilter")
            };

            // ShowDialog returns a nullable bool. A null or false result, as on cancel, leaves the
            // current name untouched.
            if (openFileDialog.ShowDialog().GetValueOrDefault())
            {
                PrimaryFileName = openFileDialog.FileName;
            }
        }

        protected override void OnBrowseSecondaryFile()
        {
            Log.Info("[UserAction] User browses for query file.");

            WarningText = null;

            OpenFileDialog openFileDialog = new()
            {
                CheckPathExists = true,
                Filter = _translator.GetTranslatedString("QueryExportFileFilter")
            };

            if (openFileDialog.ShowDialog().GetValueOrDefault())
            {
                SecondaryFileName = openFileDialog.FileName;
            }
        }
    }
}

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

        private ImportConfiguration _configurarion;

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

            _configurarion = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);

            if (!string.IsNullOrEmpty(_configurarion.LegendFile))
            {
                PrimaryFileName = _configurarion.LegendFile;
            }

            if (!string.IsNullOrEmpty(_configurarion.QueryFile))
            {
                HasSecondFileSelector = true;
                SecondaryFileName = _configurarion.QueryFile;
            }

            CanNavigateNext = CanProcceed();
        }

        public override Task<bool> LeavingAsync()
        {
            _configurarion.LegendFile = PrimaryFileName;
            if (HasSecondFileSelector)
            {
                _configurarion.QueryFile = SecondaryFileName;
            }
            else
            {
                _configurarion.QueryFile = null;
            }

            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Configuration, _configurarion);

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

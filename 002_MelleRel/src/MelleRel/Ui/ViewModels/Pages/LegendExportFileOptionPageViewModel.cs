/*
 * Lets the user pick where to save an exported legend file and, optionally, a query file. On entry
 * it restores file names already stored in the parent wizard's use-case data. It then reads the
 * IncludeReferencedQueryExport flag that LegendExportOptionsPageViewModel stores, which decides
 * whether the second file selector is shown and whether the page header is singular or plural. The
 * browse handlers open save dialogs with translated filters, and the chosen paths go into the base
 * class's primary and secondary file names.
 */
using System;
using System.Threading.Tasks;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Variable;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Pages.Base;
using Microsoft.Win32;

namespace MelleRel.Ui.ViewModels.Pages
{
    internal class LegendExportFileOptionPageViewModel : FilePageBaseViewModel
    {
        private readonly Translator _translator;

        /// <summary>
        /// LegendFile is passed to the base as the primary key and QueryFile as the secondary key.
        /// UpdatePrimaryFileName and UpdateSecondaryFileName later read back through these keys.
        /// </summary>
        public LegendExportFileOptionPageViewModel(Translator translator)
            : base(UseCaseRelatedDataKey.LegendFile, UseCaseRelatedDataKey.QueryFile)
        {
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));

            ContentHeader = _translator.GetTranslatedString("SaveLegendFile");
            SecondFileControlHeader = _translator.GetTranslatedString("SaveQueryFile");
        }

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();
            // The order matters here. The selector flag must be set before SetupPageHeader reads
            // it, and CanProceed runs last so it sees all the state restored above.
            UpdatePrimaryFileName();
            UpdateSecondaryFileName();

            // If the flag was never stored, HasSecondFileSelector keeps whatever value it already
            // had.
            if (Parent.ContainsUseCaseRelatedData(UseCaseRelatedDataKey.IncludeReferencedQueryExport))
            {
                HasSecondFileSelector = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.IncludeReferencedQueryExport);
            }

            SetupPageHeader();
            CanNavigateNext = CanProceed();
        }

        protected override void OnBrowsePrimaryFile()
        {
            Log.Info("[UserAction] User browses for legend file.");
            // Any earlier warning is cleared as soon as the user starts a new selection.
            WarningText = null;

            SaveFileDialog saveFile = new SaveFileDialog
            {
                CheckPathExists = true,
                Filter = _translator.GetTranslatedString("LegendExportFileFilter")
            };

            // ShowDialog returns a nullable bool, so only an explicit true sets the name.
            // Cancelling leaves the previous file name unchanged.
            if (saveFile.ShowDialog() == true)
            {
                PrimaryFileName = saveFile.FileName;
            }
        }

        protected override void OnBrowseSecondaryFile()
        {
            Log.Info("[UserAction] User browses for query file.");
            // The warning is cleared here as well, just as in the primary browse handler.
            WarningText = null;

            SaveFileDialog saveFile = new SaveFileDialog
            {
                CheckPathExists = true,
                Filter = _translator.GetTranslatedString("QueryExportFileFilter")
            };

            if (saveFile.ShowDialog() == true)
            {
                SecondaryFileName = saveFile.FileName;
            }
        }

        private void UpdateSecondaryFileName()
        {
            // The name is restored only when the key is present. Otherwise the current
            // SecondaryFileName is kept.
            if (Parent.ContainsUseCaseRelatedData(SecondaryFileKey))
            {
                SecondaryFileName = Parent.GetUseCaseRelatedData<string>(SecondaryFileKey);
            }
        }

        private void UpdatePrimaryFileName()
        {
            if (Parent.ContainsUseCaseRelatedData(PrimaryFileKey))
            {
                PrimaryFileName = Parent.GetUseCaseRelatedData<string>(PrimaryFileKey);
            }
        }

        private void SetupPageHeader()
        {
            // With two selectors the plural header text is used, and with one the singular.
            if (HasSecondFileSelector)
            {
                PageHeader = _translator.GetTranslatedString("LegendExportFileDefinitionsHeader");
            }
            else
            {
                PageHeader = _translator.GetTranslatedString("LegendExportFileDefinitionHeader");
            }
        }
    }
}

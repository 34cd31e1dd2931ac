/*
 * Wizard page where the user chooses a legend file and, optionally, a query file for import. On
 * entry, earlier selections are restored from the parent's use-case data, and the second selector
 * is shown if the options page asked for a query import. The page listens to its own
 * PropertyChanged event. Each change of a file name is validated through the legend manager, and a
 * file with a variable section is rejected with a warning. Dispose removes that subscription.
 */
namespace MelleRel.Ui.ViewModels.Pages
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;

    using MelleRel.DomainModel;
    using MelleRel.Common;
    using MelleRel.Manager.Interfaces;
    using MelleRel.Ui.ViewModels.Pages.Base;

    using Microsoft.Win32;

    using MelleRel.Ui.Core;

    #endregion

    #region class Definition

    /// <summary>
    /// Disposal only undoes the subscription to its own PropertyChanged event.
    /// </summary>
    internal class LegendImportFileOptionPageViewModel : FilePageBaseViewModel, IDisposable
    {
        #region Private Fields

        private readonly Translator _translator;

        private readonly ILegendManager _legendManager;

        /// <summary>
        /// Makes Dispose idempotent: a second call returns without unsubscribing again.
        /// </summary>
        private bool disposedValue;

        #endregion

        #region Constructors

        /// <summary>
        /// The two keys tell the base class where the primary and secondary file names live in the
        /// shared use-case data.
        /// </summary>
        public LegendImportFileOptionPageViewModel(ILegendManager legendManager, Translator translator)
            : base(UseCaseRelatedDataKey.LegendFile, UseCaseRelatedDataKey.QueryFile, false)
        {
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));
            _legendManager = legendManager ?? throw new ArgumentNullException(nameof(legendManager));

            ContentHeader = _translator.GetTranslatedString("SelectLegendFile");
            SecondFileControlHeader = _translator.GetTranslatedString("SelectQueryFile");

            // The handler is attached here and removed only in Dispose.
            PropertyChanged += OnPropertyChanged;
        }

        #endregion

        #region Public Methods

        #region (public) override async Task EnteringAsync()

        /// <summary>
        /// Restoring the file names raises change notifications that run the validation handler.
        /// The second selector's visibility comes from the options page's
        /// IncludeReferencedQueryImport entry. Next is then set from CanProceed alone.
        /// </summary>
        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            UpdatePrimaryFileName();
            UpdateSecondaryFileName();

            HasSecondFileSelector = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.IncludeReferencedQueryImport);
            SetupPageHeader();
            CanNavigateNext = CanProceed();
        }

        #endregion

        /// <summary>
        /// Uses the standard dispose pattern. SuppressFinalize is called after the managed cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected Methods

        #region (protected) override void OnBrowsePrimaryFile()

        protected override void OnBrowsePrimaryFile()
        {
            Log.Info("[UserAction] User browses for legend file.");

            // A warning left from a previous file is cleared before browsing. If the dialog is
            // cancelled, the warning stays cleared and the file name is unchanged.
            WarningText = null;
            var openFileDialog = new OpenFileDialog
            {
                CheckPathExists = true,
                Filter = _translator.GetTranslatedString("LegendImportFileFilter")
            };

            // ShowDialog returns a nullable bool, so only an explicit true counts as a selection.
            if (openFileDialog.ShowDialog() == true)
            {
                // Assigning the name triggers validation through the PropertyChanged handler.
                PrimaryFileName = openFileDialog.FileName;
            }
        }

        #endregion

        #region (protected) override void OnBrowseSecondaryFile()

        protected override void OnBrowseSecondaryFile()
        {
            Log.Info("[UserAction] User browses for query file.");

            // Clears any earlier warning, for the same reason as when browsing for the legend
            // file.
            WarningText = null;
            var openFileDialog = new OpenFileDialog
            {
                CheckPathExists = true,
                Filter = _translator.GetTranslatedString("QueryImportFileFilter")
            };

            if (openFileDialog.ShowDialog() == true)
            {
                // Assigning the name runs query-file validation through the handler.
                SecondaryFileName = openFileDialog.FileName;
            }
        }

        #endregion       

        /// <summary>
        /// Only the managed path unsubscribes; the flag is set either way, so later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    PropertyChanged -= OnPropertyChanged;
                }

                disposedValue = true;
            }
        }

        #endregion

        #region Private Methods

        #region (private) void UpdateSecondaryFileName()

        private void UpdateSecondaryFileName()
        {
            // The current name is overwritten only when the key exists, so a page entered for the
            // first time keeps its existing value.
            if (Parent.ContainsUseCaseRelatedData(SecondaryFileKey))
            {
                SecondaryFileName = Parent.GetUseCaseRelatedData<string>(SecondaryFileKey);
            }
        }

        #endregion

        #region (private) void UpdatePrimaryFileName()

        private void UpdatePrimaryFileName()
        {
            // The value is restored only if an earlier visit stored it; otherwise PrimaryFileName
            // is left as it is.
            if (Parent.ContainsUseCaseRelatedData(PrimaryFileKey))
            {
                PrimaryFileName = Parent.GetUseCaseRelatedData<string>(PrimaryFileKey);
            }
        }

        #endregion

        private void SetupPageHeader()
        {
            // The plural header is used when both a legend and a query file are asked for, and the
            // singular one otherwise.
            if (HasSecondFileSelector)
            {
                PageHeader = _translator.GetTranslatedString("LegendImportFileDefinitionsHeader");
            }
            else
            {
                PageHeader = _translator.GetTranslatedString("LegendImportFileDefinitionHeader");
            }
        }

        /// <summary>
        /// Next is disabled before validation, so it stays off if a validator throws. Only changes
        /// to PrimaryFileName or SecondaryFileName are validated. Any other property change,
        /// including WarningText, just re-evaluates CanProceed with the validity taken as true.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CanNavigateNext = false;
            bool isVariablesValid = true;

            if (e.PropertyName == nameof(PrimaryFileName))
            {
                isVariablesValid = ValidatePrimaryFileSelection();
            }
            else if (e.PropertyName == nameof(SecondaryFileName))
            {
                isVariablesValid = ValidateSecondaryFileSelection();
            }

            CanNavigateNext = isVariablesValid && CanProceed();
        }

        /// <summary>
        /// The validated result is passed back to the manager to look for a variable section. A
        /// non-null section means the file uses variables, which this use case rejects. Only
        /// ParseException is caught here; other exceptions propagate. Success does not clear
        /// WarningText, because the browse methods already did.
        /// </summary>
        private bool ValidatePrimaryFileSelection()
        {
            try
            {
                var validatedFileExport = _legendManager.ValidateLegendFile(PrimaryFileName);
                if (_legendManager.GetVariableSection(PrimaryFileName, validatedFileExport) != null)
                {
                    WarningText = _translator.GetTranslatedString("LegendImportWarningNoVariableSupportForUseCase");
                    return false;
                }
            }
            catch (ParseException ex)
            {
                Log.Error(ex.Message);
                // The error code is the translation key and its parameters fill the message, as on
                // the configuration selection page.
                WarningText = _translator.GetTranslatedString(ex.ErrorCode.ToString(), ex.Parameters);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors the legend-file check, using the manager's query-file validation before looking
        /// for a variable section.
        /// </summary>
        private bool ValidateSecondaryFileSelection()
        {
            try
            {
                var validatedFileExport = _legendManager.ValidateQueryFile(SecondaryFileName);
                if (_legendManager.GetVariableSection(SecondaryFileName, validatedFileExport) != null)
                {
                    WarningText = _translator.GetTranslatedString("LegendImportWarningNoVariableSupportForUseCase");
                    return false;
                }
            }
            catch (ParseException ex)
            {
                Log.Error(ex.Message);
                WarningText = _translator.GetTranslatedString(ex.ErrorCode.ToString(), ex.Parameters);
                return false;
            }

            return true;
        }

        #endregion
    }

    #endregion
}

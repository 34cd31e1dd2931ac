/*
 * Base for the summary page shown after a legend import. Entering calls the abstract
 * ImportOnEntering, where a derived page runs the import and fills SaveScope, LegendContext and
 * QueryContext; the helpers here use these without null checks. ImportQueryData and
 * PostImportLegendData turn processed items into view models and translate each error code with
 * its parameters through the Translator. The legend list leaves out successful legend entry
 * references, and it also leaves out duplicate-group failures that repeat an already failed
 * display entry. Leaving checks the save scope and, if the new legend is inconsistent, lets the
 * user roll the import back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Adapter;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;

namespace MelleRel.Ui.ViewModels.Pages.Base
{
    internal abstract class LegendImportSummaryBasePageViewModel : WizardPageViewModel
    {
        #region Private fields

        private ILegendManager _legendManager;
        private Translator _translator;
        private IMessageBoxAdapter _messageBoxAdapter;
        private ProcessingSummaryViewModel _legendContext;
        private ProcessingSummaryViewModel _queryContext;
        private bool _isQueryProcessingRequested;

        private ILegendSaveScope _saveScope;

        #endregion

        #region ctor

        protected LegendImportSummaryBasePageViewModel(ILegendManager legendManager, Translator translator, IMessageBoxAdapter messageBoxAdapter)
        {
            _legendManager = legendManager ?? throw new ArgumentNullException(nameof(legendManager));
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));
            _messageBoxAdapter = messageBoxAdapter ?? throw new ArgumentNullException(nameof(messageBoxAdapter));

            PageHeader = translator.GetTranslatedString("LegendImportSummaryHeader");
            ContentHeader = translator.GetTranslatedString("LegendImportSubHeader");
        }

        #endregion

        #region Protected Properties

        protected ILegendSaveScope SaveScope
        {
            get => _saveScope;
            set => _saveScope = value;
        }

        protected Translator Translator
        {
            get => _translator;
            set => _translator = value;
        }

        protected ILegendManager LegendManager
        {
            get => _legendManager;
            set => _legendManager = value;
        }

        protected IMessageBoxAdapter MessageBox
        {
            get => _messageBoxAdapter;
            set => _messageBoxAdapter = value;
        }

        #endregion

        #region Public Properties

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            ImportOnEntering();
        }

        protected abstract void ImportOnEntering();

        /// <summary>
        /// Replaces the whole query list on each call. The error code's enum name serves as the
        /// translation key, and items without error details get no message.
        /// </summary>
        protected virtual void ImportQueryData(string queryFile)
        {
            var processedQueries = LegendManager.ImportQueries(queryFile);

            QueryContext.ProcessedItems = new ObservableCollection<ProcessedItemViewModel>(
                processedQueries.Select(qi =>
                    new ProcessedItemViewModel(
                        qi.ProcessedItemName,
                        qi.Type,
                        qi.State,
                        qi.ErrorDetails != null ? Translator.GetTranslatedString(qi.ErrorDetails.ErrorCode.ToString(), qi.ErrorDetails.Parameters) : null)));
        }

        protected virtual void PostImportLegendData()
        {
            // An inconsistent legend only adds a warning here; the rollback decision is left to
            // LeavingAsync.
            if (!SaveScope.IsNewLegendConsistent())
            {
                WarningText = Translator.GetTranslatedString("LegendImportInconsistentDataWarning");
            }

            // Built once before the query, so each item's duplicate check is a set lookup rather
            // than a rescan of the save result.
            var failedDisplayEntryNames = GetFailedDisplayEntryNames(SaveScope.SaveResult);

            var processedItems = from s in SaveScope.SaveResult
                                 where !(s.Type == ProcessedItemCategory.LegendEntryReference && s.State == ProcessedItemState.Succeded)
                                       && !IsDuplicateGroupReferenceFailure(s, failedDisplayEntryNames)
                                 select new ProcessedItemViewModel(s.ProcessedItemName, s.Type, s.State, s.ErrorDetails != null ? Translator.GetTranslatedString(s.ErrorDetails.ErrorCode.ToString(), s.ErrorDetails.Parameters) : null);

            LegendContext.ProcessedItems = new ObservableCollection<ProcessedItemViewModel>(processedItems);
        }

        /// <summary>
        /// Collects the names of failed legend display entries, plus the bracketed tail of each,
        /// for matching against group entry names.
        /// </summary>
        private static HashSet<string> GetFailedDisplayEntryNames(IEnumerable<DomainModel.Reporting.ProcessedItemReference> processedItems)
        {
            HashSet<string> names = new();

            foreach (var processedItem in processedItems.Where(s =>
                         s.Type == ProcessedItemCategory.LegendDisplayEntry &&
                         s.State == ProcessedItemState.Failed))
            {
                AddDisplayNameVariants(names, processedItem.ProcessedItemName);
            }

            return names;
        }

        private static void AddDisplayNameVariants(HashSet<string> names, string displayName)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                return;
            }

            names.Add(displayName);

            // Example: "Road - (Main)" has " - (" at index 4, and 4 < 13 - 5, so Substring(8, 4)
            // adds "Main" next to the full name.
            if (displayName.EndsWith(")", StringComparison.Ordinal))
            {
                const string separator = " - (";
                var separatorIndex = displayName.LastIndexOf(separator, StringComparison.Ordinal);

                // Requires at least one character between " - (" and the closing bracket, so "X -
                // ()" adds only the full name.
                if (separatorIndex >= 0 && separatorIndex < displayName.Length - (separator.Length + 1))
                {
                    names.Add(displayName.Substring(separatorIndex + separator.Length, displayName.Length - separatorIndex - separator.Length - 1));
                }
            }
        }

        /// <summary>
        /// True only for a failed legend group entry with the DuplicateGroupEntries code whose name
        /// matches a failed display entry or its bracketed part. Such items are left out of the
        /// legend list.
        /// </summary>
        private static bool IsDuplicateGroupReferenceFailure(DomainModel.Reporting.ProcessedItemReference processedItem, HashSet<string> failedDisplayEntryNames)
        {
            return processedItem.Type == ProcessedItemCategory.LegendGroupEntry
                   && processedItem.State == ProcessedItemState.Failed
                   && processedItem.ErrorDetails?.ErrorCode == DomainModel.ImportErrorCode.DuplicateGroupEntries
                   && failedDisplayEntryNames.Contains(processedItem.ProcessedItemName);
        }

        public ProcessingSummaryViewModel LegendContext
        {
            get => _legendContext;
            set => SetProperty(ref _legendContext, value);
        }

        public ProcessingSummaryViewModel QueryContext
        {
            get => _queryContext;
            set => SetProperty(ref _queryContext, value);
        }

        public bool IsQueryProcessingRequested
        {
            get => _isQueryProcessingRequested;
            set => SetProperty(ref _isQueryProcessingRequested, value);
        }

        #endregion

        public override async Task<bool> LeavingAsync()
        {
            // _saveScope is read without a null check, so a derived page must have set SaveScope
            // before the wizard leaves this page.
            if (!_saveScope.IsNewLegendConsistent())
            {
                string messageBoxHeader = _translator.GetTranslatedString("LegendImportRollbackRequestHeader");
                string messageBoxText = _translator.GetTranslatedString("LegendImportRollbackRequestText");

                // No is the default button, and answering No rolls the import back. Yes or any
                // other result keeps the inconsistent legend.
                var result = _messageBoxAdapter.Show(messageBoxText, messageBoxHeader, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (result == MessageBoxResult.No)
                {
                    _legendManager.RollbackLegendImport(_saveScope);
                }
            }

            await base.LeavingAsync();

            // Returns true whatever the user chose and ignores the base result, so this page never
            // blocks leaving.
            return true;
        }
    }
}

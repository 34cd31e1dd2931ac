/*
 * Shows the result of reading a query file and lets the user choose which queries to import into
 * the workspace. On entry it takes the query file path, plus an optional VariableSection, from the
 * parent's use-case data. It asks ILegendManager to parse them, then splits the result into rows
 * for successfully read queries and rows for failures with translated messages. Each row's
 * ImportToWorkspace checkbox can be changed one at a time, for all selected rows at once, for all
 * rows, or for rows already in the workspace. On leaving, the underlying QueryData of every loaded
 * row is stored under DataToImport and the row event handlers are detached.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Variable;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Xaml.Behaviors.Core;

namespace MelleRel.Ui.ViewModels.Pages
{
    internal class QueryLoadSummaryPageViewModel : WizardPageViewModel, IDisposable
    {
        private readonly ILegendManager _legendManager;
        private readonly Translator _translator;
        /// <summary>
        /// This command receives the raw SelectionChangedEventArgs from the view, and
        /// OnItemSelected mirrors them into each row's Selected flag.
        /// </summary>
        private readonly ActionCommand _itemSelectedCommand;
        private readonly IRelayCommand _unselectExistingCommand;
        private readonly IRelayCommand _toggleSelectAllCommand;
        private ObservableCollection<QueryImportDataViewModel> _queryDataToImport;
        private ObservableCollection<QueryErrorInformationViewModel> _errorInformation;
        /// <summary>
        /// This guard ensures the Dispose body runs only once.
        /// </summary>
        private bool disposedValue;

        public QueryLoadSummaryPageViewModel(ILegendManager legendManager, Translator translator)
        {
            _legendManager = legendManager ?? throw new ArgumentNullException(nameof(legendManager));
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));
            _queryDataToImport = new ObservableCollection<QueryImportDataViewModel>();
            _errorInformation = new ObservableCollection<QueryErrorInformationViewModel>();

            _itemSelectedCommand = new ActionCommand(OnItemSelected);
            _unselectExistingCommand = new RelayCommand(OnUnselectExisting);
            _toggleSelectAllCommand = new RelayCommand(OnToggleSelectAll);
        }

        public IRelayCommand UnselectExistingCommand => _unselectExistingCommand;

        public IRelayCommand SelectUnselectAllCommand => _toggleSelectAllCommand;

        public bool HasErrors => _errorInformation.Any();

        public ActionCommand SelectionChangedCommand => _itemSelectedCommand;

        public override async Task EnteringAsync()
        {
            try
            {
                // A ParseException from the base entry or from LoadQueryData shows a translated
                // warning and disables Next. In that case no rows are subscribed.
                await base.EnteringAsync();

                LoadQueryData();

                // Subscribing is required so that OnQueryDataChanged can spread an
                // ImportToWorkspace change across the selected rows.
                foreach (QueryImportDataViewModel query in QueryDataToImport)
                {
                    query.PropertyChanged += OnQueryDataChanged;
                }
            }
            catch (ParseException e)
            {
                Log.Error(e.Message);
                WarningText = _translator.GetTranslatedString(e.ErrorCode.ToString(), e.Parameters);
                CanNavigateNext = false;
            }
        }

        public override Task<bool> LeavingAsync()
        {
            // All loaded rows are stored, including those whose ImportToWorkspace is false. This
            // method does no filtering.
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.DataToImport, _queryDataToImport.Select(vm => vm.QueryData).ToList());

            // Handlers are detached on leaving. A later entry loads fresh rows and subscribes
            // those instead.
            UnregisterPropertyChangeEvents();

            return base.LeavingAsync();
        }

        public ObservableCollection<QueryImportDataViewModel> QueryDataToImport
        {
            get => _queryDataToImport;

            set
            {
                // Both headers depend on this collection's count, so they are re-announced
                // together with it.
                _queryDataToImport = value;
                OnPropertyChanged(nameof(QueryDataToImport));
                OnPropertyChanged(nameof(SuccessfullyLoadedExpanderHeader));
                OnPropertyChanged(nameof(UnsuccessfullyLoadedExpanderHeader));
            }
        }

        public ObservableCollection<QueryErrorInformationViewModel> QueryReadErrors
        {
            get => _errorInformation;

            set
            {
                _errorInformation = value;
                OnPropertyChanged(nameof(QueryReadErrors));
                OnPropertyChanged(nameof(SuccessfullyLoadedExpanderHeader));
                OnPropertyChanged(nameof(UnsuccessfullyLoadedExpanderHeader));
                // HasErrors is derived from the error collection, so it is only re-announced from
                // this setter.
                OnPropertyChanged(nameof(HasErrors));
            }
        }

        /// <summary>
        /// For example, 8 queries read and 2 failed give the arguments "8" and "10" here, and "2"
        /// and "10" in the failure header.
        /// </summary>
        public string SuccessfullyLoadedExpanderHeader =>
            _translator.GetTranslatedString(
                "SuccessfullyReadQueries",
                new string[]
                {
                    _queryDataToImport.Count.ToString(),
                    TotalNumberOfQueries.ToString()
                });

        public string UnsuccessfullyLoadedExpanderHeader =>
            _translator.GetTranslatedString(
                "UnsuccessfullyReadQueries",
                new string[]
                {
                     _errorInformation.Count.ToString(),
                     TotalNumberOfQueries.ToString()
                });

        private void LoadQueryData()
        {
            // The query file path is read without a presence check. Variables is optional and
            // stays null when it is absent.
            string queryFile = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.QueryFile);
            VariableSection variables = null;

            if (Parent.ContainsUseCaseRelatedData(UseCaseRelatedDataKey.Variables))
            {
                variables = Parent.GetUseCaseRelatedData<VariableSection>(UseCaseRelatedDataKey.Variables);
            }

            RequestResult<DomainModel.Query.QueryImportData> importDataReport = _legendManager.ReadQueryFile(queryFile, variables);

            // Both setters replace their collections, which refreshes the headers, the counts and
            // HasErrors.
            QueryDataToImport = new ObservableCollection<QueryImportDataViewModel>(
                importDataReport.SuccessfulItems.Select(q => new QueryImportDataViewModel(q)).ToList()
                );
            // Each failure keeps the processed item's name, and its error code and parameters are
            // turned into a translated message.
            QueryReadErrors = new ObservableCollection<QueryErrorInformationViewModel>(
                importDataReport.FailedItems.Select(
                    e => new QueryErrorInformationViewModel(
                        e.ProcessedItemName,
                        _translator.GetTranslatedString(
                            e.ErrorDetails.ErrorCode.ToString(),
                            e.ErrorDetails.Parameters))));
        }

        /// <summary>
        /// The total is the successful rows plus the failed rows, which is the denominator in both
        /// headers.
        /// </summary>
        private int TotalNumberOfQueries => _queryDataToImport.Count + _errorInformation.Count;

        private void OnItemSelected(object eventArgs)
        {
            // Arguments that are not SelectionChangedEventArgs are ignored. So are any added or
            // removed items that are not QueryImportDataViewModel rows.
            SelectionChangedEventArgs args = eventArgs as SelectionChangedEventArgs;
            if (args is not null)
            {
                foreach (object? newItem in args.AddedItems)
                {
                    QueryImportDataViewModel query = newItem as QueryImportDataViewModel;
                    if (query is not null)
                    {
                        query.Selected = true;
                    }
                }

                foreach (object? removedItem in args.RemovedItems)
                {
                    QueryImportDataViewModel query = removedItem as QueryImportDataViewModel;
                    if (query is not null)
                    {
                        query.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// When a selected row's ImportToWorkspace changes, the new value is copied to every other
        /// selected row and then all of them are deselected. For example, if A, B and C are
        /// selected and A is unticked, B and C are unticked and none stays selected.
        /// </summary>
        private void OnQueryDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(QueryImportDataViewModel.ImportToWorkspace))
            {
                QueryImportDataViewModel senderItem = sender as QueryImportDataViewModel;
                if (senderItem is not null)
                {
                    if (senderItem.Selected)
                    {
                        // ToList takes a snapshot, because clearing Selected changes what the
                        // Where filter matches.
                        foreach (QueryImportDataViewModel query in _queryDataToImport.Where(x => x.Selected && x != senderItem).ToList())
                        {
                            // Selected is cleared before ImportToWorkspace is set. The change
                            // event that this row raises then sees an unselected row and does not
                            // propagate again.
                            query.Selected = false;
                            query.ImportToWorkspace = senderItem.ImportToWorkspace;
                        }

                        senderItem.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only managed cleanup is needed: the row event handlers are detached.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    UnregisterPropertyChangeEvents();
                }

                disposedValue = true;
            }
        }

        private void UnregisterPropertyChangeEvents()
        {
            // This works on the current QueryDataToImport, so only rows subscribed from the
            // collection currently held are detached.
            foreach (QueryImportDataViewModel query in QueryDataToImport)
            {
                query.PropertyChanged -= OnQueryDataChanged;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void OnToggleSelectAll()
        {
            // If any row is marked for import, all rows are unmarked. Otherwise all rows are
            // marked. For example, with 3 of 5 rows marked, all 5 become unmarked.
            if (QueryDataToImport.Any(q => q.ImportToWorkspace))
            {
                ToggleSelectionTo(false);
            }
            else
            {
                ToggleSelectionTo(true);
            }
        }

        private void ToggleSelectionTo(bool import)
        {
            foreach (QueryImportDataViewModel query in QueryDataToImport)
            {
                query.ImportToWorkspace = import;
            }
        }

        private void OnUnselectExisting()
        {
            foreach (QueryImportDataViewModel query in QueryDataToImport)
            {
                // Only rows that already exist in the workspace are unticked. The other rows keep
                // their current choice.
                if (query.QueryExistsInWorkspace)
                {
                    query.ImportToWorkspace = false;
                }
            }
        }
    }
}

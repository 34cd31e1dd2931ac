using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MelleRel.Ui.ViewModels.Pages
{
    /// <summary>
    /// The summary page of a QueryExport.
    /// Inherits from <see cref="WizardPageViewModel" />.
    /// </summary>
    /// <seealso cref="WizardPageViewModel" />
    /// <seealso cref="QueryExportSummaryPage" />
    /// <seealso cref="QueryExportSummaryPage" />
    internal class QueryExportSummaryPageViewModel : WizardPageViewModel
    {
        private readonly ILegendManager _legendManager;
        private readonly Translator _translator;
        private ProcessingSummaryViewModel _queryContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryExportSummaryPageViewModel" /> class.
        /// </summary>
        /// <param name="legendManager">The <see cref="ILegendManager" />.</param>
        /// <param name="translator">The <see cref="Translator" />.</param>
        /// <exception cref="System.ArgumentNullException">legendManager is null
        /// or
        /// translator is null</exception>
        public QueryExportSummaryPageViewModel(ILegendManager legendManager, Translator translator)
        {
            _legendManager = legendManager ?? throw new System.ArgumentNullException(nameof(legendManager));
            _translator = translator ?? throw new System.ArgumentNullException(nameof(translator));
            PageHeader = _translator.GetTranslatedString("QueryExportSummaryHeader");
            ContentHeader = _translator.GetTranslatedString("QueryExportSubHeader");
        }

        public override async Task EnteringAsync()
        {
            try
            {
                // Navigation is off while the export runs. The finally block turns it back on on
                // every path, so the page can always be left.
                CanNavigateNext = false;
                await base.EnteringAsync();

                // Load the available data
                QueryContext = new ProcessingSummaryViewModel(_translator, _translator.GetTranslatedString("QueryExportDetailHeader"));

                // Load the datas from the view context
                var outputFile = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.QueryFile);

                // The list stored by the selection page. It is the same instance that page still
                // holds.
                var queryNames = Parent.GetUseCaseRelatedData<System.Collections.Generic.List<string>>(UseCaseRelatedDataKey.QueryNameSelection);

                // Only Query items are shown. Items of other categories in the result are dropped.
                var processedItems = _legendManager.ExportQueries(outputFile, queryNames)
                    .Where(pi => pi.Type is ProcessedItemCategory.Query)
                    .Select(s => new ProcessedItemViewModel(s.ProcessedItemName, s.Type, s.State, s.ErrorDetails != null ? _translator.GetTranslatedString(s.ErrorDetails.ErrorCode.ToString(), s.ErrorDetails.Parameters) : null));

                QueryContext.ProcessedItems = new ObservableCollection<ProcessedItemViewModel>(processedItems);
            }
            catch (System.Exception ex)
            {
                Log.Error($"Unexpected error while exporting the queries. Error: {ex.Message}");
                WarningText = _translator.GetTranslatedString("1203");
            }
            finally
            {
                CanNavigateNext = true;
            }
        }

        /// <summary>
        /// The <see cref="ProcessingSummaryViewModel" /> which will contain all query entries.
        /// </summary>
        /// <value>
        /// The <see cref="ProcessingSummaryViewModel" /> for the Query.
        /// </value>
        public ProcessingSummaryViewModel QueryContext
        {
            get => _queryContext;
            set => SetProperty(ref _queryContext, value);
        }
    }
}

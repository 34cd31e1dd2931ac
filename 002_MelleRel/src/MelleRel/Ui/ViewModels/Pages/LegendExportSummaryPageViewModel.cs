using MelleRel.DomainModel;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MelleRel.Ui.ViewModels.Pages
{
    /// <summary>
    /// The summary page of a LegendExport.
    /// Inherits from <see cref="WizardPageViewModel"/>.
    /// </summary>
    /// <seealso cref="WizardPageViewModel" />
    /// <seealso cref="LegendExportSummaryPage" />
    /// <seealso cref="LegendExportSummaryPageViewModel" />
    internal class LegendExportSummaryPageViewModel : WizardPageViewModel
    {
        private readonly ILegendManager _legendManager;
        private readonly Translator _translator;
        private ProcessingSummaryViewModel _legendContext;
        private bool _isQueryProcessingRequested;
        private ProcessingSummaryViewModel _queryContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendExportSummaryPageViewModel" /> class.
        /// </summary>
        /// <param name="legendManager">The <see cref="ILegendManager" />.</param>
        /// <param name="translator">The <see cref="Translator" />.</param>
        /// <exception cref="System.ArgumentNullException">
        /// legendManager is null
        /// or
        /// translator is null
        /// </exception>
        public LegendExportSummaryPageViewModel(ILegendManager legendManager, Translator translator)
        {
            _legendManager = legendManager ?? throw new System.ArgumentNullException(nameof(legendManager));
            _translator = translator ?? throw new System.ArgumentNullException(nameof(translator));
            PageHeader = _translator.GetTranslatedString("LegendExportSummaryReportHeader");
            ContentHeader = _translator.GetTranslatedString("LegendExportSummaryStatement");
        }

        /// <summary>
        /// Is called when the page is entering.
        /// Will call <see cref="ILegendManager.ExportLegend"/> and save the returning values into new <see cref="ProcessingSummaryViewModel"/> instances.
        /// </summary>
        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();
            var legendFileName = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.LegendFile);
            // Stays null unless referenced queries are exported, and is passed on as null in that
            // case.
            string queryFile = null;

            var exportOnlyVisibleLegends = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.ExportOnlyVisibleLegends);
            bool exportTemplateLabelingEntries = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.CreateTemplateForAvEntries);
            bool exportReferencedQueries = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.IncludeReferencedQueryExport);
            // Stays null unless template labeling entries are requested. Only then is an
            // abbreviation read from the use-case data.
            LegalStateAbbreviation legalStateAbbreviation = null;

            if (exportTemplateLabelingEntries)
            {
                legalStateAbbreviation = Parent.GetUseCaseRelatedData<LegalStateAbbreviation>(UseCaseRelatedDataKey.LegalAbbreviations);
            }

            // QueryContext is created only here. The null check further down relies on that to
            // decide whether query items are shown at all.
            if (exportReferencedQueries)
            {
                queryFile = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.QueryFile);
                QueryContext = new ProcessingSummaryViewModel(_translator, _translator.GetTranslatedString("QueryExportDetailHeader"));
            }

            // Drives the visibility of the query section. It is set on every entry, so it always
            // follows the current option.
            IsQueryProcessingRequested = exportReferencedQueries;

            LegendContext = new ProcessingSummaryViewModel(_translator, _translator.GetTranslatedString("LegendExportDetailHeader"));
            // One export call returns legend and query items in a single list. The list is split
            // by category below.
            var processedItems = _legendManager.ExportLegend(new LegendExportOptions(legendFileName, exportOnlyVisibleLegends, exportTemplateLabelingEntries, exportReferencedQueries, queryFile, legalStateAbbreviation));

            // Separate items of this section from general list by a condition
            var legendItems = processedItems.Where(pi => pi.Type == ProcessedItemCategory.LegendDisplayEntry || pi.Type == ProcessedItemCategory.LegendGroupEntry)
                                            .Select(s => new ProcessedItemViewModel(s.ProcessedItemName, s.Type, s.State, s.ErrorDetails != null ? _translator.GetTranslatedString(s.ErrorDetails.ErrorCode.ToString(), s.ErrorDetails.Parameters) : null));

            // Only LegendDisplayEntry and LegendGroupEntry items land here; other categories are
            // dropped. An error is translated with its error code name as the resource key, and
            // items without ErrorDetails get a null message.
            LegendContext.ProcessedItems = new ObservableCollection<ProcessedItemViewModel>(legendItems);

            // A non-null QueryContext means a query export was requested on some entry. Query
            // items go into it only then.
            if (QueryContext != null)
            {
                // Only Query items are taken from the same list that was returned for the legend.
                var queryItems = processedItems.Where(pi => pi.Type is ProcessedItemCategory.Query)
                    .Select(s => new ProcessedItemViewModel(s.ProcessedItemName, s.Type, s.State, s.ErrorDetails != null ? _translator.GetTranslatedString(s.ErrorDetails.ErrorCode.ToString(), s.ErrorDetails.Parameters) : null));

                QueryContext.ProcessedItems = new ObservableCollection<ProcessedItemViewModel>(queryItems);
            }
        }

        /// <summary>
        /// The <see cref="ProcessingSummaryViewModel"/> which will contain all legend items.
        /// </summary>
        /// <value>
        /// The <see cref="ProcessingSummaryViewModel"/> for the Legend.
        /// </value>
        public ProcessingSummaryViewModel LegendContext
        {
            get => _legendContext;
            set => SetProperty(ref _legendContext, value);
        }

        /// <summary>
        /// The <see cref="ProcessingSummaryViewModel"/> which will contain all query items.
        /// </summary>
        /// <value>
        /// The <see cref="ProcessingSummaryViewModel"/> for the Query.
        /// </value>
        public ProcessingSummaryViewModel QueryContext
        {
            get => _queryContext;
            set => SetProperty(ref _queryContext, value);
        }

        /// <summary>
        /// If <code>true</code> query related object will visible.
        /// </summary>
        /// <value>
        /// <code>true</code> when query contents should be visible, otherwise; <code>false</code>.
        /// </value>
        public bool IsQueryProcessingRequested
        {
            get => _isQueryProcessingRequested;

            set => SetProperty(ref _isQueryProcessingRequested, value);
        }
    }
}

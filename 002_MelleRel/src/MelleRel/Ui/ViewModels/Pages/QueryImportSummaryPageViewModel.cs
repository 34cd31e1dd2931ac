using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Exception = MelleRel.Common.Exception;

namespace MelleRel.Ui.ViewModels.Pages
{
    /// <summary>
    /// The summary page of a QueryImport.
    /// Inherits from <see cref="WizardPageViewModel" />.
    /// </summary>
    /// <seealso cref="WizardPageViewModel" />
    /// <seealso cref="QueryImportSummaryPage" />
    /// <seealso cref="QueryImportSummaryPage" />
    internal class QueryImportSummaryPageViewModel : WizardPageViewModel
    {
        private readonly ILegendManager _legendManager;
        private readonly Translator _translator;
        private ProcessingSummaryViewModel _queryContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryImportSummaryPageViewModel" /> class.
        /// </summary>
        /// <param name="legendManager">The <see cref="ILegendManager" />.</param>
        /// <param name="translator">The <see cref="Translator" />.</param>
        /// <exception cref="System.ArgumentNullException">
        /// legendManager is null
        /// or
        /// translator is null
        /// </exception>
        public QueryImportSummaryPageViewModel(ILegendManager legendManager, Translator translator)
        {
            _legendManager = legendManager ?? throw new System.ArgumentNullException(nameof(legendManager));
            _translator = translator ?? throw new System.ArgumentNullException(nameof(translator));
            PageHeader = _translator.GetTranslatedString("QueryImportSummaryHeader");
            ContentHeader = _translator.GetTranslatedString("QueryImportSubHeader");
        }

        public override async Task EnteringAsync()
        {
            try
            {
                CanNavigateNext = false;
                // Navigation is off while saving. The finally block turns it on again whether or
                // not saving succeeded.
                await base.EnteringAsync();

                // Load the available data
                QueryContext = new ProcessingSummaryViewModel(_translator, _translator.GetTranslatedString("QueryImportDetailHeader"));

                // The import data placed in the use-case data under DataToImport before this page
                // is reached.
                var dataToImport = Parent.GetUseCaseRelatedData<List<QueryImportData>>(UseCaseRelatedDataKey.DataToImport);

                // Only Query items from the save result are listed. Error codes are translated
                // with their name as the resource key.
                IEnumerable<ProcessedItemViewModel> processedItems = _legendManager.SaveQueries(dataToImport).Where(pi => pi.Type is ProcessedItemCategory.Query)
                    .Select(s => new ProcessedItemViewModel(s.ProcessedItemName, s.Type, s.State, s.ErrorDetails != null ? _translator.GetTranslatedString(s.ErrorDetails.ErrorCode.ToString(), s.ErrorDetails.Parameters) : null));

                QueryContext.ProcessedItems = new ObservableCollection<ProcessedItemViewModel>(processedItems);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                WarningText = _translator.GetTranslatedString(ex.ErrorCode.ToString(), ex.Parameters);
                CanNavigateNext = false;
            }
            finally
            {
                CanNavigateNext = true;
            }
        }

        /// <summary>
        /// The <see cref="ProcessingSummaryViewModel" /> which will contain all Query entries.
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

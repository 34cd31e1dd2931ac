using System;
using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Adapter;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;
using MelleRel.Ui.ViewModels.Pages.Base;

namespace MelleRel.Ui.ViewModels.Pages
{
    /// <summary>
    ///     Loads all the data which was given in the first page of the use case.
    ///     Inherits from <see cref="LegendImportSummaryBasePageViewModel" />.
    /// </summary>
    /// <seealso cref="LegendImportSummaryBasePageViewModel" />
    /// <seealso cref="LegendImportSummaryPage" />
    /// <seealso cref="LegendImportSummaryPageViewModel" />
    internal class LegendImportSummaryPageViewModel : LegendImportSummaryBasePageViewModel
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="LegendImportSummaryPageViewModel" /> class.
        /// </summary>
        /// <param name="legendManager">The instance of an implementation of <see cref="ILegendManager" />.</param>
        /// <exception cref="System.ArgumentNullException">legendManager is null</exception> 
        /// <exception cref="System.ArgumentNullException">translator is null</exception>
        /// <exception cref="System.ArgumentNullException">messageBoxAdapter is null</exception>
        public LegendImportSummaryPageViewModel(ILegendManager legendManager, Translator translator, IMessageBoxAdapter messageBoxAdapter) : base(legendManager, translator, messageBoxAdapter)
        {
        }

        /// <summary>
        ///     When a LegendImport is started, this action will be executed.
        /// </summary>
        protected override void ImportOnEntering()
        {
            // A new context is created on each entry, so results from an earlier run are not shown
            // again.
            LegendContext = new ProcessingSummaryViewModel(Translator, Translator.GetTranslatedString("LegendImportDetailHeader"));

            string legendFile = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.LegendFile);
            bool deleteLegendEntries = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.DeleteExistingLegendEntries);
            // Stored in the property so the query section follows the choice made on the options
            // page.
            IsQueryProcessingRequested = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.IncludeReferencedQueryImport);
            bool hideEmptyEntries = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.DisplayOffForEmptyEntries);
            bool addNewAtTheEnd = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.AddNewEntriesAtEnd);
            // Queries are imported before the legend. The query file is only read when the query
            // import was chosen.
            if (IsQueryProcessingRequested)
            {
                QueryContext = new ProcessingSummaryViewModel(Translator, Translator.GetTranslatedString("QueryImportDetailHeader"));

                var queryFile = Parent.GetUseCaseRelatedData<string>(UseCaseRelatedDataKey.QueryFile);
                ImportQueryData(queryFile);
            }

            // The arguments are positional, in the order delete, add-at-end, hide-empty. This
            // differs from the order in which they are read above, so swapping two would silently
            // exchange options.
            var options = new LegendImportOptions(deleteLegendEntries, addNewAtTheEnd, hideEmptyEntries);
            // SaveScope is set before PostImportLegendData runs.
            SaveScope = LegendManager.ImportLegend(legendFile, options);
            PostImportLegendData();
        }
    }
}

/*
 * Runs the legend import for the configuration-based wizard on entering its summary page. It
 * collects every option earlier pages stored in the parent's use-case data, and imports the
 * configuration's query file first if one is named. It then imports the legend and stores the
 * resulting save scope for the base page.
 */
namespace MelleRel.Ui.ViewModels.Pages
{
    #region Using Directives

    using MelleRel.DomainModel;
    using MelleRel.DomainModel.Legend.Configuration;
    using MelleRel.Manager.Interfaces;
    using MelleRel.Ui.Adapter;
    using MelleRel.Ui.Core;
    using MelleRel.Ui.ViewModels.Data;
    using MelleRel.Ui.ViewModels.Pages.Base;

    #endregion

    internal class ImportLegendConfigSummaryPageViewModel : LegendImportSummaryBasePageViewModel
    {
        #region Constructors

        public ImportLegendConfigSummaryPageViewModel(ILegendManager legendManager, Translator translator, IMessageBoxAdapter messageBoxAdapter)
            : base(legendManager, translator, messageBoxAdapter)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Configuration, scale and object query assignments come from the configuration selection
        /// page. The three booleans come from the import options page, read under the keys that
        /// page writes when leaving.
        /// </summary>
        protected override void ImportOnEntering()
        {
            LegendContext = new ProcessingSummaryViewModel(Translator, Translator.GetTranslatedString("LegendImportDetailHeader"));
            var importConfiguration = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);

            var deleteExistingLegendEntries = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.DeleteExistingLegendEntries);
            var addNewEntriesAtEnd = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.AddNewEntriesAtEnd);
            var displayOffForEmptyEntries = Parent.GetUseCaseRelatedData<bool>(UseCaseRelatedDataKey.DisplayOffForEmptyEntries);
            var importScale = Parent.GetUseCaseRelatedData<int>(UseCaseRelatedDataKey.ImportScaleToValue);
            var objectQueryAssignments = Parent.GetUseCaseRelatedData<System.Collections.Generic.List<ObjectQueryAssignments>>(UseCaseRelatedDataKey.ObjectQueryAssignments);

            // Query processing is requested only when the configuration names a query file; a null
            // or empty path skips it.
            IsQueryProcessingRequested = !string.IsNullOrEmpty(importConfiguration.QueryFile);
            if (IsQueryProcessingRequested)
            {
                // The query context is created only in that case and is filled before the legend
                // import below starts.
                QueryContext = new ProcessingSummaryViewModel(Translator, Translator.GetTranslatedString("QueryImportDetailHeader"));
                ImportQueryData(importConfiguration.QueryFile);
            }

            // The three options are bundled in the order delete existing, add at end, display off
            // for empty.
            var importOptions = new LegendImportOptions(deleteExistingLegendEntries, addNewEntriesAtEnd, displayOffForEmptyEntries);
            // The scale, configuration, options and assignments go to the legend manager, and its
            // return value becomes the save scope.
            SaveScope = LegendManager.ImportLegend(importScale, importConfiguration, importOptions, objectQueryAssignments);
            PostImportLegendData();
        }

        #endregion
    }
}

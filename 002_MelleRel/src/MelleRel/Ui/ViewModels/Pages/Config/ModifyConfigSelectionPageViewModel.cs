/*
 * Selection page for modifying a configuration. Leaving passes the chosen configuration's name and
 * its folder on to later pages through the parent's use-case data.
 */
using System.Threading.Tasks;
using MelleRel.DomainModel;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Pages.Base;

namespace MelleRel.Ui.ViewModels.Pages.Config
{
    internal class ModifyConfigSelectionPageViewModel : LegendConfigSelectionBasePageViewModel
    {
        #region ctor

        public ModifyConfigSelectionPageViewModel(IConfigurationManager configurationManager, Translator translator) 
           : base(configurationManager, translator)
        {}

        #endregion

        #region Public Methods

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            PageHeader = Translator.GetTranslatedString("ModifyConfigPageHeader");
            ContentHeader = Translator.GetTranslatedString("ModifyConfigContentHeader");
            // When the default path is the same as in the base method, the setter's equality check
            // avoids reloading the list again.
            StorageLocation = ConfigurationManager.DefaultStorageLocation;
        }

        public override Task<bool> LeavingAsync()
        {
            // The name is null when nothing is selected. The base call afterwards also stores the
            // selected object itself under the Configuration key.
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.ModifyingImportConfigurationName, SelectedConfiguration?.ConfigurationName);
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.SelectedConfigurationPath, StorageLocation);

            return base.LeavingAsync();
        }

        #endregion
    }
}

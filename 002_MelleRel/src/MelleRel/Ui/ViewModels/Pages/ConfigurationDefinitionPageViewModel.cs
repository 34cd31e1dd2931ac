/*
 * Wizard page for defining a configuration; it adds nothing to WizardPageViewModel.
 */
namespace MelleRel.Ui.ViewModels.Pages
{
    using MelleRel.Ui.Core;

    internal class ConfigurationDefinitionPageViewModel : WizardPageViewModel
    {
        #region Constructors

        public ConfigurationDefinitionPageViewModel()
        {
        }

        #endregion
    }
}

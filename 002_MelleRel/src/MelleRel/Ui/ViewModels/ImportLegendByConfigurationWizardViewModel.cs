/*
 * Names the wizard that imports a legend driven by a stored configuration, so the dashboard can
 * navigate to it by type. The constructor only forwards both navigation services and the
 * translator to WizardNavigationViewModel.
 */
namespace MelleRel.Ui.ViewModels
{
    #region Using Directives

    using MelleRel.DomainModel;
    using MelleRel.Ui.Core;
    using MelleRel.Ui.Navigation;

    #endregion

    #region class Definition

    public class ImportLegendByConfigurationWizardViewModel : WizardNavigationViewModel
    {
        #region Constructors

        public ImportLegendByConfigurationWizardViewModel(
            IDirectNavigationService directNavigationService,
            IWizardNavigationService wizardNavigationService,
            Translator translator)
            : base(directNavigationService, wizardNavigationService, translator)
        {
        }

        #endregion
    }

    #endregion
}

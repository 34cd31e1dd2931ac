/*
 * Names the legend import wizard as a separate view model type, so the dashboard can navigate to
 * it by type. Every behaviour is inherited, and the constructor forwards its three services to
 * WizardNavigationViewModel.
 */
namespace MelleRel.Ui.ViewModels
{
    #region Using Directives

    using MelleRel.DomainModel;
    using MelleRel.Ui.Core;
    using MelleRel.Ui.Navigation;

    #endregion

    #region class Definition

    public class ImportLegendWizardViewModel : WizardNavigationViewModel
    {
        #region Constructors

        public ImportLegendWizardViewModel(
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

/*
 * Gives the modify-configuration wizard its own view model type, so the dashboard can navigate to
 * it by type. WizardNavigationViewModel supplies all behaviour, and the three services are
 * forwarded unchanged.
 */
namespace MelleRel.Ui.ViewModels
{
    #region Using Directives

    using MelleRel.DomainModel;
    using MelleRel.Ui.Core;
    using MelleRel.Ui.Navigation;

    #endregion

    #region class Definition

    internal class ModifyConfigurationWizardViewModel : WizardNavigationViewModel
    {
        #region Constructors

        public ModifyConfigurationWizardViewModel(
            IDirectNavigationService directNavigationService,
            IWizardNavigationService navigationService,
            Translator translator)
            : base(directNavigationService, navigationService, translator)
        {
        }

        #endregion
    }

    #endregion
}

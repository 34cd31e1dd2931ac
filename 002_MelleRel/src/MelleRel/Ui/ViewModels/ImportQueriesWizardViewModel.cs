/*
 * Names the query import wizard as a distinct type that the dashboard navigates to by type. The
 * constructor hands its two navigation services and the translator to WizardNavigationViewModel
 * and adds nothing else.
 */
namespace MelleRel.Ui.ViewModels
{
    #region Using Directives

    using MelleRel.DomainModel;
    using MelleRel.Ui.Core;
    using MelleRel.Ui.Navigation;

    #endregion

    #region class Definition

    public class ImportQueriesWizardViewModel : WizardNavigationViewModel
    {
        #region Constructors

        public ImportQueriesWizardViewModel(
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

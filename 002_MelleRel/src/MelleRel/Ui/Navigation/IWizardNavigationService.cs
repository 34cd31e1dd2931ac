/*
 * Step-by-step wizard navigation: holds the current page, tells whether next and back are
 * possible, and moves next, back or to the first page asynchronously. The forward moves take the
 * parent WizardNavigationViewModel.
 */
using MelleRel.Ui.Core;
using System;
using System.Threading.Tasks;

namespace MelleRel.Ui.Navigation
{
    public interface IWizardNavigationService
    {
        WizardPageViewModel CurrentView { get; set; }

        event EventHandler CurrentViewUpdated;

        bool CanNavigateNext { get; }

        bool CanNavigateBack { get; }

        Task NavigateNextAsync(WizardNavigationViewModel parentViewModel);

        Task NavigateBackAsync();

        Task NavigateToFirstPageAsync(WizardNavigationViewModel parentViewModel);
    }
}

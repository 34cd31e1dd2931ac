/*
 * Navigation that replaces the current view model with one built by the factory for the requested
 * type.
 */
using MelleRel.Ui.Core;
using log4net;
using System;
using System.Threading.Tasks;

namespace MelleRel.Ui.Navigation
{
    public class DirectNavigationService : NavigationServiceBase<ViewModel>, IDirectNavigationService
    {
        public DirectNavigationService(Func<Type, ViewModel> viewModelFactory) : base(viewModelFactory)
        {
        }

        public async Task NavigateToAsync(Type typeOfViewModelToNavigateTo)
        {
            bool canNavigateNext = true;
            if (CurrentView != null)
            {
                // If the current view model's LeavingAsync returns false, nothing is built and the
                // current view stays.
                canNavigateNext = await CurrentView.LeavingAsync();
            }

            if (canNavigateNext)
            {
                CurrentView = ViewModelFactory(typeOfViewModelToNavigateTo);
                await CurrentView.EnteringAsync();
            }
        }
    }
}

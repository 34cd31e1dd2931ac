using MelleRel.Ui.Core;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelleRel.Ui.Navigation
{
    /// <summary>
    /// The WizardNavigationService is responsible for navigating from one <see cref="WizardPageViewModel"/>
    /// to the next when navigation is called.
    /// It keeps track of the registered view models in the injected <see cref="NavigationRegistry"/>.
    /// </summary>
    public class WizardNavigationService : NavigationServiceBase<WizardPageViewModel>, IWizardNavigationService
    {
        private readonly INavigationRegistry _navigationRegistry;
        /// <summary>
        /// Holds the page instances left by NavigateNextAsync. Going back reuses those instances
        /// with their state instead of creating new ones through the factory.
        /// </summary>
        private readonly Stack<WizardPageViewModel> _navigationStack;

        public WizardNavigationService(Func<Type, WizardPageViewModel> viewModelFactory, INavigationRegistry navigationRegistry) : base(viewModelFactory)
        {
            _navigationRegistry = navigationRegistry;
            _navigationStack = new Stack<WizardPageViewModel>();
        }

        /// <summary>
        /// If the hosting the <see cref="WizardNavigationService"/> can call its <see>NavigateNextAync()</see>
        /// method to go to the next or not. If this method returns true there is a view-model to 
        /// navigate to using <see cref="NavigateToFirstPageAsync"/>
        /// </summary>
        public bool CanNavigateNext
        {
            get
            {
                if (CurrentView == null)
                {
                    // Before any page is shown, the next page is the registry's first page. An
                    // empty registry throws here.
                    return _navigationRegistry.GetFirstPage() != null;
                }
                else
                {
                    // Once a page is current, the answer depends on that page's trigger.
                    var typeToNavigateTo = NextViewModelToNavigateTo();
                    return typeToNavigateTo != null;
                }
            }
        }

        public async Task NavigateNextAsync(WizardNavigationViewModel parentViewModel)
        {
            // Starts at the first page when nothing is current. Otherwise the registry is followed
            // from the current page.
            var typeToNavigateTo = _navigationRegistry.GetFirstPage();
            // Captured beforehand because NavigateToAsync replaces CurrentView.
            var fromViewModel = CurrentView;
            if (CurrentView != null)
            {
                typeToNavigateTo = NextViewModelToNavigateTo();
            }

            if (typeToNavigateTo != null)
            {
                if (await NavigateToAsync(typeToNavigateTo, parentViewModel))
                {
                    // A page is pushed only after a successful move from an existing page.
                    // Starting the wizard leaves the stack empty, and a refused leave leaves it
                    // unchanged.
                    if (fromViewModel != null)
                    {
                        _navigationStack.Push(fromViewModel);
                    }
                }
            }
        }

        public bool CanNavigateBack
        {
            get
            {
                return _navigationStack.Count > 0;
            }
        }

        public async Task NavigateBackAsync()
        {
            if (_navigationStack.Count > 0)
            {
                if (CurrentView != null)
                {
                    // The result is ignored, so a page cannot refuse going back.
                    await CurrentView.LeavingAsync();
                }

                // The popped page keeps the Parent it was given when it was created.
                CurrentView = _navigationStack.Pop();
                await CurrentView.EnteringAsync();
            }
        }

        /// <summary>
        /// Neither clears nor pushes onto the back stack.
        /// </summary>
        public Task NavigateToFirstPageAsync(WizardNavigationViewModel parentViewModel)
        {
            var typeToNavigateTo = _navigationRegistry.GetFirstPage();
            return NavigateToAsync(typeToNavigateTo, parentViewModel);
        }

        #region Private methods

        /// <summary>
        /// Tries to get the next <see cref="ViewModel"/> from the <see cref="NavigationRegistry"/>
        /// from the currentView using the <see cref="NavigationTrigger"/> from the current view.
        /// <br/>
        /// Returns the <see cref="ViewModel"/> if it finds one, otherwise it returns null.
        /// </summary>
        /// <returns>The next <see cref="WizardPageViewModel"/> if any or null.</returns>
        private Type NextViewModelToNavigateTo()
        {
            // Requires a current view, and callers check this first.
            return _navigationRegistry.GetNavigateToViewModel(CurrentView, CurrentView.TriggerForNavigationPath);
        }

        /// <summary>
        /// Method that leaves the current view, loads a WizardPageViewModel
        /// Sets the WizardPageViewModel as the current view.
        /// </summary>
        /// <param name="typeOfViewModelToNavigateTo">The view model to navigate to.</param>
        private async Task<bool> NavigateToAsync(Type typeOfViewModelToNavigateTo, WizardNavigationViewModel parentViewModel)
        {
            // Processing stays true while the old page leaves and the new one enters. Each
            // Task.Delay(50) awaits 50 ms, adding about 150 ms to every call.
            parentViewModel.Processing = true;
            await Task.Delay(50);
            bool canNavigateNext = true;
            if (CurrentView != null)
            {
                canNavigateNext = await CurrentView.LeavingAsync();
            }

            await Task.Delay(50);
            if (canNavigateNext)
            {
                CurrentView = ViewModelFactory(typeOfViewModelToNavigateTo);
                // Parent is set after construction but before EnteringAsync, so pages can use it
                // when entering.
                CurrentView.Parent = parentViewModel;

                await CurrentView.EnteringAsync();
                // Processing is reset on both outcomes. An exception from LeavingAsync or
                // EnteringAsync skips these resets and leaves it true.
                parentViewModel.Processing = false;
                await Task.Delay(50);
                return true;
            }

            parentViewModel.Processing = false;
            await Task.Delay(50);
            return false;
        }

        #endregion Private methods
    }
}

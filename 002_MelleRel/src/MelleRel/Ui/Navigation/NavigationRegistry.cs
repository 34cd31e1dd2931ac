using MelleRel.Ui.Core;
using MelleRel.Ui.Navigation;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelleRel.Ui.Navigation
{
    /// <summary>
    /// Class responsible for registering the WizardPageViewModels in the right order using <see cref="NavigationPath"/>,
    /// and serving information regarding which page is to be navigated to after a given WizardPageViewModel is done.
    /// If this class is given a <see cref="INavigationRegistry"/> containing a path from the WizardPageViewModel it
    /// knows which page to navigate to.
    /// </summary>
    public class NavigationRegistry : INavigationRegistry
    {
        #region Private fields

        private readonly List<NavigationPath> _navigationRegistry;

        #endregion Private fields

        #region Constructor

        public NavigationRegistry()
        {
            _navigationRegistry = new List<NavigationPath>();
        }

        #endregion Constructor

        #region Methods

        /// <exception cref="ArgumentException"></exception>
        public void RegisterNavigation(NavigationPath path)
        {
            // Each (source type, trigger) pair may map to only one target. A duplicate throws, and
            // the registry is left unchanged.
            if (_navigationRegistry.Any(p => p.CompareNavigationSource(path)))
            {
                throw new ArgumentException("Cannot have more than one navigation with same source and trigger.", nameof(path));
            }

            // Order matters: the FromKey of the first registered path is the wizard's start page.
            _navigationRegistry.Add(path);
        }

        public Type GetNavigateToViewModel(ViewModel fromViewModel, NavigationTrigger trigger)
        {
            // Matches the exact runtime type, so a subclass of a registered page finds none of
            // that page's paths.
            Type fromKey = fromViewModel.GetType();

            var navigateToPath = _navigationRegistry.FirstOrDefault(path => path.FromKey == fromKey && path.Trigger == trigger);

            // Returns null when no path exists, which the wizard treats as having no next page.
            return navigateToPath?.ToKey;
        }

        /// <summary>
        /// Get the first page in the wizard.
        /// Used to start the wizard navigation.
        /// </summary>
        /// <returns>The first page in the wizard.</returns>
        public Type GetFirstPage()
        {
            // First throws InvalidOperationException on an empty registry rather than returning
            // null.
            return _navigationRegistry.First().FromKey;
        }

        #endregion Methods
    }
}

/*
 * Root view model of the legend manager window. On construction it asks the supplied factory for a
 * DashboardViewModel and makes that the navigation service's current view. Its exit command
 * deactivates the GeoMedia modeless command it was given.
 */
namespace MelleRel.Ui.ViewModels
{
    #region Using Directives

    using System;

    using CommunityToolkit.Mvvm.Input;

    using Intergraph.GeoMedia.Commands;

    using MelleRel.Ui.Core;
    using MelleRel.Ui.Navigation;

    #endregion

    #region class Definition

    public class LegendManagerViewModel : DirectNavigationViewModel
    {
        #region Private Fields

        private readonly ModelessCommand _command;

        #endregion

        #region Constructors

        #region (public) LegendManagerViewModel(command, navigationService, viewModelFactory)

        public LegendManagerViewModel(ModelessCommand command, IDirectNavigationService navigationService, Func<Type, ViewModel> viewModelFactory)
            : base(navigationService)
        {
            // Kept only so the exit command can deactivate it later.
            _command = command;

            ExitCommand = new RelayCommand(OnExitCommand);

            Log.Info("Enter to Dashboard view");
            // The factory receives a type and must return a ViewModel for it. The dashboard it
            // builds here is the first view shown, set directly rather than through a navigation
            // call.
            NavigationService.CurrentView = viewModelFactory.Invoke(typeof(DashboardViewModel));
        }

        #endregion

        #endregion

        #region Public Properties

        public IRelayCommand ExitCommand { get; private set; }

        #endregion

        #region Private Methods

        private void OnExitCommand()
        {
            // Exit does nothing except deactivate the modeless command, leaving any teardown to
            // that command.
            _command.Deactivate();
        }

        #endregion
    }

    #endregion
}

/*
 * Backs the dashboard, where each user action is a command. Most commands log the action and ask
 * the direct navigation service to switch to a wizard view model, identified only by its type. One
 * command opens a modal about dialog bound to an injected AboutDialogViewModel. Another hands off
 * to a launcher that starts the legacy legend manager after this one closes. That command can only
 * execute while the launcher reports the legacy manager as available.
 */
namespace MelleRel.Ui.ViewModels
{
    #region Using Directives

    using CommunityToolkit.Mvvm.Input;

    using MelleRel.Services;
    using MelleRel.Ui.Core;
    using MelleRel.Ui.Navigation;
    using MelleRel.Ui.Views;

    #endregion

    #region  Class Definition

    public class DashboardViewModel : DirectNavigationViewModel
    {
        #region Private Fields

        /// <summary>
        /// A single instance is shared by every about dialog opened from this dashboard.
        /// </summary>
        private readonly AboutDialogViewModel _aboutDialogViewModel;

        private readonly ILegacyLegendManagerLauncher _legacyLegendManagerLauncher;

        #endregion

        #region Constructors

        public DashboardViewModel(
            IDirectNavigationService navigationService,
            AboutDialogViewModel aboutDialogViewModel,
            ILegacyLegendManagerLauncher legacyLegendManagerLauncher)
            : base(navigationService)
        {
            // Null is rejected at once, because the StartLegacyLegendManager command's can-execute
            // delegate dereferences this field on every query.
            _legacyLegendManagerLauncher = legacyLegendManagerLauncher
                ?? throw new System.ArgumentNullException(nameof(legacyLegendManagerLauncher));

            // Each lambda only forwards to a private method, so nothing navigates until the bound
            // control invokes the command.
            ImportQueriesCommand = new RelayCommand(() => NavigateToImportQuery());
            ExportQueriesCommand = new RelayCommand(() => NavigateToExportQuery());
            ExportLegendCommand = new RelayCommand(() => NavigateToExportLegend());
            ImportLegendCommand = new RelayCommand(() => NavigateToImportLegend());
            CreateConfigurationCommand = new RelayCommand(() => NavigateToCreateConfiguration());
            ModifyConfigurationCommand = new RelayCommand(() => NavigateToModifyConfiguration());
            DeleteConfigurationCommand = new RelayCommand(() => NavigateToDeleteConfiguration());
            ImportByConfigurationCommand = new RelayCommand(() => NavigateToConfigBasedImport());
            AboutCommand = new RelayCommand(() => OpenAboutDialog());

            // The availability flag is read each time CanExecute is queried. A CommunityToolkit
            // RelayCommand does not re-query on its own, so a change in availability only reaches
            // the UI after NotifyCanExecuteChanged is raised.
            StartLegacyLegendManagerCommand = new RelayCommand(
                () => StartLegacyLegendManager(),
                () => _legacyLegendManagerLauncher.IsLegacyLegendManagerAvailable);

            // This is assigned after the commands are built, which works because the about command
            // only reads the field when it runs.
            _aboutDialogViewModel = aboutDialogViewModel ?? throw new System.ArgumentNullException(nameof(aboutDialogViewModel));
        }

        #endregion

        #region Public Properties

        public IRelayCommand ImportQueriesCommand { get; private set; }

        public IRelayCommand ExportQueriesCommand { get; private set; }

        public IRelayCommand ImportLegendCommand { get; private set; }

        public IRelayCommand CreateConfigurationCommand { get; }

        public IRelayCommand ModifyConfigurationCommand { get; }

        public IRelayCommand DeleteConfigurationCommand { get; }

        public IRelayCommand ExportLegendCommand { get; private set; }

        public IRelayCommand ImportByConfigurationCommand { get; private set; }

        public IRelayCommand AboutCommand { get; }

        public IRelayCommand StartLegacyLegendManagerCommand { get; }

        #endregion

        #region Private Methods

        private void NavigateToImportQuery()
        {
            Log.Info("[UserAction] Navigate to import query.");
            // The navigation task is started but not awaited, so the command handler returns
            // straight away. The same pattern is used by every navigation method below.
            NavigationService.NavigateToAsync(typeof(ImportQueriesWizardViewModel));
        }

        private void NavigateToExportQuery()
        {
            Log.Info("[UserAction] Navigate to export query.");
            NavigationService.NavigateToAsync(typeof(ExportQueriesWizardViewModel));
        }

        private void NavigateToExportLegend()
        {
            Log.Info("[UserAction] Navigate to export legend.");
            NavigationService.NavigateToAsync(typeof(ExportLegendWizardViewModel));
        }

        private void NavigateToImportLegend()
        {
            Log.Info("[UserAction] Navigate to import legend.");
            NavigationService.NavigateToAsync(typeof(ImportLegendWizardViewModel));
        }

        private void NavigateToCreateConfiguration()
        {
            Log.Info("[UserAction] Navigate to create configuration wizard.");
            NavigationService.NavigateToAsync(typeof(CreateConfigurationWizardViewModel));
        }

        private void NavigateToConfigBasedImport()
        {
            Log.Info("[UserAction] Navigate to import by configuration wizard.");
            NavigationService.NavigateToAsync(typeof(ImportLegendByConfigurationWizardViewModel));
        }

        private void NavigateToModifyConfiguration()
        {
            Log.Info("[UserAction] Navigate to modify configuration wizard.");
            NavigationService.NavigateToAsync(typeof(ModifyConfigurationWizardViewModel));
        }

        private void NavigateToDeleteConfiguration()
        {
            Log.Info("[UserAction] Navigate to delete configuration wizard.");
            NavigationService.NavigateToAsync(typeof(DeleteConfigurationWizardViewModel));
        }

        private void StartLegacyLegendManager()
        {
            Log.Info("[UserAction] Close the Legend Manager and start the legacy Legend Manager.");
            // Only asks the launcher to start the legacy manager once this one has closed; this
            // method itself closes nothing.
            _legacyLegendManagerLauncher.StartLegacyLegendManagerAfterClose();
        }

        private void OpenAboutDialog()
        {
            Log.Info("[UserAction] Open about dialog.");
            // A new dialog view is created on each call, but it is bound to the same view model
            // every time.
            var aboutDialog = new AboutDialogView
            {
                DataContext = _aboutDialogViewModel
            };

            // ShowDialog returns once the modal dialog is dismissed; Close is then called on that
            // same instance.
            aboutDialog.ShowDialog();
            aboutDialog.Close();
        }

        #endregion
    }

    #endregion
}

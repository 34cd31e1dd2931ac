using MelleRel.Ui.Navigation;
using System.Threading.Tasks;

namespace MelleRel.Ui.Core
{
    /// <summary>
    /// A ViewModel for a <see cref="IWizardNavigationService"/>. This viewmodel is displayed
    /// as the content-child of a <see cref="WizardNavigationViewModel"/> and thus in a steap-by-step
    /// pattern.
    /// An inheritor should override the methods given.
    /// </summary>
    public abstract class WizardPageViewModel : ViewModel
    {
        
        /// <summary>
        /// Initializes default values exept title and description.
        /// </summary>
        protected WizardPageViewModel()
        {
            // New pages follow Normal-trigger paths in the registry until the page changes its
            // trigger.
            _trigger = NavigationTrigger.Normal;
        }

        #region private fields
        /// <summary>
        /// WizardNavigationService sets this after the factory builds the page and before
        /// EnteringAsync. It is therefore still null inside constructors, and CanNavigateNext and
        /// the lifecycle log lines must not run before then.
        /// </summary>
        private WizardNavigationViewModel _parent;
        private NavigationTrigger _trigger;

        string _warningText;
        string _pageHeader;
        string _contentHeader;
        #endregion


        #region public properties

        /// <summary>
        /// The view-model which is the parent-page and 
        /// can navigate using the supplied <see cref="IWizardNavigationService"/>.
        /// </summary>
        public WizardNavigationViewModel Parent
        {
            get => _parent;
            set => _parent = value;
        }

        /// <summary>
        /// This is the trigger used in navigation-path to decide to which 
        /// viewModel the current page should navigate to.
        /// </summary>
        public NavigationTrigger TriggerForNavigationPath
        {
            get => _trigger;
            // The trigger chosen here decides which registered path NavigateNextAsync follows from
            // this page. It also changes what the service's CanNavigateNext reports. Setting it
            // raises no PropertyChanged.
            set
            {
                Log.Debug($"Trigger changes from {_trigger} to {value}");
                _trigger = value;
            }
        }

        /// <summary>
        /// If the parent view can navigate to a next step or not.
        /// </summary>
        protected bool CanNavigateNext
        {
            // This only forwards to the parent and requires Parent to be assigned.
            get => _parent.CanNavigateNext;
            set => _parent.CanNavigateNext = value;
        }

        /// <summary>
        /// Provides a warning text to the user. If unset the control will collapse.
        /// </summary>
        public string WarningText
        {
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set => SetProperty(ref _warningText, value);
            get => _warningText;
        }

        /// <summary>
        /// Provides a header for the Wizard page
        /// </summary>
        public string PageHeader
        {
            set => SetProperty(ref _pageHeader, value);
            get => _pageHeader;
        }

        /// <summary>
        /// Provides a header for the Content of the page
        /// </summary>
        public string ContentHeader
        {
            set => SetProperty(ref _contentHeader, value);
            get => _contentHeader;
        }

        #endregion public properties

        /// <summary>
        /// LeavingAsync is invoked when navigating away from this viewModel.
        /// This method returns a boolean. If it returns true the user is allowed to
        /// navigate forward.
        /// This method is also the place to assert if the user have entered all information that is needed,
        /// otherwise use the  <see cref="WarningText" /> property to display meanigfull information.
        /// </summary>
        /// <returns>Returns a boolean whether or not the wizard should be allowed to navigate away from this page.</returns>
        public override Task<bool> LeavingAsync()
        {
            // Returning false keeps this page shown, and the back stack is left unchanged. Parent
            // must already be set.
            Log.Info($"Navigate away from view model {Parent.GetType().Name}.{GetType().Name}");
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// This method is invoked when the user comes to this page. 
        /// </summary>
        /// <returns></returns>
        public override Task EnteringAsync()
        {
            // Parent is assigned before this runs, so it can be used here, unlike in the
            // constructor.
            Log.Info($"Navigate to view model {Parent.GetType().Name}.{GetType().Name}");
            return Task.CompletedTask;
        }
    }
}

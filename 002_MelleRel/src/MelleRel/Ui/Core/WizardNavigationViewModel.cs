/*
 * Base view model for wizards that sends the Back, Next and Home commands to a page navigation
 * service holding the current page. When that service cannot move further, the wizard navigates to
 * the dashboard through a separate main-view service. Entering opens the first page, and leaving
 * asks the current page first, clearing it only when that page agrees. Pages share values through
 * a keyed dictionary held here, and a Processing flag shows a translated status text and a wait
 * cursor. The constructor subscribes to the service's CurrentViewUpdated event, Dispose
 * unsubscribes, and each update re-raises CurrentPageViewModel.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using MelleRel.Ui.Navigation;
using MelleRel.DomainModel;
using MelleRel.Ui.ViewModels;
using System.Collections.Generic;
using System.Windows.Input;

namespace MelleRel.Ui.Core
{
    /// <summary>
    /// This base class provides an easy way to navigate between pages in wizards.
    /// </summary>
    public abstract class WizardNavigationViewModel : ViewModel, IDisposable
    {
        /// <summary>
        /// A null value is never stored, so any key that is present maps to a non-null object.
        /// </summary>
        private readonly Dictionary<UseCaseRelatedDataKey, Object> _useCaseRelatedData;
        private readonly Translator _translator;
        private readonly IWizardNavigationService _pageNavigationService;
        private readonly IDirectNavigationService _mainViewsNavigationService;

        private bool _canNavigateNext;
        private bool disposedValue;
        private string _processingStatusText;
        /// <summary>
        /// Holds the cursor override that was active before Processing was set to true, so it can
        /// be restored when Processing is set to false.
        /// </summary>
        private Cursor _cursorBefore;

        protected WizardNavigationViewModel(IDirectNavigationService directNavigationService, IWizardNavigationService navigationService, Translator translator)
        {
            _pageNavigationService = navigationService;
            _mainViewsNavigationService = directNavigationService;
            BackCommandAsync = new AsyncRelayCommand(() => NavigateBackAsync());
            NextCommandAsync = new AsyncRelayCommand(() => NavigateNextAsync());
            NavigateHomeCommandAsync = new AsyncRelayCommand(() => NavigateToDashboardAsync());
            _useCaseRelatedData = new Dictionary<UseCaseRelatedDataKey, Object>();
            _translator = translator;
            // The service keeps a reference to this instance through this handler until Dispose
            // removes it.
            _pageNavigationService.CurrentViewUpdated += OnCurrentViewUpdated;
        }

        public IAsyncRelayCommand NavigateHomeCommandAsync { get; private set; }

        public IAsyncRelayCommand BackCommandAsync { get; private set; }

        public IAsyncRelayCommand NextCommandAsync { get; private set; }

        /// <summary>
        /// Virtual so derived wizards can compute or react to the Next state. The setter logs and
        /// raises PropertyChanged on every assignment, even when the value is the same.
        /// </summary>
        public virtual bool CanNavigateNext
        {
            get { return _canNavigateNext; }
            set
            {
#pragma warning disable S125 // Sections of code should not be commented out: This is not commented code but a log text.
                Log.Debug($"CanNavigateNext changes from {_canNavigateNext} to {value}");
#pragma warning restore S125 // Sections of code should not be commented out
                _canNavigateNext = value;
                OnPropertyChanged(nameof(CanNavigateNext));
            }
        }

        public WizardPageViewModel CurrentPageViewModel
        {
            get 
            {
                return _pageNavigationService.CurrentView;
            }
        }

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();
            // Passes this wizard to the service, which sets up the first page.
            await _pageNavigationService.NavigateToFirstPageAsync(this);
        }

        public override async Task<bool> LeavingAsync()
        {
            // If the current page refuses to leave, the wizard keeps its page and returns false to
            // the caller.
            bool leftSuccessfully = await CurrentPageViewModel.LeavingAsync();
            if (leftSuccessfully)
            {
                // Clears the service's current page before the base leaving logic runs.
                _pageNavigationService.CurrentView = null;
                await base.LeavingAsync();
            }
            return leftSuccessfully;
        }

        public bool Processing
        {
            get
            {
                // Processing has no field of its own and is derived from the status text: it is
                // true exactly when that text is non-empty.
                return !string.IsNullOrEmpty(ProcessingStatusText);
            }
            set
            {
                if (value)
                {
                    ProcessingStatusText = _translator.GetTranslatedString("ProcessingStatusInformation");
                    // Saves the previous override, which may be null, so that setting Processing
                    // to false restores it.
                    _cursorBefore = Mouse.OverrideCursor;
                    Mouse.OverrideCursor = Cursors.Wait;
                }
                else
                {
                    ProcessingStatusText = string.Empty;
                    Mouse.OverrideCursor = _cursorBefore;
                }
                // Both notifications are raised explicitly because Processing depends on
                // ProcessingStatusText.
                OnPropertyChanged(nameof(ProcessingStatusText));
                OnPropertyChanged(nameof(Processing));
            }
        }

        public string ProcessingStatusText
        {
            get
            { return _processingStatusText; }
            set
            { SetProperty(ref _processingStatusText, value); }
        }

        public void AddUseCaseRelatedData(UseCaseRelatedDataKey key, Object value)
        {
            // Null is ignored, so adding null for an existing key leaves the old value in place.
            if(value != null)
            {
                // An existing key is overwritten. For example, adding key A with 1 and then with 2
                // leaves 2 stored.
                if (_useCaseRelatedData.ContainsKey(key))
                {
                    _useCaseRelatedData[key] = value;
                }
                else
                {
                    _useCaseRelatedData.Add(key, value);
                }
            }
        }

        public bool ContainsUseCaseRelatedData(UseCaseRelatedDataKey key)
        {
            return _useCaseRelatedData.ContainsKey(key);
        }

        public T GetUseCaseRelatedData<T>(UseCaseRelatedDataKey key)
        {
            // Throws KeyNotFoundException if the key is absent and InvalidCastException if the
            // stored object is not a T. Call ContainsUseCaseRelatedData first when the key may be
            // missing.
            return (T)_useCaseRelatedData[key];
        }

        #region Dispose
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This guard turns repeated Dispose calls into no-ops.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _pageNavigationService.CurrentViewUpdated -= OnCurrentViewUpdated;
                }
                disposedValue = true;
            }
        }
        #endregion


        private Task NavigateNextAsync()
        {
            // When the service reports it cannot move forward, Next navigates to the dashboard
            // instead.
            if (_pageNavigationService.CanNavigateNext)
            {
                Log.Info("[User Action] Navigate to next page.");
                return _pageNavigationService.NavigateNextAsync(this);
            }
            else
            {
                return NavigateToDashboardAsync();
            }
        }

        private Task NavigateBackAsync()
        {
            // In the same way, Back goes to the dashboard when the service cannot move back.
            if (_pageNavigationService.CanNavigateBack)
            {
                Log.Info("[User Action] Navigate to last page.");
                return _pageNavigationService.NavigateBackAsync();
            }
            else
            {
                return NavigateToDashboardAsync();
            }
        }

        private Task NavigateToDashboardAsync()
        {
            Log.Info("[User Action] Navigate to Dashboard.");
            // The main view is chosen by its view model type, not by an instance.
            return _mainViewsNavigationService.NavigateToAsync(typeof(DashboardViewModel));
        }

        private void OnCurrentViewUpdated(object sender, EventArgs e)
        {
            // Bindings to CurrentPageViewModel then re-read the service's CurrentView.
            OnPropertyChanged(nameof(CurrentPageViewModel));
        }
    }
}

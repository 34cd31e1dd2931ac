/*
 * Lets the user edit one legend entry configuration: the name, import and display properties write
 * straight through to the wrapped configuration, while the allowed legal states are offered as
 * selectable child view models only for template entries. Each child's change notification
 * refreshes SelectedStatesHeader, the summary text of the selection. A state-selection popup opens
 * on click and closes on lost focus. Every set of IsOpen starts a 200 ms dispatcher timer, and a
 * click handled before that timer ticks leaves the popup closed. GetLegendEntryConfiguration
 * copies the selected states back before returning the configuration, and Dispose detaches the
 * child handlers.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;
using Microsoft.Xaml.Behaviors.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;

namespace MelleRel.Ui.ViewModels.Data
{
    /// <summary>
    /// ViewModel for configuration legend entry switch
    /// </summary>
    internal class LegendEntryConfigurationViewModel : ObservableObject, IDisposable
    {
        #region ctor
        public LegendEntryConfigurationViewModel(Translator translator, LegendEntryConfiguration legendEntryConfiguration)
        {            
            _translator = translator;
            _legendEntryConfiguration = legendEntryConfiguration;
            // Non-template entries keep this empty collection, so SelectedStatesHeader returns
            // null for them and GetLegendEntryConfiguration writes an empty state list.
            _legalStateViewModels = new ObservableCollection<LegalStateViewModel>();

            if (_legendEntryConfiguration.IsTemplateEntry)
            {
                // Every allowed state gets a child, read from the type rather than the instance;
                // CreateStateViewModel preselects only the states already in the entry's stored
                // States.
                var legalStateViewModels = LegendEntryConfiguration.AllowedStates
                    .Select(s => CreateStateViewModel(s, legendEntryConfiguration.States))
                    .ToList();

                _legalStateViewModels = new ObservableCollection<LegalStateViewModel>(legalStateViewModels);
            }

            LostFocusCommand = new ActionCommand(() => OnPopupLostFocus());
            ClickCommand = new ActionCommand((e) => OnShowLegalStateSelection(e));

            // Only starts in the IsOpen setter; OnTimerTick stops it again, so it ticks once per
            // start.
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(200)
            };
            _timer.Tick += OnTimerTick;
           
        }
        #endregion

        #region Properties

        public ActionCommand ClickCommand { get; private set; }
        public ActionCommand LostFocusCommand { get; private set; }
        public string LegendEntryName
        {
            get => _legendEntryConfiguration.LegendEntryName;
            set
            {
                _legendEntryConfiguration.LegendEntryName = value;
                OnPropertyChanged();
            }
        }

        public bool Import
        {
            get => _legendEntryConfiguration.Import;
            set
            {
                _legendEntryConfiguration.Import = value;
                OnPropertyChanged();
            }
        }

        public bool Display
        {
            get => _legendEntryConfiguration.Display;
            set
            {
                _legendEntryConfiguration.Display = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<LegalStateViewModel> LegalStates
        {
            get => _legalStateViewModels;
            set
            {
                _legalStateViewModels = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// With no children it returns null; with children but none selected it returns the
        /// translated "nothing selected" text; otherwise it joins the selected states' translations
        /// in collection order, e.g. states A and C selected gives translation("LegalState_A") + "
        /// / " + translation("LegalState_C").
        /// </summary>
        public string SelectedStatesHeader
        {
            get
            {
                if (LegalStates.Any())
                {
                    if (LegalStates.All(ls => !ls.IsSelected))
                    {
                        return _translator.GetTranslatedString("NewConfigNoStateSelected");
                    }
                    else
                    {
                        return string.Join(" / ", LegalStates.Where(s => s.IsSelected)
                            .Select(s => _translator.GetTranslatedString($"{nameof(LegalState)}_{s.State}")));
                    }
                }
                return null;                
            }
        }

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                // Opening and closing both start the suppression window, and IconImageSource is
                // notified because its value is derived from IsOpen.
                _isOpen = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IconImageSource));
                _isDelayOver = true;
                _timer.Start();
            }
        }

        public string IconImageSource
        {
            get
            {
                if (IsOpen)
                {
                    return @"/MelleRel;component/Images/Minus.png";
                }
                else
                {
                    return @"/MelleRel;component/Images/Plus.png";
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, setting this raises no change notification.
        /// </summary>
        public bool IsSelected 
        { 
            get => _isSelected;
            set
            {
                _isSelected = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The State list is rebuilt from the current selection on each call, so stored States only
        /// reflect user choices once this has run.
        /// </summary>
        public LegendEntryConfiguration GetLegendEntryConfiguration()
        {
            _legendEntryConfiguration.States = _legalStateViewModels.Where(vm => vm.IsSelected).Select(vm => vm.State).ToList();
            return _legendEntryConfiguration;
        }
        #endregion


        #region Event handler
        
        private void OnPopupLostFocus()
        {
            IsOpen = false;
        }

        /// <summary>
        /// Ends the suppression window one interval after IsOpen was last set.
        /// </summary>
        private void OnTimerTick(object? sender, EventArgs e)
        {
            _isDelayOver = false;
            _timer.Stop();
        }

        /// <summary>
        /// Example: lost focus at 0 ms closes the popup and opens the window; a click at 100 ms is
        /// ignored, and a click at 300 ms, after the tick, opens it again.
        /// </summary>
        private void OnShowLegalStateSelection(object e)
        {
            if(!_isDelayOver)
            {
                IsOpen = true;
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// The explicit assignment overrides the constructor's default of selected; the
        /// subscription added here is what keeps the header current and is removed again in
        /// Dispose.
        /// </summary>
        private LegalStateViewModel CreateStateViewModel(LegalState state, List<LegalState> configuredStates)
        {
            var vm = new LegalStateViewModel(state);
            if (configuredStates.Contains(state))
            {
                vm.IsSelected = true;
            }
            else
            {
                vm.IsSelected = false;
            }
            vm.PropertyChanged += LegalStateChanged;

            return vm;
        }

        private void LegalStateChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SelectedStatesHeader));
        }
        #endregion

        #region dispose

        /// <summary>
        /// The disposedValue flag turns repeated calls into no-ops, so handlers are detached at
        /// most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_legalStateViewModels != null)
                    {
                        foreach (var pvm in _legalStateViewModels)
                        {
                            pvm.PropertyChanged -= LegalStateChanged;
                        }
                    }
                }                
                disposedValue = true;
            }
        }

        /// <inheritdoc/>        
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Data members
        private Translator _translator;
        private LegendEntryConfiguration _legendEntryConfiguration;
        private ObservableCollection<LegalStateViewModel> _legalStateViewModels;
        private bool disposedValue;
        private bool _isSelected;
        private bool _isOpen;
        private DispatcherTimer _timer;
        private bool _isDelayOver;
        #endregion
    }
}

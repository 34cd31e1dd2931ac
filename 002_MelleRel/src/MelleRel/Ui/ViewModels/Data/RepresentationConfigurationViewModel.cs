using CommunityToolkit.Mvvm.ComponentModel;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MelleRel.Ui.ViewModels.Data
{
    /// <summary>
    /// Wraps one RepresentationConfiguration and offers one selectable item per state allowed for
    /// its action. The selection is written back only by CreateRepresentationConfiguration.
    /// </summary>
    internal class RepresentationConfigurationViewModel : ObservableObject, IDisposable
    {
        #region fields
        private Translator _translator;
        private ObservableCollection<LegalStateViewModel> _legalStateViewModels;
        private RepresentationConfiguration _representationConfiguration;
        private bool disposedValue;

        #endregion

        #region constructors

        public RepresentationConfigurationViewModel(Translator translator, RepresentationConfiguration representationConfiguration)
        {
            _translator = translator;
            // Items come from the states allowed for the action, not from the stored States. A
            // stored state that is not allowed gets no item and is dropped on write-back. Each
            // item is subscribed here, so Dispose must unsubscribe it.
            List<LegalStateViewModel> legalStateViewModels = RepresentationConfiguration.GetAllowedStates(representationConfiguration.Action).Select(ls => CreateStateViewModel(ls)).ToList();
            foreach (LegalStateViewModel lsvm in legalStateViewModels)
            {
                if (representationConfiguration.States.Contains(lsvm.State))
                {
                    lsvm.IsSelected = true;
                }
                else
                {
                    lsvm.IsSelected = false;
                }
            }
            _legalStateViewModels = new ObservableCollection<LegalStateViewModel>(legalStateViewModels);
            _representationConfiguration = representationConfiguration;
            OnPropertyChanged("SelectedStatesHeader");
        }
        #endregion

        public RepresentationAction RepresenationAction
        {
            get => _representationConfiguration.Action;
        }

        public RepresentationObject RepresentationObject
        {
            get => _representationConfiguration.AffectedObject;
        }

        public ObservableCollection<LegalStateViewModel> AvailableStates
        {
            get => _legalStateViewModels;
        }

        public string SelectedStatesHeader
        {
            get
            {
                // Selected items are joined in AvailableStates order, each translated under the
                // key "LegalState_<state>". For example, selected A and B give "<A text> / <B
                // text>". No selection gives an empty string.
                return string.Join(" / ", AvailableStates.Where(s => s.IsSelected).Select(s => _translator.GetTranslatedString($"{nameof(LegalState)}_{s.State}")));
            }
        }

        /// <summary>
        /// Mutates and returns the wrapped instance itself, replacing States with the selected
        /// states in display order.
        /// </summary>
        public RepresentationConfiguration CreateRepresentationConfiguration()
        {
            _representationConfiguration.States = AvailableStates.Where(s => s.IsSelected).Select(s => s.State).ToList();
            return _representationConfiguration;
        }

        #region IDisposable Support
        /// <summary>
        /// Only detaches the item handlers. Calls after the first do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_legalStateViewModels != null)
                    {
                        foreach (LegalStateViewModel legalStateViewModel in _legalStateViewModels)
                        {
                            legalStateViewModel.PropertyChanged -= LegalStateChanged;
                        }
                    }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region private helper functions

        private LegalStateViewModel CreateStateViewModel(LegalState state)
        {
            LegalStateViewModel legalStateViewModel = new LegalStateViewModel(state);
            legalStateViewModel.PropertyChanged += LegalStateChanged;
            return legalStateViewModel;
        }

        /// <summary>
        /// Any property change on a state item re-raises the header, since the header depends on
        /// IsSelected.
        /// </summary>
        private void LegalStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("SelectedStatesHeader");
        }

        #endregion


    }
}

/*
 * Wraps one legal state together with a selection flag, and raises a change notification through
 * SetProperty whenever either value changes.
 */
using MelleRel.DomainModel.Legend.Enums;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;

namespace MelleRel.Ui.ViewModels.Data
{
    /// <summary>
    /// Class for managing the selection of legal states
    /// </summary>
    internal class LegalStateViewModel : ObservableObject
    {
        #region ctor

        public LegalStateViewModel(LegalState state)
        {
            State = state;
            // New instances start selected; callers that need a different start state overwrite
            // IsSelected afterwards, which raises another notification.
            IsSelected = true;
        }
        #endregion

        #region Properties
        public LegalState State
        {
            get { return _state; }
            set { SetProperty(ref _state, value); }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
        #endregion

        #region Data members
        private LegalState _state;
        private bool _isSelected;
        #endregion
    }
}

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;
using System.Drawing;
using System.Windows.Forms;

namespace MelleRel.Ui.ViewModels.Data
{
    internal class StateColorConfigurationViewModel : ObservableObject
    {

        #region fields
        private StateColorConfiguration _stateColorConfiguration;
        #endregion

        #region constructors
        public StateColorConfigurationViewModel(StateColorConfiguration stateColorConfiguration)
        {
            _stateColorConfiguration = stateColorConfiguration;
            SelectColorCommand = new RelayCommand(OnSelectColorClicked);
        }
        #endregion

        public LegalState LegalState
        {
            get => _stateColorConfiguration.LegalState;
        }

        public Color SelectedColor
        {
            get => _stateColorConfiguration.Color;
            set
            {
                _stateColorConfiguration.Color = value;
                OnPropertyChanged(nameof(SelectedColor));
            }
        }

        public StateColorConfiguration CurrentConfiguration
        {
            get => _stateColorConfiguration;
        }

        #region command execution

        public IRelayCommand SelectColorCommand { get; }

        private void OnSelectColorClicked()
        {
            using ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                SelectedColor = colorDialog.Color;
            }
        }

        #endregion
    }
}

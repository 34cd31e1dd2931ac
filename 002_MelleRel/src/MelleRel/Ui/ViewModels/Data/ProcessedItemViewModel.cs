using CommunityToolkit.Mvvm.ComponentModel;
using MelleRel.DomainModel.Reporting.Enums;

namespace MelleRel.Ui.ViewModels.Data
{
    internal class ProcessedItemViewModel : ObservableObject
    {
        #region fields

        private string _processedItemName;
        private ProcessedItemState _state;
        private ProcessedItemCategory _type;
        private string _errorDescription;

        #endregion

        #region constructors
        public ProcessedItemViewModel(string name, ProcessedItemCategory type, ProcessedItemState state)
        {
            ProcessedItemName = name;
            State = state;
            Type = type;
        }
        public ProcessedItemViewModel(string name, ProcessedItemCategory type, ProcessedItemState state, string errorText) : this(name, type, state)
        {
            ErrorDescription = errorText;
        }


        #endregion

        public string ProcessedItemName
        {
            get => _processedItemName;
            private set => SetProperty(ref _processedItemName, value);
        }

        public ProcessedItemCategory Type
        {
            get => _type;
            private set => SetProperty(ref _type, value);
        }

        public ProcessedItemState State
        {
            get => _state;
            private set => SetProperty(ref _state, value);
        }

        public string ErrorDescription
        {
            get => _errorDescription;
            private set => SetProperty(ref _errorDescription, value);
        }

    }
}

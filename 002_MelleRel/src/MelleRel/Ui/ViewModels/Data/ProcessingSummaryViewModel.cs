using CommunityToolkit.Mvvm.ComponentModel;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Reporting.Enums;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MelleRel.Ui.ViewModels.Data
{
    internal class ProcessingSummaryViewModel : ObservableObject
    {
        #region fields

        private ObservableCollection<ProcessedItemViewModel> _processedItems;
        private string _processedTypeHeader;
        private ObservableCollection<ProcessedItemState> _availableStates;
        private ProcessedItemState _stateFilter;

        private Translator _translator;

        #endregion

        #region constructors

        public ProcessingSummaryViewModel(Translator translator, string processedTypeHeader)
        {
            _translator = translator;
            ProcessedItems = new ObservableCollection<ProcessedItemViewModel>();
            ProcessedTypeHeader = processedTypeHeader;
            AvailableStates = new ObservableCollection<ProcessedItemState>();
            AvailableStates.Add(ProcessedItemState.None);
            StateFilter = AvailableStates[0];
        }
        #endregion

        public string ProcessedTypeHeader
        {
            get => _processedTypeHeader;
            private set => SetProperty(ref _processedTypeHeader, value);
        }

        public string ProcessingSummaryHeader
        {
            get => _translator.GetTranslatedString("ExportDetailSummary", new string[] { NumberOfSuccessfulProcessedItems.ToString(), NumberOfProcessedItems.ToString() });
        }

        public ObservableCollection<ProcessedItemState> AvailableStates
        {
            get => _availableStates;
            private set => SetProperty(ref _availableStates, value);
        }

        public ProcessedItemState StateFilter
        {
            get => _stateFilter;
            set
            {
                SetProperty(ref _stateFilter, value);
                OnPropertyChanged("ProcessedItems");
            }
        }

        public ObservableCollection<ProcessedItemViewModel> ProcessedItems
        {
            get
            {
                List<ProcessedItemViewModel> filteredPis = _processedItems.ToList();
                if (!StateFilter.Equals(AvailableStates[0]))
                {
                    filteredPis = filteredPis.Where(pi => pi.State == StateFilter).ToList();
                }
                return new ObservableCollection<ProcessedItemViewModel>(filteredPis);
            }
            set
            {
                value.Select(pi => pi.State).Distinct().ToList().ForEach(s => AvailableStates.Add(s));
                SetProperty(ref _processedItems, value);
                OnPropertyChanged("ProcessingSummaryHeader");
            }
        }

        private int NumberOfProcessedItems
        {
            get => _processedItems.Count;
        }

        private int NumberOfSuccessfulProcessedItems
        {
            get => _processedItems.Count(pi => pi.State == ProcessedItemState.Succeded);
        }
    }
}

using CommunityToolkit.Mvvm.ComponentModel;
using MelleRel.DomainModel.Query;

namespace MelleRel.Ui.ViewModels.Data
{
    internal class QueryImportDataViewModel : ObservableObject
    {
        #region fields

        private QueryImportData _queryImportData;
        private bool _itemSelected;
        #endregion

        #region constructors

        public QueryImportDataViewModel(QueryImportData queryImportData)
        {
            _queryImportData = queryImportData;
        }

        #endregion

        public QueryImportData QueryData
        {
            get => _queryImportData;
        }

        public string QueryName
        {
            get => _queryImportData.QueryFromFile.Name;
        }

        public bool QueryExistsInWorkspace
        {
            get => _queryImportData.QueryExistsInWorkspace;
        }

        public bool ImportToWorkspace
        {
            get => _queryImportData.ImportToWorkspace;
            set
            {
                _queryImportData.ImportToWorkspace = value;
                OnPropertyChanged(nameof(ImportToWorkspace));
            }
        }

        public bool Selected
        {
            get => _itemSelected;
            set
            {
                _itemSelected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }
    }
}

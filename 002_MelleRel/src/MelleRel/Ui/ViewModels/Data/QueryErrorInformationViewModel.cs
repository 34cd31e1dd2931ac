namespace MelleRel.Ui.ViewModels.Data
{
    internal class QueryErrorInformationViewModel
    {
        public QueryErrorInformationViewModel(string queryName, string errorText)
        {
            QueryName = queryName;
            ErrorText = errorText;
        }

        public string QueryName
        {
            get;
            private set;
        }

        public string ErrorText
        {
            get;
            private set;
        }

    }
}

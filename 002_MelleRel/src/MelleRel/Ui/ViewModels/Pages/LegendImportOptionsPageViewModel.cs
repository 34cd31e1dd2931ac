/*
 * Wizard page holding the legend import options as bindable flags. Asking to delete existing
 * entries clears and disables the add-at-end option. The query import option is shown only when no
 * configuration is present in the shared use-case data. On leaving, all four flags are written to
 * the parent's use-case data, where the file page and the configuration summary page read them.
 */
namespace MelleRel.Ui.ViewModels.Pages
{
    #region Using Directives

    using System;
    using System.Threading.Tasks;

    using MelleRel.DomainModel;
    using MelleRel.Ui.Core;

    #endregion

    #region class Definition

    internal class LegendImportOptionsPageViewModel : WizardPageViewModel
    {
        #region Private Fields

        private readonly Translator _translator;

        private bool _deleteExistingLegendEntries;

        private bool _addNewEntriesAtEnd;

        private bool _displayOffForEmptyEntries;

        private bool _includeQueryImport;

        private bool _isAddEndEnabled;

        private bool _isIncludeQueryVislible;

        #endregion

        #region Constructors

        /// <summary>
        /// The initial values go through the setters, so the delete setter already enables
        /// add-at-end. It is then set to true explicitly.
        /// </summary>
        public LegendImportOptionsPageViewModel(Translator translator)
        {
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));

            ContentHeader = _translator.GetTranslatedString("LegendImportOptions");
            PageHeader = _translator.GetTranslatedString("LegendImportOptionsHeader");

            DeleteExistingLegendEntries = false;
            AddNewEntriesAtEnd = false;
            DisplayOffForEmptyEntries = false;
            IncludeQueryImport = false;
            IsAddEndEnabled = true;
        }


        #endregion

        #region Public Properties

        public bool DeleteExistingLegendEntries
        {
            get
            {
                return _deleteExistingLegendEntries;
            }

            // The side effects run before SetProperty and whether or not the value changed.
            // Example: setting true sets AddNewEntriesAtEnd to false and IsAddEndEnabled to false.
            // Setting false re-enables add-at-end but leaves it unchecked.
            set
            {
                if (value)
                {
                    AddNewEntriesAtEnd = false;
                }

                IsAddEndEnabled = !value;

                SetProperty(ref _deleteExistingLegendEntries, value);
            }
        }

        public bool AddNewEntriesAtEnd
        {
            get
            {
                return _addNewEntriesAtEnd;
            }

            set
            {
                SetProperty(ref _addNewEntriesAtEnd, value);
            }
        }

        public bool DisplayOffForEmptyEntries
        {
            get
            {
                return _displayOffForEmptyEntries;
            }

            set
            {
                SetProperty(ref _displayOffForEmptyEntries, value);
            }
        }

        public bool IncludeQueryImport
        {
            get
            {
                return _includeQueryImport;
            }

            set
            {
                SetProperty(ref _includeQueryImport, value);
            }
        }

        /// <summary>
        /// Tracks whether add-at-end may be edited; only the delete setter and the constructor
        /// change it.
        /// </summary>
        public bool IsAddEndEnabled
        {
            get
            {
                return _isAddEndEnabled;
            }

            set
            {
                SetProperty(ref _isAddEndEnabled, value);
            }
        }

        public bool IsIncludeQueryVislible
        {
            get
            {
                return _isIncludeQueryVislible;
            }

            set
            {
                SetProperty(ref _isIncludeQueryVislible, value);
            }
        }

        #endregion

        #region Public Methods

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            // The option is hidden once a Configuration entry exists, which the configuration
            // selection page adds when leaving.
            IsIncludeQueryVislible = !Parent.ContainsUseCaseRelatedData(UseCaseRelatedDataKey.Configuration);
            // No option combination is invalid, so Next is always allowed here.
            CanNavigateNext = true;
        }

        public override Task<bool> LeavingAsync()
        {
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.DeleteExistingLegendEntries, DeleteExistingLegendEntries);
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.AddNewEntriesAtEnd, AddNewEntriesAtEnd);
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.DisplayOffForEmptyEntries, DisplayOffForEmptyEntries);
            // LegendImportFileOptionPageViewModel reads this key to decide whether to show the
            // query file selector.
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.IncludeReferencedQueryImport, IncludeQueryImport);

            return base.LeavingAsync();
        }

        #endregion
    }

    #endregion
}

/*
 * Backs a wizard page where the user picks one or two files. Each file name setter acts only on a
 * real change: it logs the name, stores it in the parent wizard's use-case data under the key
 * given to the constructor, recomputes CanNavigateNext through CanProceed and raises the change
 * notification. The browse commands call virtual handlers that only log here, so derived pages
 * override them to open a dialog and assign the chosen name. The single-key constructor leaves
 * SecondaryBrowseCommand and the secondary key unset, so pages that show a second selector use the
 * two-key constructor.
 */
using CommunityToolkit.Mvvm.Input;
using MelleRel.Ui.Core;

namespace MelleRel.Ui.ViewModels.Pages.Base
{
    internal abstract class FilePageBaseViewModel : WizardPageViewModel
    {
        #region Private fields

        private string _primaryFileName;
        private string _secondaryFileName;
        private bool _hasSecondary;
        private string _secondFileControlHeader;
        /// <summary>
        /// Key under which the primary file name is passed to the parent's use-case data whenever
        /// it changes.
        /// </summary>
        private UseCaseRelatedDataKey _primaryFileKey;
        private UseCaseRelatedDataKey _secondaryFileKey;
        private bool _allowsQueryInputSelection;
        private string _querySelectionText;

        #endregion

        #region ctor

        /// <summary>
        /// The flag is assigned to AllowsQueryInputSelection, whose setter is private, so only the
        /// constructors decide whether the query checkbox is offered.
        /// </summary>
        protected FilePageBaseViewModel(UseCaseRelatedDataKey primaryFileKey, bool showQueryInputCheckbox = false)
        {
            _primaryFileKey = primaryFileKey;

            PrimaryBrowseCommand = new RelayCommand(OnBrowsePrimaryFile);

            AllowsQueryInputSelection = showQueryInputCheckbox;
        }

        /// <summary>
        /// Chains to the single-key constructor first, so the primary key, primary command and
        /// checkbox flag are set before the secondary key and command are added.
        /// </summary>
        protected FilePageBaseViewModel(UseCaseRelatedDataKey primaryFileKey, UseCaseRelatedDataKey secondaryFileKey, bool showQueryInputCheckbox = false)
           : this(primaryFileKey, showQueryInputCheckbox)
        {
            _secondaryFileKey = secondaryFileKey;

            SecondaryBrowseCommand = new RelayCommand(OnBrowseSecondaryFile);
        }

        #endregion

        #region Commands

        public IRelayCommand PrimaryBrowseCommand { get; set; }

        public IRelayCommand SecondaryBrowseCommand { get; set; }

        #endregion

        #region Public Properties

        public string PrimaryFileName
        {
            get => _primaryFileName;

            set
            {
                // The equality check stops a repeated assignment of the same path from logging,
                // storing the name again or raising a notification.
                if (_primaryFileName != value)
                {
                    _primaryFileName = value;

                    Log.Info($"[UserAction] User changed primary file to {_primaryFileName}");

                    Parent.AddUseCaseRelatedData(_primaryFileKey, _primaryFileName);
                    CanNavigateNext = CanProceed();
                    OnPropertyChanged(nameof(PrimaryFileName));
                }
            }
        }

        public string SecondaryFileName
        {
            get => _secondaryFileName;

            set
            {
                if (_secondaryFileName != value)
                {
                    _secondaryFileName = value;

                    Log.Info($"[UserAction] User changed secondary file to {_secondaryFileName}");

                    Parent.AddUseCaseRelatedData(_secondaryFileKey, _secondaryFileName);
                    CanNavigateNext = CanProceed();
                    OnPropertyChanged(nameof(SecondaryFileName));
                }
            }
        }

        public string SecondFileControlHeader
        {
            get => _secondFileControlHeader;
            protected set
            {
                _secondFileControlHeader = value;
                OnPropertyChanged(nameof(SecondFileControlHeader));
            }
        }

        public bool HasSecondFileSelector
        {
            get => _hasSecondary;
            // This setter has no equality check, so every assignment recomputes CanNavigateNext.
            // Turning the second selector on while the secondary name is empty blocks navigation
            // at once.
            set
            {
                _hasSecondary = value;
                CanNavigateNext = CanProceed();
                OnPropertyChanged(nameof(HasSecondFileSelector));
            }
        }

        public bool AllowsQueryInputSelection
        {
            get => _allowsQueryInputSelection;
            private set => SetProperty(ref _allowsQueryInputSelection, value);
        }

        public string QuerySelectionText
        {
            get => _querySelectionText;
            set => SetProperty(ref _querySelectionText, value);
        }

        #endregion

        protected UseCaseRelatedDataKey PrimaryFileKey => _primaryFileKey;
        protected UseCaseRelatedDataKey SecondaryFileKey => _secondaryFileKey;

        #region Protected methods

        protected virtual void OnBrowsePrimaryFile()
        {
            Log.Info("[UserAction] User browses for primary file.");
        }

        protected virtual void OnBrowseSecondaryFile()
        {
            Log.Info("[UserAction] User browses for secondary file.");
        }

        /// <summary>
        /// The primary name must be non-empty, and the secondary name counts only while
        /// HasSecondFileSelector is true. Example: primary "a.xml", selector on and secondary null
        /// gives false; switching the selector off makes the same state true.
        /// </summary>
        protected bool CanProceed()
        {
            var result = !string.IsNullOrEmpty(PrimaryFileName);
            if (HasSecondFileSelector)
            {
                result &= !string.IsNullOrEmpty(SecondaryFileName);
            }

            return result;
        }

        #endregion
    }
}

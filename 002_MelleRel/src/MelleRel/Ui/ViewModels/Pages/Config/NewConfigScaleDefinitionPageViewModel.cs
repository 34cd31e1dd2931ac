/*
 * Edits the list of scale ranges, each with from and to values and line, text and point factors,
 * for the import configuration built by the wizard. The page starts with one default range from 1
 * to 1000. Entering replaces the list with the stored configuration's ranges when it has any.
 * Leaving writes the list back, stores the configuration in the parent's use-case data and empties
 * the page list. Each item's change notification runs validation: the range must satisfy the range
 * specification combined with one built from all other ranges, and its factors the factor
 * specification. A failure sets the warning text and disables Next, and item handlers are detached
 * on removal, clearing and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;

namespace MelleRel.Ui.ViewModels.Pages.Config
{
    /// <summary>
    /// ViewModel for new config scale definition wizard page
    /// </summary>
    internal class NewConfigScaleDefinitionPageViewModel : WizardPageViewModel, IDisposable
    {
        #region ctor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="translator">The configured <see cref="Translator"/></param>
        /// <exception cref="ArgumentNullException">When one of the provided arguments is null</exception>
        public NewConfigScaleDefinitionPageViewModel(Translator translator)
        {
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));
            AddingAdditionalCommand = new RelayCommand(() => OnAddAdditionalScaleConfiguration());
            RemoveSelectedCommand = new RelayCommand(() => OnRemoveSelectedScaleConfiguration());
            ScaleRanges = new ObservableCollection<ScaleConfigurationViewModel>();
            // CreateNewRangeConfiguration(0) yields FromValue 1 and ToValue 1000, so the list is
            // never empty at start.
            ScaleRanges.Add(CreateNewRangeConfiguration(0));
        }
        #endregion


        #region Methods

        #region Base methods

        /// <inheritdoc/>
        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();            
            // The configuration is expected under this key, as stored by the name page when it was
            // left.
            _configuration = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);

            if (_configuration.ScaleRanges.Any())
            {
                // When the configuration has no ranges, the items already on the page stay, such
                // as the single default range on the first visit.
                RemoveAllObjectFromScaleRanges();
                foreach (ScaleRangeConfiguration scaleRangeConfiguration in _configuration.ScaleRanges)
                {
                    ScaleRanges.Add(GetViewModel(scaleRangeConfiguration));
                }
            }
        }

        /// <inheritdoc/>
        public override Task<bool> LeavingAsync()
        {
            _configuration.ScaleRanges.Clear();
            // The stored ranges are replaced by the items' configurations in list order.
            _configuration.ScaleRanges.AddRange(ScaleRanges.Select(s => s.ScaleConfiguration));
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Configuration, _configuration);
            // Emptying the list also detaches its handlers; EnteringAsync rebuilds the items from
            // the stored configuration on return.
            RemoveAllObjectFromScaleRanges();
            return base.LeavingAsync();
        }

        #endregion

        #region Scale range methods

        /// <summary>
        /// The item itself is left out of the other ranges by reference. The range and combined
        /// checks run before the factor check, so only one warning shows at a time and its text
        /// includes this item's from and to values.
        /// </summary>
        private bool ValidateScaleRangeChanges(ScaleConfigurationViewModel scaleConfigurationViewModel)
        {
            bool validationResult = false;
            List<ScaleRangeConfiguration> scaleRangeConfigurations = 
                ScaleRanges 
                .Where(sr => sr != scaleConfigurationViewModel)
                .Select(sr => sr.ScaleConfiguration)
                .ToList();

            var validRangeSpec = new ValidRangeSpecification();
            var validRangeFactorSpec = new ValidRangeFactorSpecification();
            var relatedValidRangeSpec = new NoOverlappingScaleRangeSpecification(scaleRangeConfigurations);
            if (!validRangeSpec.And(relatedValidRangeSpec).IsSatisfiedBy(scaleConfigurationViewModel.ScaleConfiguration))
            {
                CanNavigateNext = false;                
                WarningText = _translator.GetTranslatedString("NewConfigScaleRangeValidationWarning", 
                    scaleConfigurationViewModel.FromValue.ToString(), scaleConfigurationViewModel.ToValue.ToString());
            }
            else if (!validRangeFactorSpec.IsSatisfiedBy(scaleConfigurationViewModel.ScaleConfiguration))
            {
                CanNavigateNext = false;
                WarningText = _translator.GetTranslatedString("NewConfigScaleRangeFactorValidationWarning");
            }
            else
            {
                CanNavigateNext = true;
                WarningText = null;
                validationResult = true;
            }
            return validationResult;
        }

        private void OnRemoveSelectedScaleConfiguration()
        {
            // The ToList snapshot allows removing items from the collection inside the loop; the
            // count check keeps one item, e.g. with three items all selected, two are removed and
            // the last remains.
            foreach (var selectedItemToRemove in ScaleRanges.Where(x => x.IsSelected).ToList())
            {
                if (ScaleRanges.Count > 1) // At least one must be available
                {
                    RemoveScaleRangeItem(selectedItemToRemove);
                }
            }
            // Removing a range can resolve or leave a conflict among the remaining ones, so all
            // are checked again.
            RevalidateConfiguration();
        }

        /// <summary>
        /// Stops at the first invalid item so its warning and disabled Next remain; if all pass,
        /// the last call leaves Next enabled and the warning cleared. An empty list changes
        /// nothing.
        /// </summary>
        private void RevalidateConfiguration()
        {
            foreach (var scaleRange in ScaleRanges)
            {
                bool isValid = ValidateScaleRangeChanges(scaleRange);
                if (!isValid)
                    return;
            }
        }

        /// <summary>
        /// Add new range configuration with defined from and to values
        /// </summary>
        private void OnAddAdditionalScaleConfiguration()
        {
            // The new range starts right after the highest to value, e.g. ranges ending at 1000
            // and 5000 lead to a new range from 5001 to 6000.
            if (ScaleRanges.Any())
            {
                int newFromValue = ScaleRanges.Max(x => x.ToValue);
                ScaleRanges.Add(CreateNewRangeConfiguration(newFromValue));
            }            
        }

        private ScaleConfigurationViewModel CreateNewRangeConfiguration(int newFromValue)
        {
            // New ranges start with each factor set to 1 and span 1000 values after newFromValue.
            var newScaleFactors = new ScaleFactors { LineFactor = 1, TextFactor = 1, PointFactor = 1 };
            var scaleRangeConfiguration = new ScaleRangeConfiguration()
            {
                FromValue = newFromValue + 1,
                ToValue = newFromValue + 1000,
                ScaleFactors = newScaleFactors
            };
            return GetViewModel(scaleRangeConfiguration);
        }

        private ScaleConfigurationViewModel GetViewModel(ScaleRangeConfiguration scaleRangeConfiguration)
        {
            var vm = new ScaleConfigurationViewModel(scaleRangeConfiguration);
            // This subscription drives validation for the item; RemoveAllObjectFromScaleRanges and
            // RemoveScaleRangeItem remove it again.
            vm.PropertyChanged += OnPropertyItemChanged;
            return vm;
        }

        private void RemoveAllObjectFromScaleRanges()
        {
            foreach (var scaleRange in ScaleRanges)
            {
                scaleRange.PropertyChanged -= OnPropertyItemChanged;
            }
            ScaleRanges.Clear();
        }

        private void RemoveScaleRangeItem(ScaleConfigurationViewModel scaleRangeToRemove)
        {
            scaleRangeToRemove.PropertyChanged -= OnPropertyItemChanged;
            ScaleRanges.Remove(scaleRangeToRemove);
        }
        #endregion

        /// <summary>
        /// An invalid change keeps that item's warning; a valid one revalidates all items, since
        /// fixing this range can leave or clear conflicts with others.
        /// </summary>
        private void OnPropertyItemChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender != null)
            {
                if (sender is ScaleConfigurationViewModel changedItem)
                {
                    bool isValid = ValidateScaleRangeChanges(changedItem);
                    if (isValid)
                    {
                        RevalidateConfiguration();
                    }

                }
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// The disposedValue flag turns repeated calls into no-ops; disposing detaches all item
        /// handlers and empties the list.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (ScaleRanges != null)
                    {
                        RemoveAllObjectFromScaleRanges();                        
                    }
                }
                disposedValue = true;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties

        public ObservableCollection<ScaleConfigurationViewModel> ScaleRanges
        {
            get { return _scaleConfigurations; }
            set { SetProperty(ref _scaleConfigurations, value); }
        }

        public IRelayCommand AddingAdditionalCommand { get; set; }

        public IRelayCommand RemoveSelectedCommand { get; set; }

        #endregion

        #region Data members

        private readonly Translator _translator;

        private ImportConfiguration _configuration;

        private ObservableCollection<ScaleConfigurationViewModel> _scaleConfigurations;

        private bool disposedValue;

        #endregion
    }
}

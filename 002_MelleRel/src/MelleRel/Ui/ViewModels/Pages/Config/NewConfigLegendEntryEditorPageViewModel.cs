/*
 * A wizard page for editing legend entries in bulk. On entry the configuration manager builds the
 * entries from the configuration's legend file and its saved entry configurations, and each entry
 * is wrapped in a view model subscribed to OnItemPropertyChanged. That handler blocks forward
 * navigation while the edited entry has legal states but none of them is selected. It also copies
 * Import, Display or the legal-state selection from the edited entry to every other selected
 * entry. On leaving, the entries are saved back into the shared configuration, then unsubscribed,
 * disposed and cleared.
 */
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
namespace MelleRel.Ui.ViewModels.Pages.Config
{
    internal class NewConfigLegendEntryEditorPageViewModel : WizardPageViewModel, IDisposable
    {
        #region class members
        private readonly IConfigurationManager _configurationManager;
        private readonly Translator _translator;

        private ImportConfiguration _configuration;
        /// <summary>
        /// Null until the first entry; EnteringAsync replaces it with a new collection on every
        /// visit.
        /// </summary>
        private ObservableCollection<LegendEntryConfigurationViewModel> _legendEntries;
        #endregion


        #region c'tor
        public NewConfigLegendEntryEditorPageViewModel(IConfigurationManager configurationManager, Translator translator)
        {
            _configurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));
        }
        #endregion

        #region public interface
        public ObservableCollection<LegendEntryConfigurationViewModel> LegendEntryConfigurationItems
        {
            get { return _legendEntries; }
            // Raises the change notification so the view rebinds to the new collection assigned in
            // EnteringAsync.
            set { _legendEntries = value; OnPropertyChanged(); }
        }

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();
            _configuration = Parent.GetUseCaseRelatedData<ImportConfiguration>(UseCaseRelatedDataKey.Configuration);

            // Each composed entry goes through CreateViewModel, so every item is already
            // subscribed to OnItemPropertyChanged when it enters the collection.
            List<LegendEntryConfigurationViewModel> legendEntries = _configurationManager.ComposeLegendEntryConfiguration(_configuration.LegendFile, _configuration.LegendEntryConfigurations)
                .Select(le => CreateViewModel(le))
                .ToList();

            LegendEntryConfigurationItems = new ObservableCollection<LegendEntryConfigurationViewModel>(legendEntries);
        }

        public override Task<bool> LeavingAsync()
        {
            // Entries must be read before RemoveAllExistingItems disposes and clears them.
            SaveConfigurationChanges();
            RemoveAllExistingItems();
            return base.LeavingAsync();
        }
        #endregion

        #region private helper
        private void RemoveAllExistingItems()
        {
            foreach (LegendEntryConfigurationViewModel item in LegendEntryConfigurationItems)
            {
                // The handler is detached before disposal, so the page no longer reacts to the
                // discarded item.
                item.PropertyChanged -= OnItemPropertyChanged;
                item.Dispose();
            }
            LegendEntryConfigurationItems.Clear();
        }

        private void SaveConfigurationChanges()
        {
            // Replaces the stored list with one configuration per displayed item, in display
            // order.
            _configuration.LegendEntryConfigurations = LegendEntryConfigurationItems.Select(vm => vm.GetLegendEntryConfiguration()).ToList();

            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Configuration, _configuration);
        }

        private bool disposedValue;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The collection is only created on entry, so disposing a page that was never
                    // entered skips the item loop.
                    if (this.LegendEntryConfigurationItems != null)
                        foreach (LegendEntryConfigurationViewModel item in this.LegendEntryConfigurationItems)
                        {
                            item.PropertyChanged -= OnItemPropertyChanged;
                            item.Dispose();
                        }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Wraps one entry and subscribes the page to its changes; the subscription is removed in
        /// RemoveAllExistingItems or Dispose.
        /// </summary>
        private LegendEntryConfigurationViewModel CreateViewModel(LegendEntryConfiguration le)
        {
            LegendEntryConfigurationViewModel viewModel = new LegendEntryConfigurationViewModel(_translator, le);
            viewModel.PropertyChanged += OnItemPropertyChanged;

            return viewModel;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignore isSelected prop changes
            if (e.PropertyName == nameof(LegendEntryConfigurationViewModel.IsSelected))
                return;

            // Changes to IsSelected itself have already returned above, so they never run
            // validation or propagation.
            LegendEntryConfigurationViewModel senderItem = sender as LegendEntryConfigurationViewModel;

            // Validate that at least one state is selected
            if (senderItem.LegalStates.Any())
            {
                // If an entry has three legal states and all are deselected, the warning is shown,
                // Next is disabled, and the method returns before anything is copied to other
                // items. An entry with no legal states skips this check.
                if (senderItem.LegalStates.All(ls => ls.IsSelected == false))
                {
                    WarningText = this._translator.GetTranslatedString("NewConfigTemplateEntryMinimumStateWarning");
                    Parent.CanNavigateNext = false;
                    return;
                }
            }

            // Reached when the sender has no legal states or at least one of them is selected.
            WarningText = null;
            Parent.CanNavigateNext = true;


            // Check if the sender item affects any other item, only apply to selected ones
            if (senderItem?.IsSelected == true)
            {
                // Changes are copied only when the edited item is itself selected. For example,
                // with A, B and C selected, toggling A's Import sets B and C to A's value. The
                // target list is snapshotted with ToList before the loop.
                if (e.PropertyName == nameof(LegendEntryConfigurationViewModel.Import))
                {
                    // Select all other items as well
                    foreach (LegendEntryConfigurationViewModel le in LegendEntryConfigurationItems.Where(le => le.IsSelected && le != senderItem).ToList())
                    {
                        // Each target is unsubscribed while its value is set, so its own
                        // PropertyChanged does not re-enter this handler and copy values back. It
                        // is resubscribed straight afterwards.
                        le.PropertyChanged -= OnItemPropertyChanged;
                        le.Import = senderItem.Import;
                        le.PropertyChanged += OnItemPropertyChanged;
                    }
                }
                else if (e.PropertyName == nameof(LegendEntryConfigurationViewModel.Display))
                {
                    // Select all other items as well
                    foreach (LegendEntryConfigurationViewModel le in LegendEntryConfigurationItems.Where(le => le.IsSelected && le != senderItem).ToList())
                    {
                        // The same detach, set and reattach pattern as for Import, here for
                        // Display.
                        le.PropertyChanged -= OnItemPropertyChanged;
                        le.Display = senderItem.Display;
                        le.PropertyChanged += OnItemPropertyChanged;
                    }
                }
                else if (e.PropertyName == nameof(LegendEntryConfigurationViewModel.SelectedStatesHeader))
                {
                    // Select all other items as well

                    // e.Sender is the updated item
                    // so, get all selected legalStates from all other selected items
                    foreach (LegendEntryConfigurationViewModel le in LegendEntryConfigurationItems.Where(le => le.IsSelected && le != senderItem).ToList())
                    {
                        // Each target's states are matched to the sender's by State. First
                        // requires the sender to have a state with every State value found in the
                        // target.
                        le.PropertyChanged -= OnItemPropertyChanged;

                        foreach (LegalStateViewModel stateViewModel in le.LegalStates)
                            stateViewModel.IsSelected = senderItem.LegalStates.First(ls => ls.State == stateViewModel.State).IsSelected;

                        le.PropertyChanged += OnItemPropertyChanged;
                    }
                }
            }
        }
        #endregion
    }
}

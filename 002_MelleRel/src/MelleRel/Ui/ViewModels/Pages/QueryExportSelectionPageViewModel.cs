using MelleRel.Common;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using Microsoft.Xaml.Behaviors.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Exception = MelleRel.Common.Exception;

namespace MelleRel.Ui.ViewModels.Pages
{
    /// <summary>
    /// The selection page for a query export.
    /// Inherits from <see cref="WizardPageViewModel"/>.
    /// </summary>
    /// <remarks>
    /// Commands:
    /// - QueryExportSelectionPage.xaml:Command => <see cref="SelectionChangedCommand"/>
    /// </remarks>
    /// <seealso cref="WizardPageViewModel" />
    /// <seealso cref="QueryExportSelectionPage" />
    /// <seealso cref="QueryExportSelectionPageViewModel" />
    internal class QueryExportSelectionPageViewModel : WizardPageViewModel
    {
        /// <summary>
        /// Selection page for a query export. The selected names are kept up to date from the
        /// ListBox add and remove events rather than read from the view.
        /// </summary>
        private readonly ILegendManager _legendManager;

        // Holds all query names which will be displayed in the view.
        private List<string> _allAvailableQueryNames;
        private readonly List<string> _selectedQueryNames;
        /// <summary>
        /// True only between entering and leaving. Selection events outside that window leave
        /// _selectedQueryNames unchanged.
        /// </summary>
        private bool _doModify;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryExportSelectionPageViewModel" /> class.
        /// </summary>
        /// <param name="legendManager">The <see cref="ILegendManager"/>.</param>
        /// <exception cref="System.ArgumentNullException">legendManager is null</exception>
        public QueryExportSelectionPageViewModel(ILegendManager legendManager)
        {
            _legendManager = legendManager ?? throw new System.ArgumentNullException(nameof(legendManager));
            _allAvailableQueryNames = new List<string>();
            // The same list instance is handed to the use-case data on leaving. Later changes
            // after re-entry therefore also change the stored list.
            _selectedQueryNames = new List<string>();
            SelectionChangedCommand = new ActionCommand(OnItemSelected);
        }

        /// <summary>
        /// Gets the all available query names.
        /// </summary>
        /// <value>
        /// The Query names.
        /// </value>
        public List<string> AllAvailableQueryNames
        {
            get => _allAvailableQueryNames;
            set => SetProperty(ref _allAvailableQueryNames, value);
        }

        /// <summary>
        /// Gets the selection changed command.
        /// Command will call <see cref="OnItemSelected" />
        /// Used by <see cref="WizardPageViewModel"/>
        /// Commands:
        /// - QueryExportSelectionPage.xaml:Command => <see cref="SelectionChangedCommand" />
        /// </summary>
        /// <value>
        /// The command called.
        /// </value>
        public ActionCommand SelectionChangedCommand { get; private set; }

        /// <summary>
        /// Is called when the page is entering.
        /// Will load <see cref="AllAvailableQueryNames" /> data for the view by <see cref="ILegendManager.GetAllAvailableQueryNames()" /> and set <see cref="_doModify" /> to true.
        /// </summary>
        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();
            // The list is replaced before _doModify is set. Selection events caused by replacing
            // the items source are therefore ignored.
            AllAvailableQueryNames = _legendManager.GetAllAvailableQueryNames();
            _doModify = true;
        }

        /// <summary>
        /// Is called when the page is leaving.
        /// Will add all <see cref="_selectedQueryNames" /> to <see cref="WizardViewModel.UseCaseRelatedData" /> and set <see cref="_doModify" /> to false.
        /// </summary>
        public override Task<bool> LeavingAsync()
        {
            Log.Info($"[UserAction] Selected {_selectedQueryNames.Count} queries to export.");
            // Turned off before storing, so deselection events raised while the view is left do
            // not alter the list.
            _doModify = false;

            // Hands over the list itself, not a copy.
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.QueryNameSelection, _selectedQueryNames);
            return base.LeavingAsync();
        }

        /// <summary>
        /// Called when any <see cref="ListBox" /> is called.
        /// Will add/remove all selected queries to <see cref="_selectedQueryNames" /> if <see cref="_doModify" /> is true.
        /// After the selection, will update <see cref="WizardPageViewModel.CanNavigateNext" /> to true when <see cref="_selectedQueryNames" /> is not empty.
        /// </summary>
        /// <param name="eventArgs">The <see cref="SelectionChangedEventArgs" />.</param>
        private void OnItemSelected(object eventArgs)
        {
            if (eventArgs is SelectionChangedEventArgs args && _doModify)
            {
                foreach (var item in args.AddedItems)
                {
                    // Non-string and empty items are skipped.
                    if (item is string queryName && !string.IsNullOrEmpty(queryName))
                    {
                        Log.Debug($"[UserAction] Selected {queryName}.");
                        // There is no duplicate check. A name added twice appears twice, and
                        // Remove drops only its first occurrence.
                        _selectedQueryNames.Add(queryName);
                    }
                }

                foreach (var item in args.RemovedItems)
                {
                    if (item is string queryName && !string.IsNullOrEmpty(queryName))
                    {
                        Log.Debug($"[UserAction] Unselected {queryName}.");
                        _selectedQueryNames.Remove(queryName);
                    }
                }
            }

            // Runs even for ignored events. For example, selecting A and B and then deselecting A
            // leaves 1 name, so Next stays enabled.
            CanNavigateNext = _selectedQueryNames.Count > 0;
        }
    }
}

/*
 * Wizard page where the user picks a stored import configuration and an import scale. On entry it
 * loads headers, the storage location and the object query assignments from the configuration
 * manager. Any ConfigurationException is reported in a message box instead of being thrown.
 * Changes to the scale or the selected configuration are checked against the specification and the
 * configuration manager, which sets or clears WarningText. Next stays disabled while a warning is
 * shown, no configuration is chosen, or the scale is not above the lower bound. On leaving, the
 * configuration, scale and assignments are stored in the parent's use-case data for the summary
 * page.
 */
namespace MelleRel.Ui.ViewModels.Pages
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows;

    using MelleRel.DomainModel;
    using MelleRel.Manager.Interfaces;
    using MelleRel.Ui.Adapter;
    using MelleRel.Ui.Core;
    using MelleRel.Ui.ViewModels.Pages.Base;

    using MelleRel.Common;
    using MelleRel.Common.Specification;

    #endregion

    #region class Definition

    internal class ImportLegendConfigSelectionPageViewModel : LegendConfigSelectionBasePageViewModel
    {
        #region Private Fields

        /// <summary>
        /// Lower bound for the scale, and the base of the default scale: 1 * 1000 gives 1000 on
        /// each entry.
        /// </summary>
        private const int LowerOutOfRangeValueForScale = 1; //cannot smaller than this value

        /// <summary>
        /// Built once from the lower bound; both the scale setter and the property-change handler
        /// test scales against it.
        /// </summary>
        private readonly ISpecification _mustBeGreaterThanSpecification;

        private readonly IMessageBoxAdapter _messageBoxAdapter;

        #region Fields for public properties

        private int _importScale;

        #endregion

        /// <summary>
        /// Starts as an empty list, so if loading fails on entry, an empty list rather than null is
        /// handed on when leaving.
        /// </summary>
        private List<DomainModel.Legend.Configuration.ObjectQueryAssignments> _objectQueryAssignmentConfigurations;

        #region Fields for public properties

        private LegalStateAbbreviation _selectedLegalStateAbbreviation;

        #endregion

        #endregion

        #region Constructors

        public ImportLegendConfigSelectionPageViewModel(IConfigurationManager configurationManager, Translator translator, IMessageBoxAdapter messageBoxAdapter)
            : base(configurationManager, translator)
        {
            // Created before any property can change, because the property-change override below
            // reads this specification.
            _mustBeGreaterThanSpecification = new MustBeGreaterThanSpecification(LowerOutOfRangeValueForScale);

            _messageBoxAdapter = messageBoxAdapter ?? throw new ArgumentNullException(nameof(messageBoxAdapter));
            _objectQueryAssignmentConfigurations = new List<DomainModel.Legend.Configuration.ObjectQueryAssignments>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Base entry runs first. If the configuration manager throws part-way, the remaining
        /// assignments in the try block are skipped, the message box is shown, and entry continues.
        /// The scale is reset to the default of 1000 afterwards whether or not loading succeeded,
        /// so a scale chosen on an earlier visit does not survive re-entry.
        /// </summary>
        public override async Task EnteringAsync()
        {
            try
            {
                await base.EnteringAsync();

                PageHeader = Translator.GetTranslatedString("ImportByConfigConfigSelectionHeader");
                ContentHeader = Translator.GetTranslatedString("ImportByConfigConfigSelectionSubHeader");
                StorageLocation = ConfigurationManager.DefaultStorageLocation;
                // Replaces the list created in the constructor; the result is passed on unchanged
                // when leaving.
                _objectQueryAssignmentConfigurations = ConfigurationManager.GetObjectQueryAssignments();
            }
            catch (MelleRel.Common.ConfigurationException ex)
            {
                // The exception's error code, as a string, is the translation key, and its
                // parameters fill the message.
                var errorMessage = Translator.GetTranslatedString(ex.ErrorCode.ToString(), ex.Parameters);
                var caption = Translator.GetTranslatedString("ConfigurationDataLoadingMessageErrorHeader");
                _messageBoxAdapter.Show(errorMessage, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }

            //Set default value for import scale
            ImportScaleToValue = LowerOutOfRangeValueForScale * 1000;
        }

        /// <summary>
        /// The keys written here are the ones ImportLegendConfigSummaryPageViewModel reads to run
        /// the import. They are stored before base.LeavingAsync runs.
        /// </summary>
        public override Task<bool> LeavingAsync()
        {
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.Configuration, SelectedConfiguration);
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.ImportScaleToValue, ImportScaleToValue);
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.ObjectQueryAssignments, _objectQueryAssignmentConfigurations);

            return base.LeavingAsync();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Filled from the selected configuration in the property-change override rather than by a
        /// separate lookup.
        /// </summary>
        public LegalStateAbbreviation SelectedLegalStateAbbreviation
        {
            get
            {
                return _selectedLegalStateAbbreviation;
            }

            set
            {
                SetProperty(ref _selectedLegalStateAbbreviation, value);
            }
        }

        /// <summary>
        /// Only a real change does any work. The warning is set or cleared first, and the value is
        /// stored even when it fails the specification. The change notification then reaches the
        /// override below, which may replace that warning with a configuration warning.
        /// </summary>
        public int ImportScaleToValue
        {
            get
            {
                return _importScale;
            }

            set
            {
                if (_importScale != value)
                {
                    if (!_mustBeGreaterThanSpecification.IsSatisfiedBy(value))
                    {
                        // The lower bound is passed as the text argument of the translated
                        // warning.
                        WarningText = Translator.GetTranslatedString("ImportByConfigScaleValueWarning", $"{LowerOutOfRangeValueForScale}");
                    }
                    else
                    {
                        WarningText = null;
                    }

                    _importScale = value;
                    // Raises the notification that the OnPropertyChanged override below reacts to,
                    // so validation and the Next state follow every scale change.
                    OnPropertyChanged(nameof(ImportScaleToValue));
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Runs for every property notification. Whenever it runs, the navigation flag is
        /// recomputed at the end. The configuration check only runs if the current scale passes the
        /// specification and the change was to the scale or the selected configuration. Example: a
        /// valid configuration is selected while the scale is 1000. WarningText is then cleared,
        /// and Next depends on the base result alone.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (_mustBeGreaterThanSpecification.IsSatisfiedBy(ImportScaleToValue))
            {
                if (e.PropertyName == nameof(ImportScaleToValue) || e.PropertyName == nameof(SelectedConfiguration))
                {
                    //Handling how the legal state abbreviation field is filled
                    if (SelectedConfiguration != null)
                    {
                        // The abbreviation is overwritten whenever the scale or selection changes,
                        // so a manual edit is replaced by the configuration's value.
                        SelectedLegalStateAbbreviation = SelectedConfiguration.UsedLegalStateAbbreviation;

                        //Check if all object query assignments are present in the configuration
                        if (!ConfigurationManager.IsValidConfiguration(SelectedConfiguration))
                        {
                            // This warning blocks Next, because UpdateCanNavigateNext requires
                            // WarningText to be null or empty.
                            WarningText = Translator.GetTranslatedString("ImportByConfigInvalidConfigurationWarning");
                        }
                        else
                        {
                            WarningText = null;
                        }
                    }
                }
            }

            UpdateCanNavigateNext();
        }

        /// <summary>
        /// The base result is combined with this page's rules; all must hold. Example: base allows
        /// Next, a configuration is selected, the scale is 1000 and there is no warning, so Next is
        /// enabled. A scale of 1 fails the greater-than check and disables it.
        /// </summary>
        protected override void UpdateCanNavigateNext()
        {
            base.UpdateCanNavigateNext();

            if (CanNavigateNext
                && SelectedConfiguration != null
                && ImportScaleToValue > LowerOutOfRangeValueForScale
                && string.IsNullOrEmpty(WarningText))
            {
                CanNavigateNext = true;
            }
            else
            {
                CanNavigateNext = false;
            }
        }

        #endregion
    }

    #endregion
}

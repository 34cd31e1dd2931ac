/*
 * Collects the legend export options: visible legends only, include referenced queries, create a
 * template for AV entries, and a legal-state abbreviation chosen from a list. Entering the page
 * resets the three checkboxes to their defaults. Each property change recomputes whether Next is
 * allowed. Leaving the page writes the choices into the parent's use-case data, where later pages
 * such as the legend file page read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using MelleRel.DomainModel;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.Core;
using MelleRel.Ui.Navigation;

namespace MelleRel.Ui.ViewModels.Pages
{
    internal class LegendExportOptionsPageViewModel : WizardPageViewModel
    {
        private readonly Translator _translator;

        private bool _visibleOnly;
        private bool _includeQueries;
        private bool _createTemplateForAvEntries;

        private List<LegalStateAbbreviation> _legalStateAbbreviations;
        private LegalStateAbbreviation _selectedLegalStateAbbreviation;

        public LegendExportOptionsPageViewModel(Translator translator)
        {
            _translator = translator ?? throw new ArgumentNullException(nameof(translator));

            // The abbreviation list is built once per page instance and exposed read-only through
            // LegalStateAbbreviations.
            _legalStateAbbreviations = LegalStateAbbreviation.ModelLanguageSpecificAbbreviations();
        }

        public bool ExportOnlyVisibleLegends
        {
            get => _visibleOnly;
            set => SetProperty(ref _visibleOnly, value);
        }

        public bool IncludeReferencedQueries
        {
            get => _includeQueries;
            set => SetProperty(ref _includeQueries, value);
        }

        public bool CreateTemplateForAvEntries
        {
            get => _createTemplateForAvEntries;
            set => SetProperty(ref _createTemplateForAvEntries, value);
        }

        public List<LegalStateAbbreviation> LegalStateAbbreviations => _legalStateAbbreviations;

        public LegalStateAbbreviation SelectedLegalStateAbbreviation
        {
            get => _selectedLegalStateAbbreviation;
            set => SetProperty(ref _selectedLegalStateAbbreviation, value);
        }

        public override async Task EnteringAsync()
        {
            await base.EnteringAsync();

            ContentHeader = _translator.GetTranslatedString("LegendExportOptions");
            PageHeader = _translator.GetTranslatedString("LegendExportOptionsHeader");

            // These defaults are applied on every entry, so checkbox choices from an earlier visit
            // are overwritten. The selected abbreviation is not reset.
            ExportOnlyVisibleLegends = false;
            IncludeReferencedQueries = true;
            CreateTemplateForAvEntries = true;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The method returns early before the page is attached to a Parent.
            if (Parent is null)
            {
                return;
            }

            // With the template option on and no abbreviation chosen, Next is disabled. As soon as
            // an abbreviation is picked or the option is turned off, Next is enabled again.
            if (CreateTemplateForAvEntries && SelectedLegalStateAbbreviation is null)
            {
                CanNavigateNext = false;
            }
            else
            {
                CanNavigateNext = true;
            }

            base.OnPropertyChanged(e);
        }

        public override Task<bool> LeavingAsync()
        {
            // The three boolean options are always stored.
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.IncludeReferencedQueryExport, IncludeReferencedQueries);
            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.ExportOnlyVisibleLegends, ExportOnlyVisibleLegends);

            Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.CreateTemplateForAvEntries, CreateTemplateForAvEntries);

            // The abbreviation is written only when one is selected. Otherwise nothing is written
            // under LegalAbbreviations.
            if (SelectedLegalStateAbbreviation is not null)
            {
                Parent.AddUseCaseRelatedData(UseCaseRelatedDataKey.LegalAbbreviations, SelectedLegalStateAbbreviation);
            }

            return base.LeavingAsync();
        }
    }
}

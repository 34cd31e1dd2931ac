/*
 * Tests of the rules the configuration jobs depend on, each checked in isolation. The scale page
 * is checked through CanNavigateNext and WarningText after one range has been edited. The import's
 * selection page is checked for refusing a configuration that lacks an entry or a language. The
 * template expansion is called straight on IAvTemplateConverter, which is resolved from the
 * command's service container. The fixtures from ConfigurationJobTests are reused through a static
 * using.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Enums;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.ViewModels;
using MelleRel.Ui.ViewModels.Pages;
using MelleRel.Ui.ViewModels.Pages.Config;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static NorbemexPro.Tests.LegendManager.ConfigurationJobTests;

namespace NorbemexPro.Tests.LegendManager
{
    /// <summary>
    /// The rules that the configuration jobs rest on: the scale ranges and their factors, the validity of a
    /// configuration for the import, and the expansion of the template entries per legal state.
    /// </summary>
    public class ConfigurationRuleTests
    {
        /// <summary>
        /// The rows test a start of 0, a start equal to the end, an end of 1001, a line factor of
        /// 0, and finally a valid range from 1 to 999 with factor 2.
        /// </summary>
        [Theory]
        [InlineData(0, 1000, 1, "is not valid")]
        [InlineData(500, 500, 1, "is not valid")]
        [InlineData(1, 1001, 1, "is not valid")]
        [InlineData(1, 1000, 0, "must be greater than 0")]
        [InlineData(1, 999, 2, null)]
        public async Task AScaleRangeMustStartAtOneAtLeastBelowItsEndOverlapNoOtherAndHavePositiveFactors(
            int from, int to, double lineFactor, string warning)
        {
            var host = new Host();
            var wizard = await host.OpenAsync<CreateConfigurationWizardViewModel>(host.Start().CreateConfigurationCommand);
            var namePage = (NewConfigNamePageViewModel)wizard.CurrentPageViewModel;
            namePage.ConfigurationName = "Gemeinde";
            namePage.SelectedLegalStateAbbreviation = namePage.LegalStateAbbreviations[0];
            var scalePage = await Host.NextAsync<NewConfigScaleDefinitionPageViewModel>(wizard);
            // A second range is added before the first is edited, so the third row can clash with
            // it.
            scalePage.AddingAdditionalCommand.Execute(null);

            var range = scalePage.ScaleRanges[0];
            range.FromValue = from;
            range.ToValue = to;
            range.LineFactor = lineFactor;

            // Navigation is allowed exactly when no warning is expected.
            Assert.Equal(warning == null, wizard.CanNavigateNext);
            if (warning == null)
            {
                Assert.Null(scalePage.WarningText);
            }
            else
            {
                // Contains is used because the warning holds more text than the fragment given in
                // the row.
                Assert.Contains(warning, scalePage.WarningText);
            }
        }

        /// <summary>
        /// Each row deletes one element: without its LegendEntryName, Strassen's entry no longer
        /// names the display entry; without the language, the abbreviation model is missing.
        /// </summary>
        [Theory]
        [InlineData("<LegendEntryName>Strassen</LegendEntryName>")]
        [InlineData("<LegalStateAbbreviationModelLanguage>de</LegalStateAbbreviationModelLanguage>")]
        public async Task AConfigurationWithoutAnEntryForEachDisplayEntryOrWithoutLanguageIsRefusedAndAValidOneChosenThenIsTaken(string missing)
        {
            var host = new Host();
            var legendFile = host.File("av_template.xml", TemplateLegend);
            // The broken copy is written next to a valid one, so both are listed.
            host.File("Falsch.xml", Configuration(legendFile).Replace(missing, ""));
            host.File("Gemeinde.xml", Configuration(legendFile));
            var wizard = await host.OpenAsync<ImportLegendByConfigurationWizardViewModel>(host.Start().ImportByConfigurationCommand);
            var selection = (ImportLegendConfigSelectionPageViewModel)wizard.CurrentPageViewModel;
            selection.StorageLocation = host.Folder;

            selection.SelectedConfiguration = selection.AvailableConfigurations.Single(c => c.ConfigurationName == "Falsch");
            // The warning is the translated text for the key, resolved here through Translator.
            Assert.Equal(new Translator().GetTranslatedString("ImportByConfigInvalidConfigurationWarning"), selection.WarningText);
            Assert.False(wizard.CanNavigateNext);

            // Choosing the valid configuration afterwards clears the warning and allows navigation
            // again, so a refused choice does not stick.
            selection.SelectedConfiguration = selection.AvailableConfigurations.Single(c => c.ConfigurationName == "Gemeinde");
            Assert.Null(selection.WarningText);
            Assert.True(wizard.CanNavigateNext);
        }

        /// <summary>
        /// Each row gives a state, the template's query name, a scale and the expected entry name,
        /// query, font size, underline and strikeout. Scale 5000 lies inside the range 1 to 5000
        /// and doubles the font size; 5001 lies outside it and keeps 10. An empty value after "="
        /// means the property is absent.
        /// </summary>
        [Theory]
        [InlineData(LegalState.R, "AV_X_Gebaeude_txt", 5000, "AV_R_Gebaeude AV_R_Gebaeude_txt FontSize=20 FontUnderline=False FontStrikeout=")]
        [InlineData(LegalState.RO, "AV_X_Gebaeude_txtold", 5001, "AV_RO_Gebaeude AV_RO_Gebaeude_txtold FontSize=10 FontUnderline=False FontStrikeout=True")]
        [InlineData(LegalState.PO, "AV_X_Gebaeude_txtold", 1, "AV_PO_Gebaeude AV_PO_Gebaeude_txt FontSize=20 FontUnderline=True FontStrikeout=")]
        public void ATemplateEntryBecomesTheStatesEntryOnTheStatesQueryWithTheScaleRangesFactorsAndTheRepresentationOfTheObjectsItShows(
            LegalState state, string templateQuery, int scale, string expected)
        {
            var host = new Host();
            host.Start();
            // The scope comes from the services of the command that Start created.
            using (var scope = host.Command.Services.CreateScope())
            {
                var services = scope.ServiceProvider;
                // The states' queries are imported into the workspace before the conversion, and
                // the expected entries refer to them.
                services.GetRequiredService<ILegendManager>().ImportQueries(
                    host.File("queries.xml", Queries("AV_R_Gebaeude_txt", "AV_RO_Gebaeude_txtold", "AV_PO_Gebaeude_txt")));
                var legendFile = host.File("av_template.xml", TemplateLegend.Replace("AV_X_Gebaeude_txt", templateQuery));
                var configuration = Load(host.File("Gemeinde.xml", Configuration(legendFile)));
                // The template entry is limited to this row's single state, so entries[0] is its
                // expansion.
                configuration.LegendEntryConfigurations[0].States = new List<LegalState> { state };
                var configurations = services.GetRequiredService<IConfigurationManager>();
                // All available representation rules replace the configuration's one Underline
                // rule.
                configuration.RepresenationConfigurations = configurations.GetAvailableRepresentationConfigurations();

                var entries = services.GetRequiredService<IAvTemplateConverter>().FromTemplateToEntries(scale,
                    services.GetRequiredService<ILegendExchangeResourceAccess>().ImportLegendEntries(legendFile).SuccessfulItems,
                    configuration, configurations.GetObjectQueryAssignments());

                var entry = (LegendEntry)entries[0];
                var values = new[] { "FontSize", "FontUnderline", "FontStrikeout" }
                    .Select(n => $"{n}={(entry.Style.GetPropertyForName(n)?.ValueDefinition as ValueAdapter)?.Value}");
                Assert.Equal(expected, $"{entry.Name} {((MelleRel.DomainModel.Query.QueryReference)entry.Input).ReferencedQueryName} {string.Join(" ", values)}");
            }
        }
    }
}

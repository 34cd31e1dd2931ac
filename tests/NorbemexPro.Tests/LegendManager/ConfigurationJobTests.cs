/*
 * xUnit tests that drive the dashboard's configuration wizards from start to finish through Host.
 * Each test first writes its input into the host's folder: a template legend, a query file or a
 * finished configuration. It then opens a wizard with a dashboard command and fills its pages in
 * order. Each NextAsync asserts the type of the page that follows, so a change in the page order
 * fails at that step. The result is read back from the configuration XML through Load, from the
 * folder's listing, or from the map window's legend. TemplateLegend, Configuration, Queries and
 * Load are internal so that ConfigurationRuleTests can reuse them.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;
using MelleRel.Ui.ViewModels;
using MelleRel.Ui.ViewModels.Pages;
using MelleRel.Ui.ViewModels.Pages.Config;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.MapviewLib;
using Xunit;
using PView = Intergraph.GeoMedia.PView;

namespace NorbemexPro.Tests.LegendManager
{
    /// <summary>
    /// The configuration jobs of the dashboard: create, modify and delete a legend configuration, and import a legend
    /// by configuration.
    /// </summary>
    public class ConfigurationJobTests
    {
        /// <summary>
        /// An AV template: the template entry AV_X_Gebaeude (a text in black, 10 pt), the entry Strassen (a dashed line)
        /// and the group Basis that holds both.
        /// </summary>
        internal const string TemplateLegend = @"<LegendExport xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <LegendEntries>
    <LegendEntryBase xsi:type=""LegendEntry"" Category=""Display"">
      <Name>AV_X_Gebaeude</Name>
      <QueryReference><Name>AV_X_Gebaeude_txt</Name></QueryReference>
      <Type>Display</Type><DisplayMode>DisplayModeOn</DisplayMode><GeometryFieldName>Geometry</GeometryFieldName>
      <Purpose>PurposeAll</Purpose><StyleScaling>StyleScalingPaper</StyleScaling>
      <Style><Name>Text</Name><StyleProperties>
        <StyleProperty><Name>StyleType</Name><ValueAdapter><TypeName>System.String</TypeName><Value>Text Style</Value></ValueAdapter></StyleProperty>
        <StyleProperty><Name>FontSize</Name><ValueAdapter><TypeName>System.Double</TypeName><Value>10</Value></ValueAdapter></StyleProperty>
        <StyleProperty><Name>Color</Name><ValueAdapter><TypeName>System.Int32</TypeName><Value>0</Value></ValueAdapter></StyleProperty>
        <StyleProperty><Name>FontUnderline</Name><ValueAdapter><TypeName>System.Boolean</TypeName><Value>False</Value></ValueAdapter></StyleProperty>
      </StyleProperties></Style>
    </LegendEntryBase>
    <LegendEntryBase xsi:type=""LegendEntry"" Category=""Display"">
      <Name>Strassen</Name>
      <OriginatingPipe><ConnectionName>MyConnection</ConnectionName><TableName>STRASSEN</TableName><GeometryFieldName>Geometry</GeometryFieldName></OriginatingPipe>
      <Type>Display</Type><DisplayMode>DisplayModeOn</DisplayMode><GeometryFieldName>Geometry</GeometryFieldName>
      <Purpose>PurposeAll</Purpose><StyleScaling>StyleScalingPaper</StyleScaling>
      <Style><Name>Linie</Name><StyleProperties>
        <StyleProperty><Name>StyleType</Name><ValueAdapter><TypeName>System.String</TypeName><Value>Simple Line Style</Value></ValueAdapter></StyleProperty>
        <StyleProperty><Name>CustomSequence</Name><ValueAdapter><TypeName>System.String</TypeName><Value>GAM_LEGEND_[LINE]:10.0000;2.5000</Value></ValueAdapter></StyleProperty>
      </StyleProperties></Style>
    </LegendEntryBase>
    <LegendEntryBase xsi:type=""LegendEntry"" Category=""Group"">
      <Name>Basis</Name><Type>Group_1</Type><DisplayMode>DisplayModeOn</DisplayMode><Purpose>PurposeAll</Purpose><StyleScaling>StyleScalingPaper</StyleScaling>
      <GroupEntries>
        <LegendEntryBase xsi:type=""LegendEntryReference"" Category=""Group""><Name>AV_X_Gebaeude</Name></LegendEntryBase>
        <LegendEntryBase xsi:type=""LegendEntryReference"" Category=""Group""><Name>Strassen</Name></LegendEntryBase>
      </GroupEntries>
    </LegendEntryBase>
  </LegendEntries>
</LegendExport>";

        [Fact]
        public async Task CreateConfigurationSavesWhatThePagesComposed()
        {
            // Each test builds its own Host, so every test has a fresh workspace and its own
            // temporary folder.
            var host = new Host();
            var legendFile = host.File("av_template.xml", TemplateLegend);
            var queryFile = host.File("av_queries.xml", Queries("AV_R_Gebaeude_txt"));
            // host.Start() is evaluated as the argument before OpenAsync runs, which matters
            // because OpenAsync polls the Dashboard that Start sets.
            var wizard = await host.OpenAsync<CreateConfigurationWizardViewModel>(host.Start().CreateConfigurationCommand);

            var namePage = Assert.IsType<NewConfigNamePageViewModel>(wizard.CurrentPageViewModel);
            namePage.ConfigurationName = "Gemeinde";
            namePage.MutationNumber = 7;
            namePage.StorageLocation = host.Folder;
            // The first abbreviation is the one the assertion on
            // LegalStateAbbreviationModelLanguage below expects to be "de".
            namePage.SelectedLegalStateAbbreviation = namePage.LegalStateAbbreviations[0];
            var scalePage = await Host.NextAsync<NewConfigScaleDefinitionPageViewModel>(wizard);
            scalePage.ScaleRanges[0].ToValue = 2000;
            scalePage.ScaleRanges[0].TextFactor = 2;
            // A second range is added after the first one has been changed to end at 2000; the
            // assertion below expects it to be "2001-3000" with text factor 1, so it starts one
            // above the edited end.
            scalePage.AddingAdditionalCommand.Execute(null);
            var statePage = await Host.NextAsync<NewConfigLegalStateDefinitionPageViewModel>(wizard);
            // Only P is recoloured; the expected "M Green" is a state and colour that the page
            // provides without any input.
            statePage.ColorConfigurations.Single(c => c.LegalState == LegalState.P).SelectedColor = Color.Blue;
            var filePage = await Host.NextAsync<NewConfigFileSelectionPageViewModel>(wizard);
            filePage.PrimaryFileName = legendFile;
            // The second file selector is switched on before the query file is set; the saved
            // QueryFile is checked below.
            filePage.HasSecondFileSelector = true;
            filePage.SecondaryFileName = queryFile;
            var entryPage = await Host.NextAsync<NewConfigLegendEntryEditorPageViewModel>(wizard);
            // Item 0 is AV_X_Gebaeude; selecting P adds to the states already selected, which the
            // expected "R,RO,P" shows to be R and RO.
            entryPage.LegendEntryConfigurationItems[0].LegalStates.Single(s => s.State == LegalState.P).IsSelected = true;
            // Reaching the summary page has already written the file: it is loaded right away,
            // without running another command.
            var summary = await Host.NextAsync<NewConfigSaveSummaryPageViewModel>(wizard);

            Assert.Null(summary.WarningText);
            // The file name is the configuration name plus ".xml", placed in the chosen storage
            // location.
            Assert.Equal(Path.Combine(host.Folder, "Gemeinde.xml"), summary.ConfigurationFilePath);
            var saved = Load(summary.ConfigurationFilePath);
            Assert.Equal(7, saved.MutationNumber);
            Assert.Equal("de", saved.LegalStateAbbreviationModelLanguage);
            Assert.Equal(legendFile, saved.LegendFile);
            Assert.Equal(queryFile, saved.QueryFile);
            Assert.Equal(new[] { "1-2000 2", "2001-3000 1" }, saved.ScaleRanges.Select(r => $"{r.FromValue}-{r.ToValue} {r.ScaleFactors.TextFactor}"));
            Assert.Equal(new[] { "P Blue", "M Green" }, saved.ColorConfigurations.Select(c => $"{c.LegalState} {c.StateColor}"));
            // No representation rule is set on any page, yet four are saved.
            Assert.Equal(4, saved.RepresenationConfigurations.Count);
            // States are joined with commas, so an entry without states reads as its name followed
            // by a single space, as in "Strassen ".
            Assert.Equal(new[] { "AV_X_Gebaeude R,RO,P", "Strassen " },
                saved.LegendEntryConfigurations.Select(c => $"{c.LegendEntryName} {string.Join(",", c.States)}"));
        }

        [Fact]
        public async Task ModifyConfigurationLoadsTheChosenConfigurationIntoThePagesAndSavesTheChanges()
        {
            var host = new Host();
            // The inner call runs first and writes the template, and the configuration written
            // next refers to that template's path.
            var file = host.File("Gemeinde.xml", Configuration(host.File("av_template.xml", TemplateLegend)));
            var wizard = await host.OpenAsync<ModifyConfigurationWizardViewModel>(host.Start().ModifyConfigurationCommand);

            var selection = Assert.IsType<ModifyConfigSelectionPageViewModel>(wizard.CurrentPageViewModel);
            selection.StorageLocation = host.Folder;
            // Single also proves that the template XML in the same folder is not offered as a
            // configuration.
            selection.SelectedConfiguration = selection.AvailableConfigurations.Single();
            var namePage = await Host.NextAsync<NewConfigNamePageViewModel>(wizard);
            // The configuration XML holds no name, so the name page takes "Gemeinde" from the file
            // name.
            Assert.Equal("Gemeinde", namePage.ConfigurationName);
            Assert.Equal("de", namePage.SelectedLegalStateAbbreviation.GetAbbreviationLanguage.Name);
            namePage.MutationNumber = 8;
            var scalePage = await Host.NextAsync<NewConfigScaleDefinitionPageViewModel>(wizard);
            // The loaded configuration has one range, 1 to 5000, and only its line factor is
            // changed here.
            scalePage.ScaleRanges.Single().LineFactor = 3;
            var statePage = await Host.NextAsync<NewConfigLegalStateDefinitionPageViewModel>(wizard);
            Assert.Equal(LegalState.P, statePage.ColorConfigurations.Single().LegalState);
            // The file page is passed unchanged, so the saved file keeps the template path from
            // the loaded configuration.
            await Host.NextAsync<NewConfigFileSelectionPageViewModel>(wizard);
            var entryPage = await Host.NextAsync<NewConfigLegendEntryEditorPageViewModel>(wizard);
            // Item 1 is Strassen, which the loaded configuration saves with Display false.
            entryPage.LegendEntryConfigurationItems[1].Display = true;
            var summary = await Host.NextAsync<NewConfigSaveSummaryPageViewModel>(wizard);

            // The changes are written back over the chosen file rather than to a new one.
            Assert.Equal(file, summary.ConfigurationFilePath);
            var saved = Load(file);
            Assert.Equal(8, saved.MutationNumber);
            Assert.Equal(3, saved.ScaleRanges.Single().ScaleFactors.LineFactor);
            // The text factor 2 was never touched, which shows that values not edited on any page
            // survive the round trip.
            Assert.Equal(2, saved.ScaleRanges.Single().ScaleFactors.TextFactor);
            Assert.Equal("P Red", string.Join(";", saved.ColorConfigurations.Select(c => $"{c.LegalState} {c.StateColor}")));
            // The loaded states R and P of the template entry are kept, and Strassen still has
            // none.
            Assert.Equal(new[] { "AV_X_Gebaeude True R,P", "Strassen True " },
                saved.LegendEntryConfigurations.Select(c => $"{c.LegendEntryName} {c.Display} {string.Join(",", c.States)}"));
        }

        [Fact]
        public async Task DeleteConfigurationRemovesTheChosenConfigurationsFile()
        {
            var host = new Host();
            var file = host.File("Gemeinde.xml", Configuration(host.File("av_template.xml", TemplateLegend)));
            // The template is written a second time with the same content, so both configurations
            // refer to one and the same legend file.
            host.File("Kanton.xml", Configuration(host.File("av_template.xml", TemplateLegend)));
            var dashboard = host.Start();
            var wizard = await host.OpenAsync<DeleteConfigurationWizardViewModel>(dashboard.DeleteConfigurationCommand);

            var selection = Assert.IsType<DeleteConfigSelectionPageViewModel>(wizard.CurrentPageViewModel);
            selection.StorageLocation = host.Folder;
            // Two configurations are listed here, so the choice is made by name.
            selection.SelectedConfiguration = selection.AvailableConfigurations.Single(c => c.ConfigurationName == "Gemeinde");
            // Reaching the summary page has already deleted the file, as the File.Exists check
            // shows.
            var summary = await Host.NextAsync<DeleteConfigSummaryPageViewModel>(wizard);

            Assert.Null(summary.WarningText);
            Assert.False(File.Exists(file));
            // One more Next leaves the summary page before a second wizard is opened from the same
            // dashboard.
            await wizard.NextCommandAsync.ExecuteAsync(null);
            wizard = await host.OpenAsync<DeleteConfigurationWizardViewModel>(dashboard.DeleteConfigurationCommand);
            selection = Assert.IsType<DeleteConfigSelectionPageViewModel>(wizard.CurrentPageViewModel);
            selection.StorageLocation = host.Folder;
            // A fresh listing of the folder shows only Kanton, so the deletion holds beyond the
            // wizard that did it.
            Assert.Equal("Kanton", selection.AvailableConfigurations.Single().ConfigurationName);
        }

        [Fact]
        public async Task ImportByConfigurationImportsTheTemplateEntriesForEachLegalStateIntoTheMapWindowsLegend()
        {
            // A machine whose decimal separator is a comma reads the same decimals in the template.
            var culture = Thread.CurrentThread.CurrentCulture;
            // With de-DE the decimal separator is a comma; the culture saved above is restored in
            // finally so that later code on this thread is not affected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var host = new Host();
                var legendFile = host.File("av_template.xml", TemplateLegend);
                // The query file holds one query for each state the configuration selects for the
                // template entry, R and P.
                host.File("Gemeinde.xml", Configuration(legendFile, host.File("av_queries.xml", Queries("AV_R_Gebaeude_txt", "AV_P_Gebaeude_txt"))));
                var wizard = await host.OpenAsync<ImportLegendByConfigurationWizardViewModel>(host.Start().ImportByConfigurationCommand);

                var selection = Assert.IsType<ImportLegendConfigSelectionPageViewModel>(wizard.CurrentPageViewModel);
                selection.StorageLocation = host.Folder;
                selection.SelectedConfiguration = selection.AvailableConfigurations.Single();
                Assert.Null(selection.WarningText);
                // The import options page is passed with its defaults.
                await Host.NextAsync<LegendImportOptionsPageViewModel>(wizard);
                var summary = await Host.NextAsync<ImportLegendConfigSummaryPageViewModel>(wizard);

                Assert.Null(summary.WarningText);
                // Query processing is requested because the configuration names a QueryFile.
                Assert.True(summary.IsQueryProcessingRequested);
                // One processed query for each state, in the order R then P of the configuration's
                // States.
                Assert.Equal(new[] { "AV_R_Gebaeude_txt Succeded", "AV_P_Gebaeude_txt Succeded" },
                    summary.QueryContext.ProcessedItems.Select(i => $"{i.ProcessedItemName} {i.State}"));
                // The legend is read from the view of the active map window that Host opened.
                var legend = ((_DMapview)((MapWindow)host.Application.ActiveWindow).MapView).Legend;
                // The legend's collections are indexed from 1, hence Range(1, Count).
                var entries = Enumerable.Range(1, legend.DisplayEntries.Count).Select(i => (PView.LegendEntry)legend.DisplayEntries[i]).ToList();
                // The template entry is expanded into one entry for each state, with X replaced by
                // the state and the "_txt" suffix dropped from the name; Strassen is imported but
                // switched off because its Display is false.
                Assert.Equal(new[] { "AV_R_Gebaeude ModeOn", "AV_P_Gebaeude ModeOn", "Strassen ModeOff" },
                    entries.Select(e => $"{e.Name} {(PView.DisplayModeConstants)e.DisplayMode}"));
                // The group Basis referred to the template entry; it now holds both expanded
                // entries in its place, followed by Strassen.
                var group = (PView.LegendEntry)legend.GroupEntries[1];
                Assert.Equal(new[] { "AV_R_Gebaeude", "AV_P_Gebaeude", "Strassen" },
                    Enumerable.Range(1, group.GroupEntries.Count).Select(i => ((PView.LegendEntry)group.GroupEntries[i]).Name));
                // Font size 20 is the template's 10 times the text factor 2. Only the P entry
                // takes the configured colour for P, and it is underlined by the Underline rule
                // for new texts in state P.
                Assert.Equal(new[] { "FontSize=20 Color=0 FontUnderline=False", "FontSize=20 Color=16711680 FontUnderline=True" },
                    entries.Take(2).Select(e => Style((PView.StyleDefinition)e.Style, "FontSize", "Color", "FontUnderline")));
                // Under the comma culture the dash sequence is still read as 10 and 2.5, and it is
                // written back without the trailing zeros.
                Assert.Equal("CustomSequence=GAM_LEGEND_[LINE]:10;2.5", Style((PView.StyleDefinition)entries[2].Style, "CustomSequence"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Formats the named properties as "Name=Value" pairs separated by spaces; Single throws if
        /// a name is missing or appears twice.
        /// </summary>
        private static string Style(PView.StyleDefinition style, params string[] names)
        {
            // StyleProperties is indexed from 0 here, unlike the legend's collections.
            var properties = Enumerable.Range(0, style.StyleProperties.Count).Select(i => style.StyleProperties[i]).ToList();
            return string.Join(" ", names.Select(n => $"{n}={properties.Single(p => p.Name == n).Value}"));
        }

        /// <summary>
        /// A configuration of the AV template: its entry for the states R and P, Strassen not displayed, texts scaled
        /// by 2 up to 1:5000, P in red and its new texts underlined.
        /// </summary>
        internal static string Configuration(string legendFile, string queryFile = null) => $@"<ImportConfiguration>
  <MutationNumber>7</MutationNumber>
  <LegendFile>{legendFile}</LegendFile>{(queryFile == null ? "" : $"<QueryFile>{queryFile}</QueryFile>")}
  <ScaleRanges><ScaleRangeConfiguration><FromValue>1</FromValue><ToValue>5000</ToValue>
    <ScaleFactors><LineFactor>1</LineFactor><PointFactor>1</PointFactor><TextFactor>2</TextFactor></ScaleFactors>
  </ScaleRangeConfiguration></ScaleRanges>
  <RepresenationConfigurations><RepresentationConfiguration><Action>Underline</Action><AffectedObject>NewText</AffectedObject>
    <States><LegalState>P</LegalState></States></RepresentationConfiguration></RepresenationConfigurations>
  <ColorConfigurations><StateColorConfiguration><LegalState>P</LegalState><StateColor>Red</StateColor></StateColorConfiguration></ColorConfigurations>
  <LegendEntryConfigurations>
    <LegendEntryConfiguration><LegendEntryName>AV_X_Gebaeude</LegendEntryName><Import>true</Import><Display>true</Display>
      <IsTemplateEntry>true</IsTemplateEntry><States><LegalState>R</LegalState><LegalState>P</LegalState></States></LegendEntryConfiguration>
    <LegendEntryConfiguration><LegendEntryName>Strassen</LegendEntryName><Import>true</Import><Display>false</Display><States /></LegendEntryConfiguration>
  </LegendEntryConfigurations>
  <LegalStateAbbreviationModelLanguage>de</LegalStateAbbreviationModelLanguage>
</ImportConfiguration>";

        /// <summary>
        /// A query file with the queries of the given names, each on the table GEBAEUDE.
        /// </summary>
        internal static string Queries(params string[] names) => "<QueryExport><Queries>" + string.Concat(names.Select(n => $@"
  <Query Name=""{n}""><AttributeFilterPipe><OriginatingPipe><ConnectionName>MyConnection</ConnectionName><TableName>GEBAEUDE</TableName>
    <GeometryFieldName>Geometry</GeometryFieldName></OriginatingPipe><Filter>NAME = '{n}'</Filter></AttributeFilterPipe></Query>")) + "</Queries></QueryExport>";

        /// <summary>
        /// Reads a saved configuration with XmlSerializer and closes the file on return, so a test
        /// can go on to rewrite or delete it.
        /// </summary>
        internal static ImportConfiguration Load(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                return (ImportConfiguration)new XmlSerializer(typeof(ImportConfiguration)).Deserialize(stream);
            }
        }
    }
}

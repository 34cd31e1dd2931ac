/*
 * Tests legend export and import of the Legend Manager on Host workspaces. They cover round trips,
 * rollback of an inconsistent import in the wizard, the placement options, failures of old text
 * legends and bad XML entries, the AV template export and the wizard's check of the query file.
 * Legends are built either with Host helpers or from XML strings made by XmlLegend, Display and
 * Group, which host.File writes to the host folder. Describe flattens a legend into one string per
 * display entry and one per group entry, so two legends are compared as two string arrays. Entries
 * turns the 1-based legend collections into ordinary arrays.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Intergraph.GeoMedia.PClient;
using Intergraph.GeoMedia.PView;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.ViewModels;
using MelleRel.Ui.ViewModels.Pages;
using Xunit;

namespace NorbemexPro.Tests.LegendManager
{
    public class LegendRuleTests
    {
        /// <summary>
        /// An old-format query file whose VAR block declares GEM with default 261, used by a
        /// Gebaeude filter through &lt;GEM&gt;; the last theory expects such a file to block the
        /// legend import wizard and to set a warning.
        /// </summary>
        private const string QueriesWithVariables = @"24-01-01.0.B
NORBEMEX Pro Queries
VAR
title=Gemeinde waehlen
var=GEM
default=261
ENDVAR
Gebaeude
    p=OriginatingPipe
      c=MyConnection
      t=GEBAEUDE
      f=BFSNR = <GEM>
";

        [Fact]
        public void AnExportedLegendImportsAgainIntoAnEmptyLegendToTheSameEntries()
        {
            // The source legend has two display entries: Strassen is scaled to 500..5000 and
            // carries a two-valued property "Seiten". Gebaeude sits in group Basis, while Strassen
            // is appended directly to GroupEntries.
            var source = new Host();
            var gebaeude = source.AddDisplayEntry("Gebaeude", source.AddQuery("Gebaeude", "GEBAEUDE"));
            var strassen = source.AddDisplayEntry("Strassen", source.AddQuery("Strassen", "STRASSEN"));
            strassen.DisplayMode = (int)DisplayModeConstants.ModeScaled;
            strassen.SetDisplayScaleRange(500, 5000);
            // The property value is an array, so the round trip has to keep a multi-valued
            // property; the last assertion reads it from index 1 of the target's display entries,
            // which is Strassen.
            var sides = (Intergraph.GeoMedia.PDBPipe.GMProperty)source.Application.CreateService("GeoMedia.GMProperty");
            sides.Name = "Seiten";
            sides.Value = new[] { "Nord", "Sued" };
            strassen.PropertySet.Append(sides);
            source.AddGroupEntry("Basis", gebaeude);
            source.Legend().GroupEntries.Append(strassen);
            var file = source.Folder + "/legend.xml";
            source.LegendManager().ExportLegend(new LegendExportOptions(file, false, false));

            // The target holds only the two queries, so the import must recreate every entry and
            // resolve its query by name.
            var target = new Host();
            target.AddQuery("Gebaeude", "GEBAEUDE");
            target.AddQuery("Strassen", "STRASSEN");
            // The three flags are deleteExisting, atEnd and displayOffForEmpty, as named by the
            // placement theory; all false keeps existing entries and switches no entry off.
            var saved = target.LegendManager().ImportLegend(file, new LegendImportOptions(false, false, false));

            Assert.True(saved.IsNewLegendConsistent());
            // Describe covers name, modes, scale range, Title, query name, style, first colour and
            // first animation, so the round trip must preserve all of them.
            Assert.Equal(Describe(source.Legend()), Describe(target.Legend()));
            Assert.Equal(sides.Value, Entries(target.Legend().DisplayEntries)[1].PropertySet["Seiten"].Value);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task AnInconsistentImportIsRolledBackWhenTheUserSaysNo(bool deleteExistingEntries)
        {
            var host = new Host();
            // The existing legend has Alt inside group Basis, and the file adds only a display
            // entry Strassen that no group references, which makes the import inconsistent.
            host.AddGroupEntry("Basis", host.AddDisplayEntry("Alt", host.AddQuery("Alt", "GEBAEUDE")));
            host.AddQuery("Strassen", "STRASSEN");
            // Snapshot taken before the wizard opens; the rollback must restore exactly this.
            var before = Describe(host.Legend());
            var wizard = await host.OpenAsync<ImportLegendWizardViewModel>(host.Start().ImportLegendCommand);
            ((LegendImportOptionsPageViewModel)wizard.CurrentPageViewModel).DeleteExistingLegendEntries = deleteExistingEntries;
            var files = await Host.NextAsync<LegendImportFileOptionPageViewModel>(wizard);
            files.PrimaryFileName = host.File("legend.xml", XmlLegend(Display("Strassen")));
            var summary = await Host.NextAsync<LegendImportSummaryPageViewModel>(wizard);

            Assert.Equal("The imported legend is inconsistent: some imported display entries are not referenced by a group entry.", summary.WarningText);
            // The import has already been applied while the summary page is shown (Strassen is
            // first), so moving on from here must undo it.
            Assert.StartsWith("Strassen", Describe(host.Legend())[0]);
            // Next on the summary page is taken as the user's no: the wizard returns to the
            // dashboard and the legend equals the snapshot, for both values of
            // deleteExistingEntries.
            await wizard.NextCommandAsync.ExecuteAsync(null);

            Assert.IsType<DashboardViewModel>(host.Dashboard.MainViewViewModel);
            Assert.Equal(before, Describe(host.Legend()));
        }

        [Theory]
        [InlineData(false, false, false, "Gebaeude Leer Alt | Basis Alt")]
        [InlineData(false, true, true, "Alt Gebaeude Leer:Off | Alt Basis")]
        [InlineData(true, false, false, "Gebaeude Leer | Basis")]
        public void TheImportOptionsPlaceTheNewEntriesAndSwitchOffTheEmptyOnes(bool deleteExisting, bool atEnd, bool displayOffForEmpty, string expected)
        {
            var host = new Host();
            ((ConnectionClass)((Connections)((Intergraph.GeoMedia.GeoMedia.Document)host.Application.Document).Connections).Item(Host.Connection)).AddTable("LEER", "Geometry", 0);
            // Alt is appended directly to GroupEntries, so it shows in both halves of the expected
            // string and is the existing entry that the options place the new ones around.
            host.Legend().GroupEntries.Append(host.AddDisplayEntry("Alt", host.AddQuery("Alt", "STRASSEN")));
            host.AddQuery("Gebaeude", "GEBAEUDE");
            host.AddQuery("Leer", "LEER");
            var file = host.File("legend.xml", XmlLegend(Display("Gebaeude"), Display("Leer"), Group("Basis", "Gebaeude", "Leer")));

            host.LegendManager().ImportLegend(file, new LegendImportOptions(deleteExisting, atEnd, displayOffForEmpty));

            var legend = host.Legend();
            // Builds "display names | group names", marking entries in ModeOff with ":Off". With
            // atEnd true and displayOffForEmpty true the result is "Alt Gebaeude Leer:Off | Alt
            // Basis"; with deleteExisting true Alt disappears from both lists.
            Assert.Equal(expected, string.Join(" ", Entries(legend.DisplayEntries).Select(e => e.Name + (e.DisplayMode == (int)DisplayModeConstants.ModeOff ? ":Off" : string.Empty)))
                + " | " + string.Join(" ", Entries(legend.GroupEntries).Select(e => e.Name)));
        }

        [Theory]
        [InlineData("    LegendEntry.DisplayMode=1\n", "Alle Gebaeude - (Gebaeude)", 1502)]
        [InlineData("    LegendEntry.Purpose=3\n", "Alle Gebaeude - (Gebaeude)", 1502)]
        [InlineData("    LegendEntry.StyleScaling=1\n", "Alle Gebaeude - (Gebaeude)", 1502)]
        [InlineData("        LegendEntry.Name=Gebaeude\n", "Basis", 1707)]
        public void AnOldLegendEntryWithoutARequiredKeyFails(string line, string failedEntry, int errorCode)
        {
            var host = new Host();
            host.AddQuery("Gebaeude", "GEBAEUDE");
            // Line endings are normalised to \n first, so the \n-terminated line of each row
            // matches whatever endings OldLegend has. Each row removes one key; the
            // deeper-indented Name line makes group Basis fail instead of the display entry.
            var file = host.File("legend.txt", LegendJobTests.OldLegend.Replace("\r\n", "\n").Replace(line, string.Empty));

            var saved = host.LegendManager().ImportLegend(file, new LegendImportOptions(false, false, false));

            // Only the first failed item is checked; other items of the same import may still
            // succeed.
            var failure = saved.SaveResult.First(i => i.State == ProcessedItemState.Failed);
            Assert.Equal((failedEntry, errorCode), (failure.ProcessedItemName, failure.ErrorDetails.ErrorCode));
        }

        [Fact]
        public void AnEntryOfAnXmlLegendThatCannotBeReadIsReportedByItsNameAndTheOthersAreImported()
        {
            var host = new Host();
            host.AddQuery("Gebaeude", "GEBAEUDE");
            // Replacing DisplayModeOn with "An" makes Kaputt's DisplayMode unreadable. Kaputt
            // alone fails, reported by its name with 1405, while Gebaeude is still imported.
            var file = host.File("legend.xml", XmlLegend(Display("Gebaeude"), Display("Kaputt").Replace("DisplayModeOn", "An")));

            var saved = host.LegendManager().ImportLegend(file, new LegendImportOptions(false, false, false));

            Assert.Equal(new[] { "Gebaeude" }, Entries(host.Legend().DisplayEntries).Select(e => e.Name));
            var failure = saved.SaveResult.Single(i => i.State == ProcessedItemState.Failed);
            Assert.Equal(("Kaputt", 1405), (failure.ProcessedItemName, failure.ErrorDetails.ErrorCode));
        }

        [Fact]
        public void TheAvTemplateKeepsTheHighestStateOfEachEntryUnderXAndExportsTheQueriesOfAllStates()
        {
            var host = new Host();
            // Two states, R and RO, of the same entry, plus a query AV_RO_Gebaeude_txtold that no
            // legend entry shows.
            var r = host.AddDisplayEntry("AV_R_Gebaeude", host.AddQuery("AV_R_Gebaeude_txt", "GEBAEUDE"));
            var ro = host.AddDisplayEntry("AV_RO_Gebaeude", host.AddQuery("AV_RO_Gebaeude_txt", "GEBAEUDE"));
            host.AddQuery("AV_RO_Gebaeude_txtold", "GEBAEUDE");
            var strassen = host.AddDisplayEntry("Strassen", host.AddQuery("Strassen", "STRASSEN"));
            host.AddGroupEntry("Basis", ro, r, strassen);
            var legendFile = host.Folder + "/legend.xml";
            var abbreviation = LegalStateAbbreviation.ModelLanguageSpecificAbbreviations()[0];

            // The options also export the queries to queries.xml and pass the first model-language
            // abbreviation to the AV template.
            var processed = host.LegendManager().ExportLegend(new LegendExportOptions(legendFile, false, true, true, host.Folder + "/queries.xml", abbreviation));

            var entries = XElement.Load(legendFile).Element("LegendEntries").Elements().ToList();
            // Only one merged AV_X_Gebaeude entry remains. Its query reference and Title are
            // renamed as well, and group Basis lists it once, although the group held both states.
            Assert.Equal(new[] { "AV_X_Gebaeude", "Strassen", "Basis" }, entries.Select(e => e.Element("Name").Value));
            Assert.Equal("AV_X_Gebaeude_txt", entries[0].Element("QueryReference").Element("Name").Value);
            Assert.Equal("AV_X_Gebaeude", entries[0].Element("PropertySet").Elements().Single(p => p.Element("Name").Value == "Title").Element("ValueDefinition").Element("Value").Value);
            Assert.Equal(new[] { "AV_X_Gebaeude", "Strassen" }, entries[2].Element("GroupEntries").Elements().Select(e => e.Element("Name").Value));
            // The query export is not reduced: all four queries succeed, including txtold and both
            // state queries; names are sorted only for the comparison.
            Assert.Equal(new[] { "AV_R_Gebaeude_txt", "AV_RO_Gebaeude_txt", "AV_RO_Gebaeude_txtold", "Strassen" },
                processed.Where(i => i.Type == ProcessedItemCategory.Query && i.State == ProcessedItemState.Succeded).Select(i => i.ProcessedItemName).OrderBy(n => n));
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData(QueriesWithVariables, false)]
        [InlineData(LegendJobTests.Queries, true)]
        public async Task TheLegendImportGoesOnOnlyWithALegendFileAndAQueryFileWithoutVariables(string queries, bool canGoOn)
        {
            var host = new Host();
            var wizard = await host.OpenAsync<ImportLegendWizardViewModel>(host.Start().ImportLegendCommand);
            ((LegendImportOptionsPageViewModel)wizard.CurrentPageViewModel).IncludeQueryImport = true;
            var files = await Host.NextAsync<LegendImportFileOptionPageViewModel>(wizard);

            files.PrimaryFileName = host.File("legend.xml", XmlLegend(Display("Gebaeude")));
            if (queries != null)
            {
                // The extension follows the content: text starting with "<" is written as
                // queries.xml, anything else as queries.txt.
                files.SecondaryFileName = host.File(queries.StartsWith("<") ? "queries.xml" : "queries.txt", queries);
            }

            // Next is enabled only when a query file without variables is chosen; no query file
            // blocks it quietly, and a file with variables also sets WarningText.
            Assert.Equal(canGoOn, wizard.CanNavigateNext);
            Assert.Equal(queries == QueriesWithVariables, files.WarningText != null);
        }

        private static string XmlLegend(params string[] entries)
        {
            // The root declares the xsi prefix because every entry made by Display and Group uses
            // xsi:type.
            return "<LegendExport xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'><LegendEntries>" + string.Concat(entries) + "</LegendEntries></LegendExport>";
        }

        private static string Display(string name)
        {
            // The query reference uses the entry's name, so the import finds the query that the
            // test added under the same name.
            return $"<LegendEntryBase xsi:type='LegendEntry' Category='Display'><Name>{name}</Name><QueryReference><Name>{name}</Name></QueryReference>"
                + "<DisplayMode>DisplayModeOn</DisplayMode><GeometryFieldName>Geometry</GeometryFieldName><Purpose>PurposeAll</Purpose><StyleScaling>StyleScalingPaper</StyleScaling></LegendEntryBase>";
        }

        private static string Group(string name, params string[] members)
        {
            // Members are written as LegendEntryReference elements carrying only a name, which the
            // import resolves against the display entries of the same file.
            return $"<LegendEntryBase xsi:type='LegendEntry' Category='Group'><Name>{name}</Name><Type>Group_1</Type><DisplayMode>DisplayModeOn</DisplayMode><Purpose>PurposeAll</Purpose>"
                + "<StyleScaling>StyleScalingPaper</StyleScaling><GroupEntries>"
                + string.Concat(members.Select(m => $"<LegendEntryBase xsi:type='LegendEntryReference' Category='Group'><Name>{m}</Name></LegendEntryBase>"))
                + "</GroupEntries></LegendEntryBase>";
        }

        private static LegendEntry[] Entries(LegendEntries entries)
        {
            // Legend collections are indexed from 1 to Count; the returned array is 0-based, and
            // an empty collection gives an empty array.
            return Enumerable.Range(1, entries.Count).Select(i => (LegendEntry)entries[i]).ToArray();
        }

        /// <summary>
        /// A legend as the user sees it: each display entry with what it shows and how, then the group entries.
        /// </summary>
        private static string[] Describe(Legend legend)
        {
            // Group lines hold only member names, for example "Basis: Gebaeude", so a group's
            // equality depends on its members' names and order.
            return Entries(legend.DisplayEntries).Select(Describe)
                .Concat(Entries(legend.GroupEntries).Select(g => g.Name + ": " + string.Join(", ", Entries(g.GroupEntries).Select(e => e.Name))))
                .ToArray();
        }

        private static string Describe(LegendEntry entry)
        {
            // A missing style, colour, animation or Title becomes an empty part, because
            // string.Join writes null elements as empty strings.
            entry.GetDisplayScaleRange(out var min, out var max);
            var style = (StyleDefinition)entry.Style;
            var color = style?.StyleProperties[0];
            var blink = color?.AnimationProperties[0];
            // The query is compared only by name, so entries in different workspaces count as
            // equal when they point at queries of the same name.
            var query = (Intergraph.GeoMedia.PDBPipe.Query)LegendWorkspace.Unwrap(entry.InputRecordset).GetExtension("Name");
            return string.Join(" ", entry.Name, entry.DisplayMode, entry.Purpose, entry.StyleScaling, entry.GeometryFieldName, min, max,
                entry.PropertySet["Title"]?.Value, query.Name, style?.Name, color?.Name, color?.Value, blink?.Value, blink?.TransitionInterval, blink?.TransitionType);
        }
    }
}

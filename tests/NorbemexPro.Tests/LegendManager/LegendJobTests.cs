/*
 * Tests of the legend export and import wizards. LegendWorkspace builds a legend and queries on
 * the host's application the way a user would, with display entries, a group and attribute
 * queries. The export test writes the visible entries and their queries and reads them back with
 * XElement. The import test reads OldLegend, a text legend, together with the Queries XML, then
 * checks the entries and filter it places in the map window's legend. Entries are built on a
 * coordinate transformation above their query, which Unwrap removes again when the import is
 * checked.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.MapviewLib;
using Intergraph.GeoMedia.PClient;
using Intergraph.GeoMedia.PDBPipe;
using Intergraph.GeoMedia.PView;
using MelleRel;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.Manager.Interfaces;
using MelleRel.Ui.ViewModels;
using MelleRel.Ui.ViewModels.Pages;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace NorbemexPro.Tests.LegendManager
{
    public class LegendJobTests
    {
        /// <summary>
        /// A display entry Gebaeude with the title "Alle Gebaeude" and a fill style, and a group
        /// Basis whose one member refers to Gebaeude by name.
        /// </summary>
        internal const string OldLegend = @"24-01-01.0.B
NORBEMEX Pro Legend
Legend.DisplayEntries
1
Legend.GroupEntries
1
LegendEntry.Title=Gebaeude
    LegendEntry.Name=Gebaeude
    LegendEntry.Type=Display
    LegendEntry.DisplayMode=1
    LegendEntry.Purpose=3
    LegendEntry.StyleScaling=1
    LegendEntry.Locatable=-1
    LegendEntry.GeometryFieldName=Geometry
    LegendEntry.Recordset.Query.Name=Gebaeude
    LegendEntry.PropertySet.Count=1
    PropertySet.Name=Title
    PropertySet.Value.Type=String
    PropertySet.Value=Alle Gebaeude
    StyleDefinition
    StyleDefiniton.Name=AreaStyle
    StyleProperties.Count=1
    StyleProperty.Name=StyleType
    StyleProperty.Value.Type=String
    StyleProperty.Value=Simple Fill Style
    StyleProperty.Expression=
    StyleDefinitions.Count=0
    LegendEntry.DisplayEntries.Count=0
    LegendEntry.GroupEntries.Count=0
LegendEntry.Title=Basis
    LegendEntry.Name=Basis
    LegendEntry.Type=Group_1
    LegendEntry.DisplayMode=1
    LegendEntry.Purpose=3
    LegendEntry.StyleScaling=1
    LegendEntry.PropertySet.Count=0
    NoStyleDefinition
    LegendEntry.DisplayEntries.Count=0
    LegendEntry.GroupEntries.Count=1
        DGMLegendEntry
        LegendEntry.Title=Gebaeude
        LegendEntry.Name=Gebaeude
        LegendEntry.Type=Display
";

        /// <summary>
        /// The filter "ART = 1" here differs from the "ID &gt; 0" that AddQuery sets, so the import
        /// test can tell that this file's query was used.
        /// </summary>
        internal const string Queries = @"<QueryExport><Queries>
  <Query Name=""Gebaeude""><AttributeFilterPipe>
    <OriginatingPipe><ConnectionName>MyConnection</ConnectionName><TableName>GEBAEUDE</TableName></OriginatingPipe>
    <Filter>ART = 1</Filter>
  </AttributeFilterPipe></Query>
</Queries></QueryExport>";

        [Fact]
        public async Task ExportLegendWritesTheVisibleEntriesOfTheMapWindowAndTheirQueries()
        {
            var host = new Host();
            var gebaeude = host.AddDisplayEntry("Gebaeude", host.AddQuery("Gebaeude", "GEBAEUDE"));
            // Strassen is switched off, so an export limited to visible entries leaves both it and
            // its query out.
            host.AddDisplayEntry("Strassen", host.AddQuery("Strassen", "STRASSEN")).DisplayMode = (int)DisplayModeConstants.ModeOff;
            host.AddGroupEntry("Basis", gebaeude);
            var wizard = await host.OpenAsync<ExportLegendWizardViewModel>(host.Start().ExportLegendCommand);

            var options = Assert.IsType<LegendExportOptionsPageViewModel>(wizard.CurrentPageViewModel);
            // Only visible entries are exported, and no AV templates are built.
            options.ExportOnlyVisibleLegends = true;
            options.CreateTemplateForAvEntries = false;
            Assert.True(wizard.CanNavigateNext);
            var files = await Host.NextAsync<LegendExportFileOptionPageViewModel>(wizard);
            Assert.Equal("Select the files to export the legend and the queries to", files.PageHeader);
            files.PrimaryFileName = host.Folder + "/legend.xml";
            files.SecondaryFileName = host.Folder + "/queries.xml";
            Assert.True(wizard.CanNavigateNext);
            var summary = await Host.NextAsync<LegendExportSummaryPageViewModel>(wizard);

            // Display entries come first and then groups; Strassen is missing because it is
            // switched off.
            Assert.Equal(new[] { "Gebaeude", "Basis" }, summary.LegendContext.ProcessedItems.Select(i => i.ProcessedItemName));
            Assert.Equal(new[] { "Gebaeude" }, summary.QueryContext.ProcessedItems.Select(i => i.ProcessedItemName));
            Assert.All(summary.LegendContext.ProcessedItems.Concat(summary.QueryContext.ProcessedItems), i => Assert.Equal(ProcessedItemState.Succeded, i.State));
            var entries = XElement.Load(files.PrimaryFileName).Element("LegendEntries").Elements().ToList();
            // The exported entry refers to its query by name, even though a coordinate
            // transformation sits between the query and the entry.
            Assert.Equal("Gebaeude", entries[0].Element("QueryReference").Element("Name").Value);
            Assert.Equal("AreaStyle", entries[0].Element("Style").Element("Name").Value);
            Assert.Equal("Gebaeude", entries[1].Element("GroupEntries").Elements().Single().Element("Name").Value);
            var query = XElement.Load(files.SecondaryFileName).Element("Queries").Elements().Single();
            // The filter is the "ID > 0" that AddQuery set.
            Assert.Equal("ID > 0", query.Element("AttributeFilterPipe").Element("Filter").Value);
        }

        [Fact]
        public async Task ImportLegendPutsTheEntriesOfALegendFileWithTheQueriesOfAQueryFileIntoTheMapWindow()
        {
            var host = new Host();
            var wizard = await host.OpenAsync<ImportLegendWizardViewModel>(host.Start().ImportLegendCommand);

            var options = Assert.IsType<LegendImportOptionsPageViewModel>(wizard.CurrentPageViewModel);
            // With query import on, the file page asks for a legend file and a query file, as its
            // header shows.
            options.IncludeQueryImport = true;
            var files = await Host.NextAsync<LegendImportFileOptionPageViewModel>(wizard);
            Assert.Equal("Select the legend file and the query file to import", files.PageHeader);
            files.PrimaryFileName = host.File("legend.txt", OldLegend);
            files.SecondaryFileName = host.File("queries.xml", Queries);
            Assert.True(wizard.CanNavigateNext);
            var summary = await Host.NextAsync<LegendImportSummaryPageViewModel>(wizard);

            Assert.Equal(new[] { "Gebaeude" }, summary.QueryContext.ProcessedItems.Select(i => i.ProcessedItemName));
            Assert.Equal(new[] { "Gebaeude", "Basis" }, summary.LegendContext.ProcessedItems.Select(i => i.ProcessedItemName));
            Assert.Null(summary.WarningText);
            var legend = host.Legend();
            var gebaeude = (LegendEntry)legend.DisplayEntries[1];
            // Checks the entry's name, its Title property, the style name, its first style
            // property, and the filter of the query under the entry's transformation.
            Assert.Equal(new[] { "Gebaeude", "Alle Gebaeude", "AreaStyle", "Simple Fill Style", "ART = 1" }, new[]
            {
                gebaeude.Name, (string)gebaeude.PropertySet["Title"].Value, ((StyleDefinition)gebaeude.Style).Name,
                (string)((StyleDefinition)gebaeude.Style).StyleProperties[0].Value,
                ((AttributeFilterPipe)LegendWorkspace.Unwrap(gebaeude.InputRecordset).GetExtension("AttributeFilterPipe")).Filter
            });
            var basis = (LegendEntry)legend.GroupEntries[1];
            // Assert.Same proves that the group holds the display entry itself, not a copy of it.
            Assert.Same(gebaeude, basis.GroupEntries[1]);
        }
    }

    /// <summary>
    /// Sets up a map window's legend and the workspace's queries on the GeoMedia stand-in, as a GeoMedia user would.
    /// </summary>
    internal static class LegendWorkspace
    {
        /// <summary>
        /// The legend of the active map window, reached through the cast to its view.
        /// </summary>
        public static Legend Legend(this Host host)
        {
            return ((_DMapview)((MapWindow)host.Application.ActiveWindow).MapView).Legend;
        }

        /// <summary>
        /// The Legend Manager of the host's workspace, as a command of GeoMedia builds it.
        /// </summary>
        public static ILegendManager LegendManager(this Host host)
        {
            // A separate command is built on each call; it is initialized but never activated.
            var command = new MelleRelCommand();
            command.Initialize(host.Application, null);
            return command.Services.CreateScope().ServiceProvider.GetRequiredService<ILegendManager>();
        }

        /// <summary>
        /// Adds an attribute query on a table of the host's connection to the folder "Queries".
        /// </summary>
        public static Query AddQuery(this Host host, string name, string table)
        {
            var document = (Document)host.Application.Document;
            ((Connections)document.Connections).Item(Host.Connection).CreateOriginatingPipe(out var origin);
            // The origin reads the given table of the host's connection, with the geometry in
            // "Geometry".
            origin.Table = table;
            origin.GeometryFieldName = "Geometry";
            var filter = (AttributeFilterPipe)host.Application.CreateService("GeoMedia.AttributeFilterPipe");
            filter.InputRecordset = origin.OutputRecordset;
            filter.Filter = "ID > 0";
            // The query is the "Name" extension of the filter's output recordset; it is named and
            // then filed in the "Queries" subfolder.
            var query = (Query)filter.OutputRecordset.GetExtension("Name");
            query.Name = name;
            ((QueryFolder)document.QueryFolder).QuerySubFolders["Queries"].Queries.Append(query);
            return query;
        }

        /// <summary>
        /// Adds a display entry that shows the query through a coordinate transformation, with a style and a title.
        /// </summary>
        public static LegendEntry AddDisplayEntry(this Host host, string name, Query query)
        {
            var entry = host.NewEntry(name, "Display");
            // The transformation sits between the query and the entry; Unwrap removes it again
            // when the import is checked.
            var transformation = (CSSTransformPipe)host.Application.CreateService("GeoMedia.CSSTransformPipe");
            transformation.InputRecordset = query.Recordset;
            entry.InputRecordset = transformation.OutputRecordset;
            entry.GeometryFieldName = "Geometry";
            var style = (StyleDefinition)host.Application.CreateService("GeoMedia.StyleDefinition");
            style.Name = "AreaStyle";
            // The style has a Color property with a colour-ramp animation attached to it.
            var color = style.StyleProperties.Add("Color");
            color.Value = 255;
            var blink = color.AnimationProperties.Add("Color");
            blink.Value = 65280;
            blink.TransitionInterval = 500;
            blink.TransitionType = StyleTransitionTypeConstants.styleTransitionRampColor;
            entry.Style = style;
            // The entry is appended to the legend's display entries, so entries appear in the
            // order they are added.
            host.Legend().DisplayEntries.Append(entry);
            return entry;
        }

        public static LegendEntry AddGroupEntry(this Host host, string name, params LegendEntry[] members)
        {
            // The members are appended as the same objects, not copies, and the group then goes
            // into the legend's group entries.
            var group = host.NewEntry(name, "Group_1");
            foreach (var member in members)
            {
                group.GroupEntries.Append(member);
            }

            host.Legend().GroupEntries.Append(group);
            return group;
        }

        /// <summary>
        /// The recordset under the coordinate transformation that a legend entry puts on top of its input.
        /// </summary>
        public static GRecordset Unwrap(GRecordset recordset)
        {
            // Returns the transformation's input when the recordset carries a CSSTransformPipe
            // extension, and the recordset itself otherwise.
            return recordset.GetExtension("CSSTransformPipe") is CSSTransformPipe transformation ? transformation.InputRecordset : recordset;
        }

        private static LegendEntry NewEntry(this Host host, string name, string type)
        {
            // A new entry is switched on, serves every purpose, scales its style to paper, and
            // gets a Title property equal to its name.
            var entry = (LegendEntry)host.Application.CreateService("GeoMedia.LegendEntry");
            entry.Name = name;
            entry.Type = type;
            entry.DisplayMode = (int)DisplayModeConstants.ModeOn;
            entry.Purpose = LegendEntryPurposeConstants.purposeAll;
            entry.StyleScaling = LegendEntryStyleScalingConstants.styleScalingPaper;
            var title = (GMProperty)host.Application.CreateService("GeoMedia.GMProperty");
            title.Name = "Title";
            title.Value = name;
            entry.PropertySet.Append(title);
            return entry;
        }
    }
}

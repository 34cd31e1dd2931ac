/*
 * End-to-end tests of the query import and export wizards started from the dashboard. An old query
 * file is imported with an edited variable value. Selected queries are exported together with the
 * queries they reference, and a second host imports that file to the same queries. The helpers
 * build GeoMedia queries directly, read the workspace folder "Queries" and format summary lines,
 * and AssertGebaeudeQueries checks both results the same way. QueriesOf and Lines are internal
 * because QueryFileRuleTests uses them too.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PDBPipe;
using MelleRel.Ui.ViewModels;
using MelleRel.Ui.ViewModels.Pages;
using Xunit;
using Connection = Intergraph.GeoMedia.PClient.Connection;
using Connections = Intergraph.GeoMedia.PClient.Connections;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;
using OriginatingPipe = Intergraph.GeoMedia.PClient.OriginatingPipe;

namespace NorbemexPro.Tests.LegendManager
{
    public class QueryJobTests
    {
        [Fact]
        public async Task ImportQueriesImportsTheQueriesOfAnOldQueryFileWithTheVariableValuesIntoTheWorkspace()
        {
            var host = new Host();
            // Gebaeude reads table GEBAEUDE, filters on <GEM> and has query group Basis;
            // Gebaeude_Gross refers to Gebaeude through q=.
            var file = host.File("queries.txt", @"24-01-01.0.B
NORBEMEX Pro Queries
000002
VAR
title=Gemeinde waehlen
var=GEM
prompt=Gemeindenummer
default=261
ENDVAR
Gebaeude
  d=Alle Gebaeude einer Gemeinde
  qg=Basis
  p=AttributeFilterPipe
    f=BFSNR = <GEM>
    p=OriginatingPipe
      c=MyConnection
      t=GEBAEUDE
      g=Geometry
Gebaeude_Gross
  d=Grosse Gebaeude
  p=AttributeFilterPipe
    f=FLAECHE > 500
    q=Gebaeude
");
            var wizard = await host.OpenAsync<ImportQueriesWizardViewModel>(host.Start().ImportQueriesCommand);
            Assert.False(wizard.Processing);
            ((SelectQueryFilePageViewModel)wizard.CurrentPageViewModel).PrimaryFileName = file;
            // The view binds to a page when it is shown, before the page is entered.
            var shown = new List<string>();
            // Records the notifications that the variable page raises after it becomes current, to
            // show that it fills its title and variables while the view is already bound.
            wizard.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(wizard.CurrentPageViewModel) && wizard.CurrentPageViewModel is VariableEditorPageViewModel page)
                {
                    page.PropertyChanged += (__, p) => shown.Add(p.PropertyName);
                    (page.VariableDefinitions as INotifyCollectionChanged).CollectionChanged += (__, c) => shown.Add(c.Action.ToString());
                }
            };
            var variables = await Host.NextAsync<VariableEditorPageViewModel>(wizard);
            Assert.Equal("Gemeinde waehlen", variables.Title);
            Assert.Subset(new HashSet<string>(shown), new HashSet<string> { "Title", "Add" });
            // Sets GEM to 230, so the imported filter must read "BFSNR = 230" and not the default
            // 261.
            variables.VariableDefinitions.Single(v => v.Name == "GEM").Value = "230";
            var loaded = await Host.NextAsync<QueryLoadSummaryPageViewModel>(wizard);
            Assert.Equal(new[] { "Gebaeude", "Gebaeude_Gross" }, loaded.QueryDataToImport.Select(q => q.QueryName));
            var summary = await Host.NextAsync<QueryImportSummaryPageViewModel>(wizard);

            Assert.Equal(new[] { "Gebaeude Succeded", "Gebaeude_Gross Succeded" }, Lines(summary.QueryContext));
            AssertGebaeudeQueries(host);
        }

        [Fact]
        public async Task ExportQueriesWritesTheSelectedQueriesAndTheQueriesTheyReferenceToAFileThatImportsTheSameQueries()
        {
            var host = new Host();
            // Gebaeude carries a description and the query group property; Gebaeude_Gross is built
            // on Gebaeude's own recordset, and Strassen is unrelated.
            var gebaeude = AddQuery(host, "Gebaeude", "BFSNR = 230", Table(host, "GEBAEUDE"));
            gebaeude.Description = "Alle Gebaeude einer Gemeinde";
            gebaeude.PropertySet.SetValue("AMTQUERYGROUP", "Basis");
            AddQuery(host, "Gebaeude_Gross", "FLAECHE > 500", gebaeude.Recordset).Description = "Grosse Gebaeude";
            AddQuery(host, "Strassen", "BREITE > 5", Table(host, "STRASSEN"));
            var file = Path.Combine(host.Folder, "queries.xml");

            var wizard = await host.OpenAsync<ExportQueriesWizardViewModel>(host.Start().ExportQueriesCommand);
            var selection = (QueryExportSelectionPageViewModel)wizard.CurrentPageViewModel;
            Assert.Equal(new[] { "Gebaeude", "Gebaeude_Gross", "Strassen" }, selection.AllAvailableQueryNames);
            // Selects only Gebaeude_Gross: the event args list nothing removed and one name added.
            selection.SelectionChangedCommand.Execute(new SelectionChangedEventArgs(null, new string[0], new[] { "Gebaeude_Gross" }));
            (await Host.NextAsync<SaveQueryFilePageViewModel>(wizard)).PrimaryFileName = file;
            var summary = await Host.NextAsync<QueryExportSummaryPageViewModel>(wizard);

            // The export lists the selected query first and then Gebaeude, which it references;
            // Strassen is not written.
            Assert.Equal(new[] { "Gebaeude_Gross Succeded", "Gebaeude Succeded" }, Lines(summary.QueryContext));
            var target = new Host();
            var import = await target.OpenAsync<ImportQueriesWizardViewModel>(target.Start().ImportQueriesCommand);
            ((SelectQueryFilePageViewModel)import.CurrentPageViewModel).PrimaryFileName = file;
            await Host.NextAsync<QueryLoadSummaryPageViewModel>(import);
            // The import orders Gebaeude before Gebaeude_Gross, because one depends on the other.
            Assert.Equal(new[] { "Gebaeude Succeded", "Gebaeude_Gross Succeded" }, Lines((await Host.NextAsync<QueryImportSummaryPageViewModel>(import)).QueryContext));
            Assert.Equal(2, QueriesOf(target).Count);
            AssertGebaeudeQueries(target);
        }

        internal static Queries QueriesOf(Host host)
        {
            var queryFolder = (QueryFolder)((Document)host.Application.Document).QueryFolder;
            // Workspace queries live in the subfolder "Queries" of the document's query folder.
            return queryFolder.QuerySubFolders["Queries"].Queries;
        }

        internal static string[] Lines(MelleRel.Ui.ViewModels.Data.ProcessingSummaryViewModel summary)
        {
            // Formats "name State", adding ": error" only when an error description is present.
            return summary.ProcessedItems.Select(i => $"{i.ProcessedItemName} {i.State}{(i.ErrorDescription is null ? "" : ": " + i.ErrorDescription)}").ToArray();
        }

        private static GRecordset Table(Host host, string table)
        {
            ((Connections)((Document)host.Application.Document).Connections).Item(Host.Connection).CreateOriginatingPipe(out var pipe);
            pipe.Table = table;
            pipe.GeometryFieldName = "Geometry";
            return pipe.OutputRecordset;
        }

        private static Query AddQuery(Host host, string name, string filter, GRecordset input)
        {
            var pipe = (AttributeFilterPipe)host.Application.CreateService("GeoMedia.AttributeFilterPipe");
            pipe.Filter = filter;
            pipe.InputRecordset = input;
            // The query is the Name extension of the filter's output recordset; naming it and
            // appending it to the folder adds it to the workspace.
            var query = (Query)pipe.OutputRecordset.GetExtension("Name");
            query.Name = name;
            QueriesOf(host).Append(query);
            return query;
        }

        private static void AssertGebaeudeQueries(Host host)
        {
            var gebaeude = QueriesOf(host)["Gebaeude"];
            var filter = (AttributeFilterPipe)gebaeude.Recordset.GetExtension("AttributeFilterPipe");
            var table = (OriginatingPipe)filter.InputRecordset.GetExtension("OriginatingPipe");
            Assert.Equal(
                ("Alle Gebaeude einer Gemeinde", "Basis", "BFSNR = 230", Host.Connection, "GEBAEUDE", "Geometry"),
                (gebaeude.Description, (string)gebaeude.PropertySet.GetValue("AMTQUERYGROUP"), filter.Filter, ((Connection)table.Connection).Name, table.Table, table.GeometryFieldName));
            var gross = QueriesOf(host)["Gebaeude_Gross"];
            var grossFilter = (AttributeFilterPipe)gross.Recordset.GetExtension("AttributeFilterPipe");
            Assert.Equal(("Grosse Gebaeude", "FLAECHE > 500"), (gross.Description, grossFilter.Filter));
            // Gebaeude_Gross must read the very recordset of Gebaeude, so the reference is a live
            // chain and not a copy of the pipeline.
            Assert.Same(gebaeude.Recordset, grossFilter.InputRecordset);
        }
    }
}

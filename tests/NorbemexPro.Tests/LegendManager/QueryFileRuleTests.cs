/*
 * Tests reading old text query files and the XML exchange format. Each pipe type round trips from
 * an old file through export and re-import, and nested aggregations are written and read back.
 * Broken queries are reported one by one, variables are replaced, the import wizard rereads a
 * changed file, reference cycles are rejected, and decimals and versions are read independent of
 * culture. Services builds a new service scope from an initialised MelleRelCommand, and Manager
 * resolves the ILegendManager from it, so each host gets its own manager. Header and Basis make a
 * base file with two queries, which the test queries reference through q=.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using MelleRel;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Variable;
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.IO.Builder;
using MelleRel.Ui.ViewModels;
using MelleRel.Ui.ViewModels.Pages;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace NorbemexPro.Tests.LegendManager
{
    public class QueryFileRuleTests
    {
        // A version before 17-10-16.0.B: the importers also write each pipe's PropertiesControlProgID.
        private const string Header = "17-01-01.0.B\nNORBEMEX Pro Queries\n";

        /// <summary>
        /// Basis filters GEBAEUDE through a nested OriginatingPipe, and Strassen reads STRASSEN
        /// with its own filter; every test query refers to one or both of them.
        /// </summary>
        private const string Basis = @"Basis
  p=AttributeFilterPipe
    f=ART = 1
    p=OriginatingPipe
      c=MyConnection
      t=GEBAEUDE
      g=Geometry
Strassen
  p=OriginatingPipe
    c=MyConnection
    t=STRASSEN
    f=BREITE > 5
";

        /// <summary>
        /// Each row gives a pipe block for a query named Test and a fragment the XML export must
        /// contain. The fragment does not always repeat the old value: in the spatial subset row,
        /// o=8 is expected as SpatialOperator 9.
        /// </summary>
        [Theory]
        [InlineData("  p=JoinPipe\n    t=1\n    p=AttributeFilterPipe\n      f=A = 1\n      q=Basis\n    q=Strassen\n    u=1\n    f=ID\n    f=GEB_ID\n", "<RightSideFieldName>GEB_ID</RightSideFieldName>")]
        [InlineData("  p=UnionPipe\n    osm=UnionAllRecordsets\n    c=2\n    p=AttributeFilterPipe\n      f=A = 1\n      q=Basis\n    p=AttributeFilterPipe\n      f=A = 2\n      q=Strassen\n", "<OutputSchemaMode>UnionAllRecordsets</OutputSchemaMode>")]
        [InlineData("  p=SchemaProjectionPipe\n    fm=IncludeFields\n    fl=ID FLAECHE\n    ro=0\n    c=1\n    fdi=FLAECHE\n    fdo=FLAECHE_M2\n    fdr=-1\n    fda=\n    q=Basis\n", "<OutputName>FLAECHE_M2</OutputName>")]
        [InlineData("  p=BufferPipe\n    bt=LinearRoundEnd\n    dt=ConstantDistance\n    di=10\n    du=1\n    ig=Geometry\n    og=Puffer\n    q=Strassen\n", "<InputDistance>10</InputDistance>")]
        [InlineData("  p=SpatialSubsetPipe\n    g=Geometry\n    i=Geometry\n    n=-1\n    o=8\n    d=5\n    q=Basis\n    q=Strassen\n", "<SpatialOperator>9</SpatialOperator>")]
        [InlineData("  p=SpatialDifferencePipe\n    i=Geometry\n    mg=Geometry\n    og=Rest\n    s=Status\n    q=Basis\n    q=Strassen\n", "<OutputStatusFieldName>Status</OutputStatusFieldName>")]
        [InlineData("  p=SpatialIntersectionPipe\n    l=Geometry\n    r=Geometry\n    r=Schnitt\n    o=1\n    q=Basis\n    q=Strassen\n", "<OutputGeometryFieldName>Schnitt</OutputGeometryFieldName>")]
        [InlineData("  p=AggregationPipe\n    ig=Geometry\n    dg=Geometry\n    so=1\n    ro=Nearest\n    ijf=ID\n    djf=GEB_ID\n    c=0\n    q=Basis\n    q=Strassen\n", "<InputGeometryFieldName>Geometry</InputGeometryFieldName>")]
        public void APipeOfAnOldQueryFileIsExportedToAQueryFileThatImportsTheSameQuery(string pipe, string written)
        {
            var source = new Host();
            var manager = Manager(source);
            // Every item of the import has to be free of errors, including the referenced Basis
            // and Strassen.
            Assert.All(manager.ImportQueries(source.File("old.txt", Header + Basis + "Test\n" + pipe)), item => Assert.Null(item.ErrorDetails));
            var exported = Path.Combine(source.Folder, "queries.xml");
            Assert.All(manager.ExportQueries(exported, new() { "Test" }), item => Assert.Null(item.ErrorDetails));
            Assert.Contains(written, File.ReadAllText(exported));

            // The exported file is imported into a fresh host and exported again; equal Queries
            // elements show that export and import turn the file back into itself.
            var target = new Host();
            manager = Manager(target);
            Assert.All(manager.ImportQueries(exported), item => Assert.Null(item.ErrorDetails));
            var again = Path.Combine(target.Folder, "queries.xml");
            manager.ExportQueries(again, new() { "Test" });
            Assert.Equal(XElement.Load(exported).Element("Queries").ToString(), XElement.Load(again).Element("Queries").ToString());
        }

        [Fact]
        public void AnAggregationInAnyInputOfAPipeIsWrittenToAQueryFileAndReadBack()
        {
            // A local helper that makes an AggregationPipe with detail query Strassen over any
            // input.
            AggregationPipe Aggregation(PipelineBase input) => new() { Input = input, DetailPipe = new QueryReference { ReferencedQueryName = "Strassen" } };
            var union = new UnionPipe();
            union.InputPipes.Add(Aggregation(new QueryReference { ReferencedQueryName = "Basis" }));
            // The union's first input is reused as a shared input, so an aggregation sits in every
            // input slot of the join, subset, difference and intersection pipes.
            union.InputPipes.Add(new JoinPipe { LeftInput = Aggregation(union.InputPipes[0]), RightInput = union.InputPipes[0] });
            union.InputPipes.Add(new SpatialSubsetPipe { Input = union.InputPipes[0], FilterPipe = union.InputPipes[0] });
            union.InputPipes.Add(new SpatialDifferencePipe { Input = union.InputPipes[0], MaskPipe = union.InputPipes[0] });
            union.InputPipes.Add(new SpatialIntersectionPipe { LeftInput = union.InputPipes[0], RightInput = union.InputPipes[0] });
            // Counting every occurrence of a shared pipe gives 12 aggregations: union
            // 1+3+2+2+2=10, plus the outer pipe and its detail. The count asserted below expects
            // each occurrence to be written out.
            var query = new Query { Name = "Test", Input = new AggregationPipe { Input = union, DetailPipe = union.InputPipes[0] } };
            var host = new Host();
            // The exchange parser is used directly, bypassing the manager.
            var parser = Services(host).GetRequiredService<IQueryExchangeResourceAccess>();
            var file = Path.Combine(host.Folder, "queries.xml");
            Assert.Null(parser.ExportQueries(new() { query }, file).Single().ErrorDetails);

            var again = Path.Combine(host.Folder, "again.xml");
            // Import with no variables and export of the successful items again; the second file
            // must match the first.
            Assert.Null(parser.ExportQueries(parser.ImportQueries(file, null).SuccessfulItems, again).Single().ErrorDetails);
            Assert.Equal(12, Regex.Matches(File.ReadAllText(again), "<AggregationPipe").Count);
            Assert.Equal(XElement.Load(file).Element("Queries").ToString(), XElement.Load(again).Element("Queries").ToString());
        }

        [Fact]
        public async Task AQueryWithAWrongLineIsReportedFailedAndTheOthersImport()
        {
            var host = new Host();
            // Unbekannt has an unknown key, Verweis refers to a missing query, Leer has no pipe,
            // Danach follows Leer, and Zuletzt is valid.
            var file = host.File("queries.txt", Header + Basis + @"Unbekannt
  p=AttributeFilterPipe
    zz=1
    q=Basis
Verweis
  p=AttributeFilterPipe
    f=A = 1
    q=Fehlt
Leer
  d=Ohne Eingang
Danach
  p=AttributeFilterPipe
    f=A = 1
    q=Basis
Zuletzt
  p=AttributeFilterPipe
    f=A = 2
    q=Strassen
");
            var wizard = await host.OpenAsync<ImportQueriesWizardViewModel>(host.Start().ImportQueriesCommand);
            ((SelectQueryFilePageViewModel)wizard.CurrentPageViewModel).PrimaryFileName = file;
            var loaded = await Host.NextAsync<QueryLoadSummaryPageViewModel>(wizard);
            // Loading rejects Unbekannt and Leer, and skips Danach because it follows Leer;
            // Zuletzt is read again after that. Verweis loads, because a missing reference is only
            // found at import.
            Assert.Equal(
                new[]
                {
                    "Unbekannt: The line '    zz=1' cannot be assigned to the pipe AttributeFilterPipe.",
                    "Leer: The query could not be read: its pipeline structure is invalid.",
                    "Danach: The query was not read because it follows a query with an invalid pipeline structure."
                },
                loaded.QueryReadErrors.Select(e => $"{e.QueryName}: {e.ErrorText}"));
            var summary = await Host.NextAsync<QueryImportSummaryPageViewModel>(wizard);

            // Only Verweis fails at import, with the missing query named; the three others
            // succeed.
            Assert.Equal(
                new[]
                {
                    "Basis Succeded",
                    "Strassen Succeded",
                    "Verweis Failed: The referenced query 'Fehlt' was not found in the query folders of the GeoWorkspace.",
                    "Zuletzt Succeded"
                },
                QueryJobTests.Lines(summary.QueryContext));
            // The workspace holds only the successful queries, in import order.
            Assert.Equal(new[] { "Basis", "Strassen", "Zuletzt" }, QueryJobTests.QueriesOf(host).Cast<Intergraph.GeoMedia.PDBPipe.Query>().Select(q => q.Name));
        }

        [Theory]
        [InlineData("f=BFSNR = <GEM> AND JAHR = <JAHR>", "BFSNR = 261 AND JAHR = 2024")]
        [InlineData("f=BFSNR = <OHNE>", null)]
        public void EachVariableOfALineIsReplacedByItsValue(string line, string filter)
        {
            var host = new Host();
            // GEM has default 261 and JAHR 2024, while OHNE has a prompt but no default.
            var file = host.File("queries.txt", Header + @"VAR
title=Auswahl
var=GEM
prompt=Gemeinde
default=261
var=JAHR
default=2024
var=OHNE
prompt=Ohne Vorgabe
ENDVAR
Test
  p=AttributeFilterPipe
    " + line + @"
    q=Basis
");
            var manager = Manager(host);
            // GetVariableSection reads the VAR block with its defaults, and ReadQueryFile replaces
            // every <name> in the lines with those values.
            var read = manager.ReadQueryFile(file, manager.GetVariableSection(file, ExportFileType.OldQueryFile));

            Assert.Equal(filter, ((AttributeFilterPipe)read.SuccessfulItems.SingleOrDefault()?.QueryFromFile.Input)?.Filter);
            // A line that uses OHNE gives no successful item, so the null-conditional chain yields
            // a null filter, and exactly one failure with 1005.
            Assert.Equal(filter is null ? new[] { 1005 } : new int[0], read.FailedItems.Select(f => f.ErrorDetails.ErrorCode));
        }

        [Fact]
        public async Task AQueryFileIsReadAnewWhenItsVariablesChangeOrItIsChosenAgain()
        {
            var host = new Host();
            // Basis now filters on <GEM>, so the loaded filter shows which value was used.
            var file = host.File("queries.txt", Header + "VAR\nvar=GEM\ndefault=261\nENDVAR\n" + Basis.Replace("ART = 1", "BFSNR = <GEM>"));
            var dashboard = host.Start();
            var wizard = await host.OpenAsync<ImportQueriesWizardViewModel>(dashboard.ImportQueriesCommand);
            ((SelectQueryFilePageViewModel)wizard.CurrentPageViewModel).PrimaryFileName = file;
            await Host.NextAsync<VariableEditorPageViewModel>(wizard);
            await Host.NextAsync<QueryLoadSummaryPageViewModel>(wizard);
            // Going back and setting GEM to 230 must make the load page read the file again and
            // not reuse the earlier result with 261.
            await wizard.BackCommandAsync.ExecuteAsync(null);
            ((VariableEditorPageViewModel)wizard.CurrentPageViewModel).VariableDefinitions[0].Value = "230";
            var loaded = await Host.NextAsync<QueryLoadSummaryPageViewModel>(wizard);
            Assert.Equal("BFSNR = 230", ((AttributeFilterPipe)loaded.QueryDataToImport[0].QueryData.QueryFromFile.Input).Filter);
            await Host.NextAsync<QueryImportSummaryPageViewModel>(wizard);
            await wizard.NextCommandAsync.ExecuteAsync(null);

            // A second wizard on the same file reloads it, and every query is now flagged as
            // already in the workspace by the first run.
            wizard = await host.OpenAsync<ImportQueriesWizardViewModel>(dashboard.ImportQueriesCommand);
            ((SelectQueryFilePageViewModel)wizard.CurrentPageViewModel).PrimaryFileName = file;
            await Host.NextAsync<VariableEditorPageViewModel>(wizard);
            loaded = await Host.NextAsync<QueryLoadSummaryPageViewModel>(wizard);
            Assert.All(loaded.QueryDataToImport, q => Assert.True(q.QueryExistsInWorkspace));
        }

        [Fact]
        public async Task AQueryFileThatIsNoLongerAQueryFileWhenItIsLoadedIsReported()
        {
            var host = new Host();
            var file = host.File("queries.txt", Header + Basis);
            var wizard = await host.OpenAsync<ImportQueriesWizardViewModel>(host.Start().ImportQueriesCommand);
            ((SelectQueryFilePageViewModel)wizard.CurrentPageViewModel).PrimaryFileName = file;
            // The file is overwritten after it was chosen with another type line, so only the
            // check made at load time can catch it.
            host.File("queries.txt", "17-01-01.0.B\nNORBEMEX Pro Texte\n" + Basis);
            var loaded = await Host.NextAsync<QueryLoadSummaryPageViewModel>(wizard);

            Assert.Equal("The selected file is not a query file (file type 'NORBEMEX Pro Texte').", loaded.WarningText);
            // The warning names the file type found, and Next stays disabled.
            Assert.False(wizard.CanNavigateNext);
        }

        [Fact]
        public void QueriesThatReferenceEachOtherAreNotImportedAndAQueryThatAlsoReferencesItselfIsImportedAfterTheOther()
        {
            var host = new Host();
            var manager = Manager(host);
            // A and B reference each other: ImportQueries throws an ImportException with 1104
            // instead of reporting items.
            var cycle = Assert.Throws<MelleRel.Common.ImportException>(() => manager.ImportQueries(
                host.File("cycle.txt", Header + "A\n  p=AttributeFilterPipe\n    f=X = 1\n    q=B\nB\n  p=AttributeFilterPipe\n    f=X = 2\n    q=A\n")));
            Assert.Equal(1104, cycle.ErrorCode);

            // Rest refers to itself and to Basis. It comes first in the file but is imported after
            // Basis and Strassen.
            var imported = manager.ImportQueries(host.File("self.txt",
                Header + "Rest\n  p=SpatialDifferencePipe\n    i=Geometry\n    mg=Geometry\n    og=Rest\n    q=Rest\n    q=Basis\n" + Basis));
            Assert.Equal(new[] { "Basis", "Strassen", "Rest" }, imported.Select(i => i.ProcessedItemName));
        }

        [Fact]
        public void AnEmptyLineBetweenTheLinesOfAQueryIsSkipped()
        {
            var builder = Services(new Host()).GetRequiredService<IQueryBuilder>();

            // The blank line sits between the description and the pipe; the query is built with no
            // variables and version 24-01-01.0.B.
            var query = builder.BuildQuery("Test\n  d=Danach leer\n\n  p=AttributeFilterPipe\n    f=A = 1\n    q=Basis\n",
                new List<VariableDefinition>(), new FileVersion("24-01-01.0.B"), out var errors);

            Assert.Empty(errors);
            Assert.Equal("A = 1", ((AttributeFilterPipe)query.Input).Filter);
        }

        [Fact]
        public void AnOldQueryFileIsReadTheSameWithADecimalCommaAndWithAVersionOfOtherDigitCounts()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a decimal comma, so reading 1.5 as 1.5 shows that the number is parsed
            // independent of the culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var host = new Host();
                // The version 9-12-31 has a one-digit first part, and it must still count as older
                // than 17-10-16, so it has to be compared as numbers, not as text.
                var file = host.File("queries.txt", "9-12-31.0.B\nNORBEMEX Pro Queries\nTest\n  p=MovePipe\n    dx=1.5\n    q=Basis\n");

                var move = (MovePipe)Manager(host).ReadQueryFile(file, null).SuccessfulItems.Single().QueryFromFile.Input;

                // 9-12-31 is older than 17-10-16: its pipes keep their PropertiesControlProgID.
                Assert.Equal((1.5, true), (move.DeltaX, move.DoesPipeSupportProgId));
            }
            finally
            {
                // Restores the thread culture for the tests that run after this one.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The services of a new dialog session of the Legend Manager on the host's workspace.
        /// </summary>
        private static IServiceProvider Services(Host host)
        {
            // Initialised with a null second argument. Each call makes a new scope, so scoped
            // services are not shared between calls or hosts.
            var command = new MelleRelCommand();
            command.Initialize(host.Application, null);
            return command.Services.CreateScope().ServiceProvider;
        }

        private static ILegendManager Manager(Host host)
        {
            return Services(host).GetRequiredService<ILegendManager>();
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Intergraph.GeoMedia.GeoMedia;
using MelleRel;
using MelleRel.Ui.Core;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace NorbemexPro.Tests.LegendManager
{
    /// <summary>
    /// Plays GeoMedia's part for the tests: a workspace on the GeoMedia stand-in, and the Legend Manager started on
    /// it as GeoMedia starts a command.
    /// </summary>
    internal sealed class Host
    {
        /// <summary>
        /// The name of the one connection. The query files of the tests name it as well, so the two
        /// must stay equal.
        /// </summary>
        public const string Connection = "MyConnection";

        public Host()
        {
            Application = new ApplicationClass();
            var connection = Application.AddConnection(Connection, "Access.GDatabase");
            connection.AddTable("GEBAEUDE", "Geometry", 3);
            connection.AddTable("STRASSEN", "Geometry", 2);
            Application.OpenMapWindow();
            // A random folder per host keeps the files of tests that run at the same time apart.
            Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Folder);
        }

        public ApplicationClass Application { get; }

        /// <summary>
        /// A new folder for the files of one test.
        /// </summary>
        public string Folder { get; }

        public MelleRelCommand Command { get; private set; }

        public DashboardViewModel Dashboard { get; private set; }

        /// <summary>
        /// Starts the command as GeoMedia does: Initialize, then Activate, which stops where its window needs WPF.
        /// The dashboard then is the one of that window's scope.
        /// </summary>
        public DashboardViewModel Start()
        {
            Command = new MelleRelCommand();
            Command.Initialize(Application, null);
            // Activate must throw. If it ever ran to the end, a window would be opened, and the
            // test fails instead. ThrowsAny accepts any exception type.
            Assert.ThrowsAny<Exception>(() => Command.Activate());
            // The dashboard comes from the command's registered factory, so it uses the command's
            // services like the real window does.
            var viewModels = Command.Services.GetRequiredService<Func<Type, ViewModel>>();
            Dashboard = (DashboardViewModel)viewModels(typeof(DashboardViewModel));
            return Dashboard;
        }

        public string File(string name, string content)
        {
            var path = Path.Combine(Folder, name);
            // Line endings are made "\n" so that content and removals by exact text match on any
            // checkout.
            System.IO.File.WriteAllText(path, content.Replace("\r\n", "\n"));
            return path;
        }

        /// <summary>
        /// Runs a dashboard command and waits until its wizard has entered its first page.
        /// </summary>
        public async Task<TWizard> OpenAsync<TWizard>(System.Windows.Input.ICommand dashboardCommand)
            where TWizard : WizardNavigationViewModel
        {
            dashboardCommand.Execute(null);
            // The page is shown before it has been entered; the wizard's status text is empty once it has.
            await Until(() => Dashboard.MainViewViewModel is TWizard wizard && wizard.CurrentPageViewModel != null
                && wizard.ProcessingStatusText == string.Empty);
            return (TWizard)Dashboard.MainViewViewModel;
        }

        public static async Task<TPage> NextAsync<TPage>(WizardNavigationViewModel wizard)
            where TPage : WizardPageViewModel
        {
            await wizard.NextCommandAsync.ExecuteAsync(null);
            // Fails when the wizard stayed on its page, for example because it could not go on.
            return Assert.IsType<TPage>(wizard.CurrentPageViewModel);
        }

        public static async Task Until(Func<bool> condition)
        {
            // Polls every 20 ms and fails after 10 seconds instead of waiting forever.
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                await Task.Delay(20);
            }
        }
    }
}

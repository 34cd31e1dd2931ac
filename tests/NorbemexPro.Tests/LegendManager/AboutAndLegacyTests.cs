using MelleRel;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace NorbemexPro.Tests.LegendManager
{
    public class AboutAndLegacyTests
    {
        [Fact]
        public void TheAboutDialogShowsThePlugInsAssemblyInformation()
        {
            var host = new Host();
            host.Start();

            var about = host.Command.Services.CreateScope().ServiceProvider.GetRequiredService<AboutDialogViewModel>();

            Assert.Equal("NORBEMEX Pro Legend Manager", about.AssemblyProduct);
            Assert.Equal("MelleRel", about.AssemblyName);
            // The expected version is read from the plug-in's own assembly, so a version bump does
            // not break this assertion.
            Assert.Equal(typeof(MelleRelCommand).Assembly.GetName().Version.ToString(), about.AssemblyVersion);
            Assert.Equal("(c) 2023-2025 Sample Systems Ltd.", about.AssemblyCopyright);
        }

        [Fact]
        public void TheLegacyLegendManagerCantStartWhenItsProgIdIsNotRegistered()
        {
            var host = new Host();
            var invoked = false;
            // The action only flips the flag, so the final assertion shows that starting the host
            // never ran it.
            host.Application.RegisterCommand("NORBEMEX_ET_LegendTools.LegendManager", () => invoked = true);

            var dashboard = host.Start();

            Assert.False(dashboard.StartLegacyLegendManagerCommand.CanExecute(null));
            Assert.False(invoked);
        }
    }
}

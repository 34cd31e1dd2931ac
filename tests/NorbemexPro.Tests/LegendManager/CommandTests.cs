/*
 * Initializes a MelleRelCommand with a new ApplicationClass and a null second argument, then
 * checks that a fresh scope of its services resolves ILegendManager and IConfigurationManager to
 * the concrete LegendManager and ConfigurationManager classes.
 */
using Intergraph.GeoMedia.GeoMedia;
using MelleRel;
using MelleRel.Manager.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace NorbemexPro.Tests.LegendManager
{
    public class CommandTests
    {
        [Fact]
        public void InitializeOnTheHostBuildsTheServicesOfTheLegendManager()
        {
            var command = new MelleRelCommand();
            command.Initialize(new ApplicationClass(), null);

            using (var scope = command.Services.CreateScope())
            {
                Assert.IsType<MelleRel.Manager.LegendManager>(scope.ServiceProvider.GetRequiredService<ILegendManager>());
                Assert.IsType<MelleRel.Manager.ConfigurationManager>(scope.ServiceProvider.GetRequiredService<IConfigurationManager>());
            }
        }
    }
}

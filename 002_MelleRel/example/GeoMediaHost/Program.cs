using System;
using Intergraph.GeoMedia.GeoMedia;
using MelleRel;

namespace GeoMediaHost
{
    /// <summary>
    /// Does GeoMedia's part for the Legend Manager, on the GeoMedia stand-in: a workspace, then the plug-in's
    /// command started as GeoMedia starts it.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main()
        {
            // The workspace: a connection with a table, the query folders "Queries" and "Features", and a map window
            // with its legend.
            var application = new ApplicationClass("Example.gws");
            application.AddConnection("Example", "Access.GDatabase").AddTable("GEBAEUDE", "Geometry", 3);
            application.OpenMapWindow();

            var command = new MelleRelCommand();
            command.Initialize(application, null);
            Console.WriteLine("The Legend Manager is initialized on Example.gws.");

            try
            {
                command.Activate();
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                Console.WriteLine("The Legend Manager's window could not be opened: " + ex.Message);
                return 1;
            }

            command.Terminate();
            return 0;
        }
    }
}

// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.Commands types that this project uses, written from how
// its code calls them.
using System;
using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.GMControls;
using Intergraph.GeoMedia.PCmdMgr;

namespace Intergraph.GeoMedia.Commands
{
    /// <summary>
    /// Base of a plug-in command. The host calls Initialize once, then Activate to run the command; a new command is
    /// done (IsDone is true) until it starts. Deactivate and Terminate end it.
    /// </summary>
    public abstract class ModelessCommand : IDisposable
    {
        public bool IsDone { get; protected set; } = true;

        protected Application GMApplication { get; private set; }

        protected CursorType CursorType { get; set; }

        public virtual void Initialize(Application rcwApplication, GMViewListeners rcwViewListeners)
        {
            GMApplication = rcwApplication;
        }

        public virtual void Activate()
        {
        }

        public virtual void Deactivate()
        {
        }

        public virtual void Terminate()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace MelleRel.Services
{
    /// <summary>
    /// Starts the legacy Legend Manager of GeoMedia once the Legend Manager's window is closed.
    /// </summary>
    public interface ILegacyLegendManagerLauncher
    {
        bool IsLegacyLegendManagerAvailable { get; }

        void StartLegacyLegendManagerAfterClose();
    }
}

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    /// <summary>
    /// An import/exporter that keeps what it created during one import run.
    /// </summary>
    internal interface IRunCacheable
    {
        /// <summary>
        /// Drops everything kept from the current import run, so the next run starts empty.
        /// </summary>
        void ClearRunCache();
    }
}

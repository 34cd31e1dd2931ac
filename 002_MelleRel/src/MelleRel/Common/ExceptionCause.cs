namespace MelleRel.Common
{
    /// <summary>
    /// Error codes (keys of their messages in the strings resource) of creating GeoMedia pipes.
    /// </summary>
    public enum ExceptionCause
    {
        ReopenRecordsetFailed = 1101,
        PipeCreationFailed = 1102,
        CreationFailedBecauseConnectionIsMissing = 1105
    }
}

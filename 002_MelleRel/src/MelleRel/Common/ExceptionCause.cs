namespace MelleRel.Common
{
    /// <summary>
    /// Error codes (keys of their messages in the strings resource) of creating GeoMedia pipes.
    /// </summary>
    public enum ExceptionCause
    {
        PipeCreationFailed = 1101,
        CreationFailedBecauseConnectionIsMissing = 1102,
        ReopenRecordsetFailed = 1105
    }
}

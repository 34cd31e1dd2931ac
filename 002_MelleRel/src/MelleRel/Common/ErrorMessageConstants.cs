namespace MelleRel.Common
{
    /// <summary>
    /// Error codes (keys of their messages in the strings resource) of unexpected errors while a query is
    /// written to or read from the GeoWorkspace.
    /// </summary>
    public enum ErrorMessageConstants
    {
        ErrorImportQuery = 1101,
        ErrorReadQuery = 1201
    }
}

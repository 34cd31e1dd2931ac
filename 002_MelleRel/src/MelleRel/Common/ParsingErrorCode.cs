namespace MelleRel.Common
{
    /// <summary>
    /// Error codes (keys of their messages in the strings resource) of reading queries and legends.
    /// </summary>
    public enum ParsingErrorCode
    {
        InvalidValueAssigned = 1006,
        ReferencedQueryNotFound = 1205,
        NoActiveMapWindow = 1505
    }
}

namespace MelleRel.Common
{
    /// <summary>
    /// Error codes (keys of their messages in the strings resource) of reading query and legend files.
    /// </summary>
    public static class LocalizationConstants
    {
        public const int L_1006_INVALID_VALUE_FOR_LEGEND_KEY = 1006;
        public const int L_1007_UNKNOWN_KEY_VALUE_PAIR = 1007;
        public const int L_1707_MISSING_LEGEND_ENTRY_NAME = 1707;
    }
}

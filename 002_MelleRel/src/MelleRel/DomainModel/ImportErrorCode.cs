namespace MelleRel.DomainModel
{
    /// <summary>
    /// Error codes of the legend import that the summary treats on their own.
    /// </summary>
    public static class ImportErrorCode
    {
        /// <summary>
        /// A group entry references a display entry that was not imported: the failure is already listed with
        /// the display entry.
        /// </summary>
        public const int DuplicateGroupEntries = 1508;
    }
}

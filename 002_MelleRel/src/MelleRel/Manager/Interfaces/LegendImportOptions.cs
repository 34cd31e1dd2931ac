/*
 * Three flags, fixed at construction, steer a legend import: delete current entries first (the old
 * legend is then kept for rollback), append new entries at the end, and switch display off for
 * empty entries.
 */
namespace MelleRel.Manager.Interfaces
{
    public class LegendImportOptions
    {
        public LegendImportOptions(bool deleteExistingLegendEntries, bool addNewEntriesAtEnd, bool displayOffForEmptyEntries)
        {
            DeleteExistingLegendEntries = deleteExistingLegendEntries;
            AddNewEntriesAtEnd = addNewEntriesAtEnd;
            DisplayOffForEmptyEntries = displayOffForEmptyEntries;
        }

        public bool DeleteExistingLegendEntries { get; private set; }
        public bool AddNewEntriesAtEnd { get; }
        public bool DisplayOffForEmptyEntries { get; }
    }
}

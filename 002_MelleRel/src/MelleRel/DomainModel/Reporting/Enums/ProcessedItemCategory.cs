/*
 * Kinds of items tracked in processing reports, with None as the default value 0.
 */
namespace MelleRel.DomainModel.Reporting.Enums
{
    public enum ProcessedItemCategory
    {
        None,
        LegendDisplayEntry,
        LegendGroupEntry,
        Query,
        LegendEntryReference
    }
}

/*
 * Outcome of processing an item, with None as the default value 0.
 */
namespace MelleRel.DomainModel.Reporting.Enums
{
    public enum ProcessedItemState
    {
        None,
        Succeded,
        Failed
    }
}

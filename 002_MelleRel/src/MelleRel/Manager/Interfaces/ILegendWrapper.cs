/*
 * Marker type with no members for a legend handed between SetLegend and
 * DeleteExistingLegendEntries.
 */
namespace MelleRel.Manager.Interfaces
{
    public interface ILegendWrapper
    {
    }
}

/*
 * Extends a legend save scope with the legend as it was before the new entries were saved.
 */
namespace MelleRel.Manager.Interfaces
{
    public interface ILegendSaveData : ILegendSaveScope
    {
        ILegendWrapper LegendBeforeSavingNewEntries { get; set; }
    }
}

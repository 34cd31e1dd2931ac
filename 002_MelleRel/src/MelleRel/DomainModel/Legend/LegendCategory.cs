/*
 * Legend entry categories, display or group, with fixed values 0 and 1.
 */
namespace MelleRel.DomainModel.Legend
{
    public enum LegendCategory
    {
        Display = 0,
        Group = 1
    }
}

/*
 * Operators for resolving several matches, numbered 0 to 5, with All as 0.
 */
namespace MelleRel.DomainModel.Query.Enums
{
    public enum ResolutionOperator
    {
        All = 0,
        None = 0x00000001,
        First = 0x00000002,
        Largest = 0x00000003,
        LargestOverlap = 0x00000004,
        Nearest = 0x00000005
    }
}

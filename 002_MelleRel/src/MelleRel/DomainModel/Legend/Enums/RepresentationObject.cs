/*
 * Kinds of objects a representation applies to, with fixed values 0 to 3.
 */
namespace MelleRel.DomainModel.Legend.Enums
{
    public enum RepresentationObject
    {
        NewText = 0,
        ObsoleteText = 1,
        ObsoleteSymbols = 2,
        ObsoleteBorders = 3
    }
}

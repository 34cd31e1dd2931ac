/*
 * The two marking actions that a representation configuration can apply.
 */
namespace MelleRel.DomainModel.Legend.Enums
{
    public enum RepresentationAction
    {
        Underline,
        Strikethrough
    }
}

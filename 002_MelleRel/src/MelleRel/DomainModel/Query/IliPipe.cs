/*
 * Subclass of NorbemexProPipe that adds no members; all behavior is inherited.
 */
namespace MelleRel.DomainModel.Query
{
    public class IliPipe : NorbemexProPipe
    {
    }
}

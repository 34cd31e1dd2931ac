/*
 * Subclass of NorbemexProPipe with no members of its own.
 */
namespace MelleRel.DomainModel.Query
{
    public class PointPipe : NorbemexProPipe
    {

    }
}

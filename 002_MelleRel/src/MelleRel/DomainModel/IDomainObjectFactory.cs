/*
 * Contract for creating a Pipe from a type name string.
 */
using MelleRel.DomainModel.Query;

namespace MelleRel.DomainModel
{
    interface IDomainObjectFactory
    {
        Pipe CreatePipe(string typeName);
    }
}

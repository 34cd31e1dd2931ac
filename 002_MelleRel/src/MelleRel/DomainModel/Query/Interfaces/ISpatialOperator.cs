/*
 * Contract for objects that expose a spatial operator as a plain integer code.
 */
using MelleRel.DomainModel.Query.Enums;

namespace MelleRel.DomainModel.Query.Interfaces
{
    public interface ISpatialOperator
    {
        int SpatialOperator { get; set; }
    }
}

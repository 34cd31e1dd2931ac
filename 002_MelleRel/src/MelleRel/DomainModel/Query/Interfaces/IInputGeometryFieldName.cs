/*
 * Contract for objects that name the field holding the input geometry.
 */
namespace MelleRel.DomainModel.Query.Interfaces
{
    public interface IInputGeometryFieldName
    {
        string InputGeometryFieldName { get; set; }
    }
}

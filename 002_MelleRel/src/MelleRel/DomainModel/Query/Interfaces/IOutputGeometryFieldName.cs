/*
 * Contract for objects that name the field holding the output geometry.
 */
namespace MelleRel.DomainModel.Query.Interfaces
{
    public interface IOutputGeometryFieldName
    {
        string OutputGeometryFieldName { get; set; }
    }
}

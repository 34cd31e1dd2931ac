/*
 * Contract for objects that name the field holding the output status.
 */
namespace MelleRel.DomainModel.Query.Interfaces
{
    public interface IOutputStatusFieldName
    {
        string OutputStatusFieldName { get; set; }
    }
}

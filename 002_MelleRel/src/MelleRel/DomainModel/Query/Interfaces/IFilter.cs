/*
 * Internal contract for objects that carry a settable filter string.
 */
namespace MelleRel.DomainModel.Query.Interfaces
{
    internal interface IFilter
    {
        string Filter { get; set; }
    }
}

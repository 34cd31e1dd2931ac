/*
 * Contract for objects that expose a settable distance as a double.
 */
namespace MelleRel.DomainModel.Query.Interfaces
{
    public interface IDistance
    {
        double Distance { get; set; }
    }
}

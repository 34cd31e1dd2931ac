/*
 * Transition kinds for animation properties, with fixed numeric values 0 to 2.
 */
namespace MelleRel.DomainModel.Legend.Enums
{
    public enum TransitionType
    {
        Standard = 0,
        RampValue = 1,
        RampColor = 2
    }
}

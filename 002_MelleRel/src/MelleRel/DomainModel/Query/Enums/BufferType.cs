/*
 * Buffer end styles, round or square, with fixed values 1 and 2.
 */
namespace MelleRel.DomainModel.Query.Enums
{
    public enum BufferType
    {
        LinearRoundEnd = 0x00000001,
        LinearSquareEnd = 0x00000002
    }
}

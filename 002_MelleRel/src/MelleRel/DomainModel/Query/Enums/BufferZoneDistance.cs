/*
 * Whether a buffer zone uses a constant distance or a variable distance.
 */
namespace MelleRel.DomainModel.Query.Enums
{
    public enum BufferZoneDistance
    {
        ConstantDistance = 0x00000001,
        VariableDistance = 0x00000002,
    }
}

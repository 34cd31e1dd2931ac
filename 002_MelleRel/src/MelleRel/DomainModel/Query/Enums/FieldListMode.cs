/*
 * Whether a field list names the fields to exclude or the fields to include.
 */
namespace MelleRel.DomainModel.Query.Enums
{
    public enum FieldListMode
    {
        ExcludeFields = 0x00000001,
        IncludeFields = 0x00000002,
    }
}

/*
 * How an output schema is formed from several recordsets: the first one, their union or their
 * intersection.
 */
namespace MelleRel.DomainModel.Query.Enums
{
    public enum OutputSchemaMode
    {
        FirstRecordset = 0,
        UnionAllRecordsets = 0x00000001,
        IntersectAllRecordsets = 0x00000002
    }
}

using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend;

internal class LegendEntryGeometryFieldPropertyBuilder : PropertyBuilderBase<LegendEntry>
{
    public LegendEntryGeometryFieldPropertyBuilder()
        : base("LegendEntry.GeometryFieldName")
    {
    }

    /// <summary>
    /// Null, empty or whitespace text leaves the entry's current GeometryFieldName unchanged and
    /// raises no error.
    /// </summary>
    protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
    {
        var textValue = (string)valueToAssign;

        //only assign the value, when it is not null or whitespace, to stay with the default value
        if (!string.IsNullOrWhiteSpace(textValue))
        {
            assignableObject.GeometryFieldName = textValue;
        }
    }
}

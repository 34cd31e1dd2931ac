/*
 * Copies the LegendEntry.Name text unchanged onto any legend entry or group, since it is built for
 * LegendEntryBase.
 */
using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend;

internal class LegendEntryNamePropertyBuilder : PropertyBuilderBase<LegendEntryBase>
{
    public LegendEntryNamePropertyBuilder()
        : base("LegendEntry.Name")
    {
    }

    protected override void AssignValue(LegendEntryBase assignableObject, object valueToAssign)
    {
        // The value is cast to string without any check for null or empty text.
        assignableObject.Name = (string)valueToAssign;
    }
}

/*
 * Sets a legend entry's Selected flag from the text under LegendEntry.Selected.
 */
using MelleRel.DomainModel.Legend;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend;

internal class LegendEntrySelectedPropertyBuilder : PropertyBuilderBase<LegendEntry>
{
    public LegendEntrySelectedPropertyBuilder()
        : base("LegendEntry.Selected")
    {
    }

    /// <summary>
    /// Conversion is left entirely to ToBoolConverter, which is given the property key along with
    /// the text.
    /// </summary>
    protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
    {
        var textValue = (string)valueToAssign;

        //assign the value to the legendEntry
        assignableObject.Selected = textValue.ToBoolConverter(PropertyKey);
    }
}

/*
 * Sets a legend entry's Locatable flag from the text under LegendEntry.Locatable.
 */
using MelleRel.DomainModel.Legend;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend;

internal class LegendEntryLocatablePropertyBuilder : PropertyBuilderBase<LegendEntry>
{
    public LegendEntryLocatablePropertyBuilder()
        : base("LegendEntry.Locatable")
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
        assignableObject.Locatable = textValue.ToBoolConverter(PropertyKey);
    }
}

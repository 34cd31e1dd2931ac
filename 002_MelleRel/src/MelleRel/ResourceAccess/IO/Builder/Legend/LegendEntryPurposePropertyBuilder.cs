/*
 * Parses the text under LegendEntry.Purpose into the LegendEntryPurpose enum of a legend entry.
 */
using System;
using MelleRel.Common;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Enums;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend;

internal class LegendEntryPurposePropertyBuilder : PropertyBuilderBase<LegendEntry>
{
    public LegendEntryPurposePropertyBuilder()
        : base("LegendEntry.Purpose")
    {
    }

    /// <summary>
    /// The text goes through ToIntConverter with the property key and is accepted only if it is a
    /// defined LegendEntryPurpose value. An undefined integer raises ParseException with
    /// InvalidValueAssigned, the key and the original text.
    /// </summary>
    protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
    {
        var textValue = (string)valueToAssign;
        var intValue = textValue.ToIntConverter(PropertyKey);

        //assign the value to the legendEntry
        if (Enum.IsDefined(typeof(LegendEntryPurpose), intValue))
        {
            assignableObject.Purpose = (LegendEntryPurpose)intValue;
        }
        else
        {
            throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, PropertyKey, textValue);
        }
    }
}

/*
 * Reads LegendEntry.Type to store the raw type on display entries and to choose the category of
 * every entry.
 */
using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend;

internal class LegendEntryTypePropertyBuilder : PropertyBuilderBase<LegendEntryBase>
{
    public LegendEntryTypePropertyBuilder()
        : base("LegendEntry.Type")
    {
    }

    /// <summary>
    /// The raw text is stored only when the object is a LegendEntry. Text starting with Group_, for
    /// example Group_3, sets the Group category; Display, other text, or empty or null text sets
    /// Display.
    /// </summary>
    protected override void AssignValue(LegendEntryBase assignableObject, object valueToAssign)
    {
        string textValue = (string)valueToAssign;

        //default entry : LegendEntry.Type=Display
        if (assignableObject is LegendEntry legendEntry)
        {
            legendEntry.Type = textValue;
        }

        //default group : LegendEntry.Type=Group_x
        if (!string.IsNullOrEmpty(textValue) && textValue.StartsWith("Group_"))
        {
            assignableObject.Category = LegendCategory.Group;
        }
        else
        {
            assignableObject.Category = LegendCategory.Display;
        }
    }
}

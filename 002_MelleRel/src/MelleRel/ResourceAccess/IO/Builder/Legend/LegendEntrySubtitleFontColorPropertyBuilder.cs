/*
 * Turns a LegendEntry.SubtitleFontColor value into an integer and records it on the legend entry
 * as a PropertySet named SubtitleFontColor, wrapped in a ValueAdapter rather than held in a
 * dedicated property.
 */
using MelleRel.DomainModel.Legend;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    /// <summary>
    /// Property builder for legend entry subtitle color.
    /// </summary>
    internal class LegendEntrySubtitleFontColorPropertyBuilder : PropertyBuilderBase<LegendEntry>
    {
        public LegendEntrySubtitleFontColorPropertyBuilder() : base("LegendEntry.SubtitleFontColor")
        {
        }

        protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
        {
            var valueToAssignString = (string) valueToAssign;
            // Empty or whitespace values add nothing, so no integer conversion is attempted and no
            // SubtitleFontColor set is added.
            if (!string.IsNullOrWhiteSpace(valueToAssignString))
            {
                var valueAdapter = new ValueAdapter(valueToAssignString.ToIntConverter(PropertyKey));
                var propertySet = new PropertySet {Name = "SubtitleFontColor", ValueDefinition = valueAdapter};
                assignableObject.PropertySet.Add(propertySet);
            }
        }
    }
}

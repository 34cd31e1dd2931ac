/*
 * Parses a LegendEntry.TitleFontColor value as an integer and adds it to the legend entry's
 * PropertySet list under the name TitleFontColor, wrapped in a ValueAdapter.
 */
using MelleRel.DomainModel.Legend;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    /// <summary>
    /// Property builder for legend entry title color.
    /// </summary>
    internal class LegendEntryTitleFontColorPropertyBuilder : PropertyBuilderBase<LegendEntry>
    {
        public LegendEntryTitleFontColorPropertyBuilder() : base("LegendEntry.TitleFontColor")
        {
        }

        protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
        {
            var valueToAssignString = (string) valueToAssign;
            // Blank values are skipped before conversion, so ToIntConverter only sees
            // non-whitespace text and no TitleFontColor entry is added for them.
            if (!string.IsNullOrWhiteSpace(valueToAssignString))
            {
                var valueAdapter = new ValueAdapter(valueToAssignString.ToIntConverter(PropertyKey));
                var propertySet = new PropertySet {Name = "TitleFontColor", ValueDefinition = valueAdapter};
                assignableObject.PropertySet.Add(propertySet);
            }
        }
    }
}

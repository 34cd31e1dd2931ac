/*
 * Records a non-blank LegendEntry.Subtitle value on the legend entry as a PropertySet named
 * Subtitle. Its ValueAdapter holds the text unchanged, with no numeric conversion.
 */
using MelleRel.DomainModel.Legend;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    /// <summary>
    /// Property builder for legend entry subtitle.
    /// </summary>
    internal class LegendEntrySubtitlePropertyBuilder : PropertyBuilderBase<LegendEntry>
    {
        public LegendEntrySubtitlePropertyBuilder() : base("LegendEntry.Subtitle")
        {
        }

        protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
        {
            var valueToAssignString = (string) valueToAssign;

            // Whitespace-only or empty subtitles are skipped, so no empty Subtitle property set is
            // added.
            if (!string.IsNullOrWhiteSpace(valueToAssignString))
            {
                var valueAdapter = new ValueAdapter(valueToAssignString);
                var propertySet = new PropertySet {Name = "Subtitle", ValueDefinition = valueAdapter};
                assignableObject.PropertySet.Add(propertySet);
            }
        }
    }
}

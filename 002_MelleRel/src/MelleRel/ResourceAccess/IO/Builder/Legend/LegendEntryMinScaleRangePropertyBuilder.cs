using MelleRel.DomainModel.Legend;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    /// <summary>
    /// Property builder for legend entry min scale range.
    /// </summary>
    internal class LegendEntryMinScaleRangePropertyBuilder : PropertyBuilderBase<LegendEntry>
    {
        public LegendEntryMinScaleRangePropertyBuilder() : base("LegendEntry.DisplayScaleRange.Min")
        {
        }

        /// <summary>
        /// This works like the max builder: the text under LegendEntry.DisplayScaleRange.Min goes
        /// through the same converter to become MinScaleRange.
        /// </summary>
        protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
        {
            // Min scale seems to be doubles
            assignableObject.MinScaleRange = ((string)valueToAssign).ToDoubleConverter(PropertyKey);
        }
    }
}

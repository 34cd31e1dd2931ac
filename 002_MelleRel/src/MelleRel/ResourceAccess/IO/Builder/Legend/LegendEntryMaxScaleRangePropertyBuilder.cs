using MelleRel.DomainModel.Legend;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    /// <summary>
    /// Property builder for legend entry max scale range.
    /// </summary>
    internal class LegendEntryMaxScaleRangePropertyBuilder : PropertyBuilderBase<LegendEntry>
    {
        public LegendEntryMaxScaleRangePropertyBuilder() : base("LegendEntry.DisplayScaleRange.Max")
        {
        }

        protected override void AssignValue(LegendEntry assignableObject, object valueToAssign)
        {
            assignableObject.MaxScaleRange = ((string)valueToAssign).ToDoubleConverter(PropertyKey);
        }
    }
}

/*
 * Accepts a scale range whose start is at least 1 and strictly below its end.
 */
using MelleRel.Common.Specification;

namespace MelleRel.DomainModel.Legend.Configuration
{
    class ValidRangeSpecification : CompositeSpecification
    {
        public override bool IsSatisfiedBy(object validationInstance)
        {
            if (validationInstance != null)
            {
                var candidate = validationInstance as ScaleRangeConfiguration;
                if (candidate != null)
                {
                    // For example, 1-1 fails and 1-2 passes; null input or any other type fails.
                    return candidate.FromValue >= 1 && candidate.FromValue < candidate.ToValue;
                }
            }

            return false;
        }
    }
}

/*
 * Accepts a scale range only when its line, text and point factors are all strictly positive.
 */
using MelleRel.Common.Specification;

namespace MelleRel.DomainModel.Legend.Configuration
{
    class ValidRangeFactorSpecification : CompositeSpecification
    {
        public override bool IsSatisfiedBy(object validationInstance)
        {
            if (validationInstance != null)
            {
                var candidate = validationInstance as ScaleRangeConfiguration;
                if (candidate != null)
                {
                    // Zero fails, so factors 1, 0.5 and 0 are rejected; null input, or input that
                    // is not a ScaleRangeConfiguration, also fails.
                    return candidate.ScaleFactors.LineFactor > 0
                           && candidate.ScaleFactors.TextFactor > 0
                           && candidate.ScaleFactors.PointFactor > 0;
                }
            }

            return false;
        }
    }
}

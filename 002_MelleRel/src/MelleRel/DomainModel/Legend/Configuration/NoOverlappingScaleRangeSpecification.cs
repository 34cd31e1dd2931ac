/*
 * Accepts a scale range only when it overlaps none of the ranges in the list given at
 * construction.
 */
using System.Collections.Generic;
using MelleRel.Common.Specification;

namespace MelleRel.DomainModel.Legend.Configuration
{
    class NoOverlappingScaleRangeSpecification : CompositeSpecification
    {
        private List<ScaleRangeConfiguration> _availableConfiguration;

        public NoOverlappingScaleRangeSpecification(List<ScaleRangeConfiguration> availableConfigurations)
        {
            _availableConfiguration = availableConfigurations;
        }

        /// <summary>
        /// Null input, or input that is not a ScaleRangeConfiguration, fails, while an empty list
        /// lets any range pass. A range with FromValue &lt;= ToValue that is already in the list
        /// overlaps itself and fails.
        /// </summary>
        public override bool IsSatisfiedBy(object validationInstance)
        {
            if (validationInstance != null)
            {
                var candidate = validationInstance as ScaleRangeConfiguration;
                if (candidate != null)
                {
                    foreach (var configuration in _availableConfiguration)
                    {
                        // This is a closed-interval overlap test: 100-200 against 200-300 overlaps
                        // at 200, while 100-199 against 200-300 does not.
                        if (candidate.FromValue <= configuration.ToValue && candidate.ToValue >= configuration.FromValue)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            return false;
        }
    }
}

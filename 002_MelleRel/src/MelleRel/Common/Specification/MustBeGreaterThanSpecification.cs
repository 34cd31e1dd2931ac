/*
 * Tests that a value is a boxed int strictly above a fixed lower limit.
 */
namespace MelleRel.Common.Specification
{
    class MustBeGreaterThanSpecification : CompositeSpecification
    {
        private int _lowerRangeLimitValue;

        public MustBeGreaterThanSpecification(int lowerRangeLimitValue)
        {
            _lowerRangeLimitValue = lowerRangeLimitValue;
        }

        public override bool IsSatisfiedBy(object validationInstance)
        {
            // Input that is not an int, such as null or a boxed long, fails; with a limit of 0,
            // the value 1 passes and 0 fails.
            if (validationInstance is int)
            {
                var rangeExtent = (int) validationInstance;
                return rangeExtent > _lowerRangeLimitValue;
            }

            return false;
        }
    }
}

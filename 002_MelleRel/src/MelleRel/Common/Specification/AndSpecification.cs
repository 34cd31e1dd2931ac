/*
 * Combines two specifications so that a candidate passes only when both of them accept it.
 */
using MelleRel.DomainModel.Legend.Enums;

namespace MelleRel.Common.Specification
{
    class AndSpecification : CompositeSpecification
    {
        private readonly ISpecification _leftSpecification;
        private readonly ISpecification _rightSpecification;

        public AndSpecification(ISpecification left, ISpecification right)
        {
            _leftSpecification = left;
            _rightSpecification = right;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the right specification is never evaluated once the
        /// left one has rejected the candidate.
        /// </summary>
        public override bool IsSatisfiedBy(object validationInstance)
        {
            return _leftSpecification.IsSatisfiedBy(validationInstance) &&
                _rightSpecification.IsSatisfiedBy(validationInstance);
        }
    }
}

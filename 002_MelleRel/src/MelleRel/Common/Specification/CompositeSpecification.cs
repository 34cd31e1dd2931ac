/*
 * Base class for specifications that supplies And, so each subclass implements only IsSatisfiedBy.
 */
namespace MelleRel.Common.Specification
{
    abstract class CompositeSpecification : ISpecification
    {
        public abstract bool IsSatisfiedBy(object validationInstance);

        public ISpecification And(ISpecification other)
        {
            return new AndSpecification(this, other);
        }
    }
}

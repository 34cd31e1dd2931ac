namespace MelleRel.Common.Specification
{
    abstract class CompositeSpecification : ISpecification
    {
        public abstract bool IsSatisfiedBy(object validationInstance);

        public ISpecification And(ISpecification other)
        {
            return new AndSpecificaton(this, other);
        }
    }
}

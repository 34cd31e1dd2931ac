/*
 * Contract for a predicate over an object that can be chained with And.
 */
namespace MelleRel.Common.Specification
{
    interface ISpecification
    {
        bool IsSatisfiedBy(object validationInstance);

        ISpecification And(ISpecification other);
    }
}

using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the double input query name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.DoubleInputPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.DoubleInputPipe}" />
    internal class DoubleInputQueryNamesPropertyBuilder : PropertyBuilderBase<DoubleInputPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleInputQueryNamesPropertyBuilder"/> class.
        /// </summary>
        public DoubleInputQueryNamesPropertyBuilder() : base("q") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(DoubleInputPipe assignableObject, object valueToAssign)
        {
            var value = (string)valueToAssign;
            // The first q line fills Input and every later one goes to AdditionalInput. The order
            // of the lines therefore decides which side each query feeds, and a third q line
            // overwrites the second.
            if (assignableObject.Input == null)
            {
                assignableObject.Input = new QueryReference {ReferencedQueryName = value};
            }
            else
            {
                assignableObject.AdditionalInput = new QueryReference { ReferencedQueryName = value };
            }
        }
    }
}

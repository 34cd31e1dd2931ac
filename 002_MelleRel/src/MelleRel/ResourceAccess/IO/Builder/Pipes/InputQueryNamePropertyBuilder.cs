using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the input query name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.InputPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.InputPipe}" />
    internal class InputQueryNamePropertyBuilder : PropertyBuilderBase<InputPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputQueryNamePropertyBuilder"/> class.
        /// </summary>
        public InputQueryNamePropertyBuilder() : base("q") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(InputPipe assignableObject, object valueToAssign)
        {
            // Each q line replaces Input with a new reference. Only the name is recorded; the
            // referenced query is not looked up here.
            assignableObject.Input = new QueryReference { ReferencedQueryName = (string)valueToAssign};
        }
    }
}

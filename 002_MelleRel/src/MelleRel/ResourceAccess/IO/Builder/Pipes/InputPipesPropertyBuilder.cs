using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the input pipe count parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.UnionPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.UnionPipe}" />
    internal class InputPipesPropertyBuilder : PropertyBuilderBase<UnionPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputPipesPropertyBuilder"/> class.
        /// </summary>
        public InputPipesPropertyBuilder() : base("c") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(UnionPipe assignableObject, object valueToAssign)
        {
            // The count under "c" is read but never stored on the UnionPipe; this method only
            // logs. Storing it here would not add input pipes, since nothing in this builder
            // creates or attaches them.
            Log.Debug("Ignore the count of pipes, as it is not a subproperty but subpipes and the QueryBuilder is responsible to assign all the subpipes.");
        }
    }
}

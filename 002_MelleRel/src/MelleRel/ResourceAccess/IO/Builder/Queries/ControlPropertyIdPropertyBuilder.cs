using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Queries
{
    /// <summary>
    /// Property builder for the Control property id parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.Query"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.Query}" />
    internal class ControlPropertyIdPropertyBuilder : PropertyBuilderBase<Query>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlPropertyIdPropertyBuilder"/> class.
        /// </summary>
        public ControlPropertyIdPropertyBuilder() : base("cpid") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="actualQuery">The query.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(Query actualQuery, object valueToAssign)
        {
           // The id from "cpid" is stored as text with no parsing or lookup, so it is not checked
           // against any property here. A non-string value throws InvalidCastException, and null
           // is stored as null.
           actualQuery.ControlPropertyId = (string) valueToAssign;
        }
    }
}

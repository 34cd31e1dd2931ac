using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the filter geometry field name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.SpatialSubsetPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.SpatialSubsetPipe}" />
    internal class FilterGeometryPropertyBuilder : PropertyBuilderBase<SpatialSubsetPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterGeometryPropertyBuilder"/> class.
        /// </summary>
        public FilterGeometryPropertyBuilder() : base("g") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(SpatialSubsetPipe assignableObject, object valueToAssign)
        {
            // Key "g" on a SpatialSubsetPipe sets only the filter geometry field name. The value
            // must be a string or null, or the cast throws InvalidCastException. Empty text is
            // stored without a check.
            assignableObject.FilterGeometryFieldName = (string)valueToAssign;
        }
    }
}

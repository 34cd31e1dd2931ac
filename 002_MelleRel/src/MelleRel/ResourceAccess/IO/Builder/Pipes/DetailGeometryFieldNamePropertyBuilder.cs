using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the detail geometry field name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.AggregationPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.AggregationPipe}" />
    internal class DetailGeometryFieldNamePropertyBuilder : PropertyBuilderBase<AggregationPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetailGeometryFieldNamePropertyBuilder"/> class.
        /// </summary>
        public DetailGeometryFieldNamePropertyBuilder() : base("dg") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(AggregationPipe assignableObject, object valueToAssign)
        {
            // The cast requires a string or null; any other type throws InvalidCastException. Null
            // or empty text is stored with no check, and a second call overwrites the earlier
            // name.
            assignableObject.DetailGeometryFieldName = (string) valueToAssign;
        }
    }
}

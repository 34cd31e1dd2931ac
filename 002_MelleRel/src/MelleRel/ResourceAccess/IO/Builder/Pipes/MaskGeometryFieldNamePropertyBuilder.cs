using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the mask geometry field name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.SpatialDifferencePipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.SpatialDifferencePipe}" />
    internal class MaskGeometryFieldNamePropertyBuilder : PropertyBuilderBase<SpatialDifferencePipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MaskGeometryFieldNamePropertyBuilder"/> class.
        /// </summary>
        public MaskGeometryFieldNamePropertyBuilder() : base("mg") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(SpatialDifferencePipe assignableObject, object valueToAssign)
        {
            // The mask geometry field name under key mg is stored as given; this builder does not
            // check that the field exists.
            assignableObject.MaskGeometryFieldName = (string)valueToAssign;
        }
    }
}

using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the right geometry field name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.SpatialIntersectionPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.SpatialIntersectionPipe}" />
    internal class RightGeometryFieldNamePropertyBuilder : PropertyBuilderBase<SpatialIntersectionPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RightGeometryFieldNamePropertyBuilder"/> class.
        /// </summary>
        public RightGeometryFieldNamePropertyBuilder() : base("r") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(SpatialIntersectionPipe assignableObject, object valueToAssign)
        {
            // Key "r" fills two fields by order. The first value fills RightGeometryFieldName, and
            // any later value goes to OutputGeometryFieldName. Null or empty counts as unset, so
            // if the first value is empty, the next value still lands in the right slot.
            if (string.IsNullOrEmpty(assignableObject.RightGeometryFieldName))
            {
                assignableObject.RightGeometryFieldName = (string)valueToAssign;
            }
            else
            {
                // A third "r" value overwrites the output name. The right name never changes once
                // it is set.
                assignableObject.OutputGeometryFieldName = (string)valueToAssign;
            }
        }
    }
}

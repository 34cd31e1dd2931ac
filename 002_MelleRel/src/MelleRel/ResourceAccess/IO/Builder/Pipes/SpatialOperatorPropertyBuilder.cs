using MelleRel.DomainModel.Query.Interfaces;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the spatial operator parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.Interfaces.ISpatialOperator"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.Interfaces.ISpatialOperator}" />
    internal class SpatialOperatorPropertyBuilder : PropertyBuilderBase<ISpatialOperator>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpatialOperatorPropertyBuilder"/> class.
        /// </summary>
        public SpatialOperatorPropertyBuilder(string propertyKey) : base(propertyKey) {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The spatial operator.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(ISpatialOperator assignableObject, object valueToAssign)
        {
            // A non-string value throws InvalidCastException here.
            var value = (string)valueToAssign;
            // The key comes from the constructor, so this class serves any ISpatialOperator pipe
            // under its creator's key. The operator is stored as an int code parsed from text,
            // with PropertyKey passed along.
            assignableObject.SpatialOperator = value.ToIntConverter(PropertyKey);
        }
    }
}

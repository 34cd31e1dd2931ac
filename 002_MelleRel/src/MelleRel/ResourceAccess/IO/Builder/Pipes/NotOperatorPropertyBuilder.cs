using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Query.Interfaces;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the not operator parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.SpatialSubsetPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.SpatialSubsetPipe}" />
    internal class NotOperatorPropertyBuilder : PropertyBuilderBase<SpatialSubsetPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotOperatorPropertyBuilder"/> class.
        /// </summary>
        public NotOperatorPropertyBuilder() : base("n") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(SpatialSubsetPipe assignableObject, object valueToAssign)
        {
            // A non-string value throws InvalidCastException here.
            var value = (string)valueToAssign;
            // The flag is parsed from text, and PropertyKey ("n") is passed along. The same key
            // names NorbemexProPipe's name in another builder, so what the key means depends on
            // the pipe type.
            assignableObject.NotOperator = value.ToBoolConverter(PropertyKey);
        }
    }
}

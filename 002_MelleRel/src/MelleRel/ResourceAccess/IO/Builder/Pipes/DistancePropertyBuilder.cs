using MelleRel.DomainModel.Query.Interfaces;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the distance parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.Interfaces.IDistance}" />
    internal class DistancePropertyBuilder : PropertyBuilderBase<IDistance>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DistancePropertyBuilder"/> class.
        /// </summary>
        public DistancePropertyBuilder(string propertyKey) : base(propertyKey) {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The distance object.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(IDistance assignableObject, object valueToAssign)
        {
            // A non-string value throws InvalidCastException here, while null passes through to
            // the converter.
            var value = (string)valueToAssign;
            // The key comes from the constructor, so this class serves any IDistance under the key
            // its creator chooses. That same key is handed to the converter along with the text.
            assignableObject.Distance = value.ToDoubleConverter(PropertyKey);

        }
    }
}

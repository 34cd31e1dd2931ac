using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the input distance unit parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.BufferPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.BufferPipe}" />
    internal class InputDistanceUnitPropertyBuilder : PropertyBuilderBase<BufferPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDistanceUnitPropertyBuilder"/> class.
        /// </summary>
        public InputDistanceUnitPropertyBuilder() : base("du") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(BufferPipe assignableObject, object valueToAssign)
        {
            // A non-string value throws InvalidCastException here.
            var value = (string)valueToAssign;
            // The unit is stored as an int code, unlike the distance under "di", which stays text.
            // Conversion happens while reading, and PropertyKey ("du") goes to the converter along
            // with the text.
            assignableObject.InputDistanceUnit = value.ToIntConverter(PropertyKey);
        }
    }
}

using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the input distance parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.BufferPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.BufferPipe}" />
    internal class InputDistancePropertyBuilder : PropertyBuilderBase<BufferPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDistancePropertyBuilder"/> class.
        /// </summary>
        public InputDistancePropertyBuilder() : base("di") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The buffer pipe.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(BufferPipe assignableObject, object valueToAssign)
        {
            // Kept as raw text with no numeric conversion, unlike the unit under "du", so a
            // malformed number is not caught here. A non-string value throws InvalidCastException
            // at the cast.
            assignableObject.InputDistance = (string)valueToAssign;

        }
    }
}

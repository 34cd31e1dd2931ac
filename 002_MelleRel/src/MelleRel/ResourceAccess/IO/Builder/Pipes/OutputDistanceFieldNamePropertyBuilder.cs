using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the output distance field name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.BufferPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.BufferPipe}" />
    internal class OutputDistanceFieldNamePropertyBuilder : PropertyBuilderBase<BufferPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputDistanceFieldNamePropertyBuilder"/> class.
        /// </summary>
        public OutputDistanceFieldNamePropertyBuilder() : base("od") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(BufferPipe assignableObject, object valueToAssign)
        {
            // Key "od" sets only the output distance field name, separate from the input name
            // under "dn". A non-string value throws InvalidCastException, and null or empty text
            // is stored without any check.
            assignableObject.OutputDistanceFieldName = (string)valueToAssign;
        }
    }
}

using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the join type
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.JoinPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.JoinPipe}" />
    internal class JoinTypePropertyBuilder : PropertyBuilderBase<JoinPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JoinTypePropertyBuilder"/> class.
        /// </summary>
        public JoinTypePropertyBuilder() : base("t") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(JoinPipe assignableObject, object valueToAssign)
        {
            // A non-string value throws InvalidCastException here.
            var value = (string)valueToAssign;
            // The join type is held as an int code, not as text. The conversion gets PropertyKey
            // ("t") along with the text.
            assignableObject.JoinType = value.ToIntConverter(PropertyKey);
        }
    }
}

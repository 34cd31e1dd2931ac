using System.Linq;
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the input join field names parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.AggregationPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.AggregationPipe}" />
    internal class InputJoinFieldNamesPropertyBuilder : PropertyBuilderBase<AggregationPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputJoinFieldNamesPropertyBuilder"/> class.
        /// </summary>
        public InputJoinFieldNamesPropertyBuilder() : base("ijf") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(AggregationPipe assignableObject, object valueToAssign)
        {
            var value = (string)valueToAssign;
            // Null or empty text leaves InputJoinFieldNames unchanged, so a blank "ijf" keeps any
            // earlier list.
            if (!string.IsNullOrEmpty(value))
            {
                // Names are split on single spaces, so "a b c" gives three names. Repeated spaces
                // give empty entries: "a  b" gives ["a", "", "b"]. The new list replaces the old
                // one.
                assignableObject.InputJoinFieldNames = value.Split(' ').ToList();
            }
        }
    }
}

using System;
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Query.Enums;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the resolution operator parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.AggregationPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.AggregationPipe}" />
    internal class ResolutionOperatorPropertyBuilder : PropertyBuilderBase<AggregationPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResolutionOperatorPropertyBuilder"/> class.
        /// </summary>
        public ResolutionOperatorPropertyBuilder() : base("ro") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(AggregationPipe assignableObject, object valueToAssign)
        {
            // The cast assumes the value is the text after "="; a non-string value throws
            // InvalidCastException instead of ParseException.
            var value = (string)valueToAssign;
            ResolutionOperator resolutionOperatorEnum;
            // Enum.TryParse here is case-sensitive and also accepts numeric text, even when no
            // member has that number.
            if (Enum.TryParse(value, out resolutionOperatorEnum))
            {
                assignableObject.ResolutionOperator = resolutionOperatorEnum;
            }
            else
            {
               // The error carries the key "ro" and the rejected text, and BuildQuery turns it
               // into a failed query.
               throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, new string[] { PropertyKey, value });
            }
        }
    }
}

using System;
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Query.Enums;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the distance type parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.BufferPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.BufferPipe}" />
    internal class DistanceTypePropertyBuilder : PropertyBuilderBase<BufferPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceTypePropertyBuilder"/> class.
        /// </summary>
        public DistanceTypePropertyBuilder() : base("dt") {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(BufferPipe assignableObject, object valueToAssign)
        {
            var value = (string)valueToAssign;
            BufferZoneDistance distanceTypeEnum;
            // The buffer type rule applies here too: member names are matched case-sensitively and
            // numeric strings are accepted. Anything else raises InvalidValueAssigned with the key
            // dt and the rejected value.
            if (Enum.TryParse(value, out distanceTypeEnum))
            {
                assignableObject.DistanceType = distanceTypeEnum;
            }
            else
            {
               throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, new string[] { PropertyKey, value });
            }
        }
    }
}

using System;
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Query.Enums;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the buffer type parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.BufferPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.BufferPipe}" />
    internal class BufferTypePropertyBuilder : PropertyBuilderBase<BufferPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BufferTypePropertyBuilder"/> class.
        /// </summary>
        public BufferTypePropertyBuilder() : base("bt") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(BufferPipe assignableObject, object valueToAssign)
        {
            var value = (string)valueToAssign;
            BufferType bufferTypeEnum;
            // Enum.TryParse is case-sensitive here. It also accepts numeric strings such as "1",
            // even when no member has that value.
            if (Enum.TryParse(value, out bufferTypeEnum))
            {
                assignableObject.BufferType = bufferTypeEnum;
            }
            else
            {
                // Any other text raises InvalidValueAssigned, carrying the key bt and the rejected
                // value.
                throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, new string[] { PropertyKey, value });
            }
        }
    }
}

using System;
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Query.Enums;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the output schema mode parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.UnionPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.UnionPipe}" />
    internal class OutputSchemaModePropertyBuilder : PropertyBuilderBase<UnionPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputSchemaModePropertyBuilder"/> class.
        /// </summary>
        public OutputSchemaModePropertyBuilder() : base("osm") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(UnionPipe assignableObject, object valueToAssign)
        {
            var value = (string)valueToAssign;
            OutputSchemaMode outputSchemaMode;
            // As with the other enum keys, names match case-sensitively and numeric strings are
            // accepted even outside the defined members. Any other text raises
            // InvalidValueAssigned with osm and the rejected value.
            if (Enum.TryParse(value, out outputSchemaMode))
            {
                assignableObject.OutputSchemaMode = outputSchemaMode;
            }
            else
            {
                throw new ParseException((int)ParsingErrorCode.InvalidValueAssigned, new string[] { PropertyKey, value });
            }
        }
    }
}

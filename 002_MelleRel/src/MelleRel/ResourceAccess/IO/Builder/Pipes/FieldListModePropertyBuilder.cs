/*
 * Parses the 'fm' key of a schema projection pipe into a FieldListMode with TryParse, with no
 * blank check first. Text that does not parse throws a ParseException carrying the key and the raw
 * text, and the pipe's FieldListMode is left unchanged.
 */
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Query.Enums;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for schema provider field list mode.
    /// </summary>
    internal class FieldListModePropertyBuilder : PropertyBuilderBase<SchemaProjectionPipe>
    {
        public FieldListModePropertyBuilder() : base("fm")
        {
        }

        protected override void AssignValue(SchemaProjectionPipe assignableObject, object valueToAssign)
        {
            var fieldListMode = (string)valueToAssign;
            var isValidFieldListMode = FieldListMode.TryParse(fieldListMode, out FieldListMode queryFieldListMode);
            if (isValidFieldListMode)
                assignableObject.FieldListMode = queryFieldListMode;
            else
                throw new ParseException(LocalizationConstants.L_1006_INVALID_VALUE_FOR_LEGEND_KEY, PropertyKey, fieldListMode);
        }
    }
}

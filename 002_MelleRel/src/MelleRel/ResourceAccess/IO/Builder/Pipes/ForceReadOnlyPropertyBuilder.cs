/*
 * Converts the 'ro' value text to a boolean with ToBoolConverter, passing PropertyKey, and stores
 * it as the schema projection pipe's ForceReadOnly. The string cast assumes the value arrives as
 * text.
 */
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for schema provider force read only setting.
    /// </summary>
    internal class ForceReadOnlyPropertyBuilder : PropertyBuilderBase<SchemaProjectionPipe>
    {
        public ForceReadOnlyPropertyBuilder() : base("ro")
        {
        }

        protected override void AssignValue(SchemaProjectionPipe assignableObject, object valueToAssign)
        {
            var forceReadOnly = (string) valueToAssign;

            assignableObject.ForceReadOnly = forceReadOnly.ToBoolConverter(PropertyKey);
        }
    }
}

/*
 * Splits the 'fl' value on single spaces into the schema projection pipe's FieldList, so 'ID NAME
 * GEOM' gives three entries. A null or empty value leaves FieldList as it was.
 */
using System.Linq;
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for schema provider field list.
    /// </summary>
    internal class FieldListPropertyBuilder : PropertyBuilderBase<SchemaProjectionPipe>
    {
        public FieldListPropertyBuilder() : base("fl")
        {
        }

        protected override void AssignValue(SchemaProjectionPipe assignableObject, object valueToAssign)
        {
            var fieldList = (string)valueToAssign;

            if (!string.IsNullOrEmpty(fieldList))
            {
                assignableObject.FieldList = fieldList.Split(' ').ToList();
            }
        }
    }
}

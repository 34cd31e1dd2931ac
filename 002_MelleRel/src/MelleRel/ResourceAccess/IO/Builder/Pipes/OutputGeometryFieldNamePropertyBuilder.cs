using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for source pipes requiring geometry field name, like SchemaProjectionPipe and SchemaProjectionWithSqlPipe
    /// </summary>
    internal class OutputGeometryFieldNamePropertyBuilder<T> : PropertyBuilderBase<T> where T : IOutputGeometryFieldName
    {
        /// <summary>
        /// Generic so any pipe implementing IOutputGeometryFieldName can share it.
        /// </summary>
        public OutputGeometryFieldNamePropertyBuilder() : base("og")
        {
        }

        protected override void AssignValue(T assignableObject, object valueToAssign)
        {
            // Stored as read, with no blank check, so an empty value replaces any earlier name.
            assignableObject.OutputGeometryFieldName = (string) valueToAssign;
        }
    }
}

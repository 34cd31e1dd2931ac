using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for source pipes requiring geometry field name, like DbRetrievePipe and DbRetrieveWithSqlPipe.
    /// </summary>
    internal class GeometryFieldNamePropertyBuilder : PropertyBuilderBase<OriginatingPipe>
    {
        public GeometryFieldNamePropertyBuilder() : base("g")
        {
        }

        /// <summary>
        /// Stored as read, with no blank check, so an empty value replaces any earlier name.
        /// </summary>
        protected override void AssignValue(OriginatingPipe assignableObject, object valueToAssign)
        {
            assignableObject.GeometryFieldName = (string)valueToAssign;
        }
    }
}

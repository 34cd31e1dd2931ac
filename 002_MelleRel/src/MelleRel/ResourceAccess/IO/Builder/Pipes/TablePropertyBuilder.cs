using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for source pipes requiring table names, like DbRetrievePipe and DbRetrieveWithSqlPipe
    /// </summary>
    internal class TablePropertyBuilder : PropertyBuilderBase<OriginatingPipe>
    {
        /// <summary>
        /// "t" is the key, and it applies to every OriginatingPipe.
        /// </summary>
        public TablePropertyBuilder() : base("t")
        {
        }

        protected override void AssignValue(OriginatingPipe assignableObject, object valueToAssign)
        {
            // Stored as given, without trimming; a null value is assigned unchanged.
            assignableObject.TableName = (string) valueToAssign;
        }
    }
}

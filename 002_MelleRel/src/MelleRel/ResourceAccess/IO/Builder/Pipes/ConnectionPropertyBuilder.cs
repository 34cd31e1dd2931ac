/*
 * Assigns the raw text of key 'c' to an originating pipe's ConnectionName with no conversion or
 * blank check, so an empty value is stored as given.
 */
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for connections, like DbRetrievePipe and DbRetrieveWithSqlPipe.
    /// </summary>
    internal class ConnectionPropertyBuilder : PropertyBuilderBase<OriginatingPipe>
    {
        public ConnectionPropertyBuilder() : base("c")
        {
        }

        protected override void AssignValue(OriginatingPipe assignableObject, object valueToAssign)
        {
            assignableObject.ConnectionName = (string) valueToAssign;
        }
    }
}

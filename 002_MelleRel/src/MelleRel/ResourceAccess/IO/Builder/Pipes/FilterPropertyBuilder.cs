/*
 * Stores the 'f' value as the filter of any IFilter pipe after widening each G5_MUTCODE = 0
 * condition. For example, 'A=1 AND G5_MUTCODE = 0' becomes 'A=1 AND (G5_MUTCODE=0 OR
 * G5_MUTCODE=6)'. The pattern allows any spacing around '=' and is case-sensitive.
 */
using System.Text.RegularExpressions;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for source pipes requiring filters, like DbRetrievePipe and DbRetrieveWithSqlPipe.
    /// </summary>
    internal class FilterPropertyBuilder : PropertyBuilderBase<IFilter>
    {
        private const string G5MutCodePattern = @"G5_MUTCODE\s*=\s*0";
        private const string Replacement = @"(G5_MUTCODE=0 OR G5_MUTCODE=6)";
        
        public FilterPropertyBuilder() : base("f")
        {
        }

        protected override void AssignValue(IFilter assignableObject, object valueToAssign)
        {
            var filter = (string)valueToAssign;

            assignableObject.Filter =  Regex.Replace(filter, G5MutCodePattern, Replacement);
        }
    }
}

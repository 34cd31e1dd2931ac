using System;
using System.Linq;
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the merge field names parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.MergePipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.MergePipe}" />
    internal class MergeFieldNamesPropertyBuilder : PropertyBuilderBase<MergePipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MergeFieldNamesPropertyBuilder"/> class.
        /// </summary>
        public MergeFieldNamesPropertyBuilder() : base("mf") { }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(MergePipe assignableObject, object valueToAssign)
        {
            var value = (string)valueToAssign;
            // Null or empty text leaves MergeFieldNames as it was. Otherwise the text is split on
            // single spaces: "a b c" gives three names, and doubled spaces give empty entries.
            if (!string.IsNullOrEmpty(value))
            {
                assignableObject.MergeFieldNames = value.Split(' ').ToList();
            }
        }
    }
}

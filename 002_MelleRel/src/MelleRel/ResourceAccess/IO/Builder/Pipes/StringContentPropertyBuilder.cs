/*
 * Assigns the 's' value text to a graphics text pipe's StringContent as is, with no trimming,
 * conversion or blank check.
 */
using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for graphics provider string content
    /// </summary>
    internal class StringContentPropertyBuilder : PropertyBuilderBase<GraphicsTextPipe>
    {
        public StringContentPropertyBuilder() : base("s")
        {
        }

        protected override void AssignValue(GraphicsTextPipe assignableObject, object valueToAssign)
        {
            assignableObject.StringContent = (string) valueToAssign;
        }
    }
}

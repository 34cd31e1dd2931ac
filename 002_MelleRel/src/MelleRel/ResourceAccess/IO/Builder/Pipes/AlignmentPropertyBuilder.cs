/*
 * Reads the 'ali' key of a graphics text pipe, converts its text to an integer with ToIntConverter
 * and stores it as Alignment. The string cast assumes the value arrives as text.
 */
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for graphics provider alignment, see PiAlmtTypeConstants
    /// </summary>
    internal class AlignmentPropertyBuilder : PropertyBuilderBase<GraphicsTextPipe>
    {
        public AlignmentPropertyBuilder() : base("ali")
        {
        }

        protected override void AssignValue(GraphicsTextPipe assignableObject, object valueToAssign)
        {
            var alignment = (string) valueToAssign;

            assignableObject.Alignment = alignment.ToIntConverter(PropertyKey);
        }
    }
}

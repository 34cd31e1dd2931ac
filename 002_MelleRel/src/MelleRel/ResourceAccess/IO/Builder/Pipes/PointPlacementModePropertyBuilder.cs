/*
 * Converts the 'ppm' value text to an integer with ToIntConverter, passing PropertyKey, and stores
 * it as the graphics text pipe's PointPlacementMode. The string cast assumes the value arrives as
 * text.
 */
using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for graphics provider point placement mode, see PiPointPlmtTypeConstants
    /// </summary>
    internal class PointPlacementModePropertyBuilder : PropertyBuilderBase<GraphicsTextPipe>
    {
        public PointPlacementModePropertyBuilder() : base("ppm")
        {
        }

        protected override void AssignValue(GraphicsTextPipe assignableObject, object valueToAssign)
        {
            var stringPlacementMode = (string) valueToAssign;

            assignableObject.PointPlacementMode = stringPlacementMode.ToIntConverter(PropertyKey);
        }
    }
}

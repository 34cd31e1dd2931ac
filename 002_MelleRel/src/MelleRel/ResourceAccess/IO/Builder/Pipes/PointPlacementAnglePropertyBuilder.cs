using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for graphics provider point placement angle
    /// </summary>
    internal class PointPlacementAnglePropertyBuilder : PropertyBuilderBase<GraphicsTextPipe>
    {
        public PointPlacementAnglePropertyBuilder() : base("ppa")
        {
        }

        /// <summary>
        /// Parsed as a double and stored as given; PropertyKey "ppa" is passed to the converter.
        /// </summary>
        protected override void AssignValue(GraphicsTextPipe assignableObject, object valueToAssign)
        {
            var pointPlacementAngle = (string) valueToAssign;

            assignableObject.PointPlacementAngle = pointPlacementAngle.ToDoubleConverter(PropertyKey);
        }
    }
}

using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for move provider y delta
    /// </summary>
    internal class DeltaYPropertyBuilder : PropertyBuilderBase<MovePipe>
    {
        public DeltaYPropertyBuilder() : base("dy")
        {
        }

        /// <summary>
        /// Parsed as a double and replaces any earlier DeltaY; PropertyKey "dy" is passed to the
        /// converter.
        /// </summary>
        protected override void AssignValue(MovePipe assignableObject, object valueToAssign)
        {
            var deltaY = (string) valueToAssign;

            assignableObject.DeltaY = deltaY.ToDoubleConverter(PropertyKey);
        }
    }
}

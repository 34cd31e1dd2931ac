using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for move provider x delta
    /// </summary>
    internal class DeltaXPropertyBuilder : PropertyBuilderBase<MovePipe>
    {
        public DeltaXPropertyBuilder() : base("dx")
        {
        }

        /// <summary>
        /// Parsed as a double and replaces any earlier DeltaX; PropertyKey "dx" is passed to the
        /// converter.
        /// </summary>
        protected override void AssignValue(MovePipe assignableObject, object valueToAssign)
        {
            var deltaX = (string) valueToAssign;

            assignableObject.DeltaX = deltaX.ToDoubleConverter(PropertyKey);
        }
    }
}

using MelleRel.DomainModel.Query;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for move provider z delta
    /// </summary>
    internal class DeltaZPropertyBuilder : PropertyBuilderBase<MovePipe>
    {
        public DeltaZPropertyBuilder() : base("dz")
        {
        }

        /// <summary>
        /// Parsed as a double and replaces any earlier DeltaZ; PropertyKey "dz" is passed to the
        /// converter.
        /// </summary>
        protected override void AssignValue(MovePipe assignableObject, object valueToAssign)
        {
            var deltaZ = (string) valueToAssign;

            assignableObject.DeltaZ = deltaZ.ToDoubleConverter(PropertyKey);
        }
    }
}

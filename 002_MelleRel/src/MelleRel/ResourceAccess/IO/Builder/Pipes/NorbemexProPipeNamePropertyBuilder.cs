using MelleRel.DomainModel.Query;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the norbemex pro pipe name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.NorbemexProPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.NorbemexProPipe}" />
    internal class NorbemexProPipeNamePropertyBuilder : PropertyBuilderBase<NorbemexProPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NorbemexProPipeNamePropertyBuilder"/> class.
        /// </summary>
        public NorbemexProPipeNamePropertyBuilder() : base("n") {}

        /// <summary>
        ///     Assigns the value to the norbemex pro pipeline.
        /// </summary>
        /// <param name="assignableObject">The norbemex pro pipeline.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(NorbemexProPipe assignableObject, object valueToAssign)
        {
            // Key "n" is also used by NotOperatorPropertyBuilder, but that builder targets
            // SpatialSubsetPipe, so the two do not collide on one type. The value must be a string
            // or null, or the cast throws.
            assignableObject.Name = (string)valueToAssign;
        }
    }
}

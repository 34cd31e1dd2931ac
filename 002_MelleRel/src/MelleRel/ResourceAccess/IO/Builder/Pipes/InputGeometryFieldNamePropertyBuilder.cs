using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for processing pipes requiring input geometry field, like BufferToDistancePipe and BufferToFunctionalAttributeValuePipe.
    /// </summary>
    internal class InputGeometryFieldNamePropertyBuilder<T> : PropertyBuilderBase<T> where T : IInputGeometryFieldName
    {
        /// <summary>
        /// The key is supplied by the caller, so this one generic builder serves every pipe type
        /// that implements IInputGeometryFieldName.
        /// </summary>
        public InputGeometryFieldNamePropertyBuilder(string propertyKey) : base(propertyKey)
        {
        }

        protected override void AssignValue(T assignableObject, object valueToAssign)
        {
            assignableObject.InputGeometryFieldName = (string) valueToAssign;
        }
    }
}

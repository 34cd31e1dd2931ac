using MelleRel.DomainModel.Query.Interfaces;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the output status field name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.Interfaces.IOutputStatusFieldName"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.Interfaces.IOutputStatusFieldName}" />
    internal class OutputStatusFieldNamePropertyBuilder : PropertyBuilderBase<IOutputStatusFieldName>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutputStatusFieldNamePropertyBuilder"/> class.
        /// </summary>
        public OutputStatusFieldNamePropertyBuilder(string propertyKey) : base(propertyKey) {}

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The OutputStatusFieldName object.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(IOutputStatusFieldName assignableObject, object valueToAssign)
        {
            // The key comes from the constructor, so one class serves every pipe implementing
            // IOutputStatusFieldName under whatever key its creator picks. A non-string value
            // throws InvalidCastException, and null or empty text is stored without a check.
            assignableObject.OutputStatusFieldName = (string)valueToAssign;
        }
    }
}

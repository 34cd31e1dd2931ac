/*
 * Handles the "PropertySet.Name" key and stores the value the base class reads, cast to string, as
 * the property set's Name.
 */
using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    internal class PropertySetNamePropertyBuilder : PropertyBuilderBase<PropertySet>
    {
        public PropertySetNamePropertyBuilder()
            : base("PropertySet.Name")
        {
        }

        protected override void AssignValue(PropertySet assignableObject, object valueToAssign)
        {
            assignableObject.Name = (string) valueToAssign;
        }
    }
}

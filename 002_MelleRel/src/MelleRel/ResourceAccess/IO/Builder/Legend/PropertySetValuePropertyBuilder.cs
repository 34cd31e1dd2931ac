/*
 * Reads a property set's typed value from a "PropertySet.Value.Type" line followed by a
 * "PropertySet.Value=" line, and stores the resulting ValueAdapter as the set's ValueDefinition.
 */
using System;
using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    internal class PropertySetValuePropertyBuilder : PropertyValueAdapterBuilderBase<PropertySet>
    {
        public PropertySetValuePropertyBuilder()
            : base("PropertySet.Value", "PropertySet.Value.Type", "PropertySet.Value=")
        {
        }

        protected override void AssignValue(PropertySet assignableObject, object valueToAssign)
        {
            assignableObject.ValueDefinition = (ValueAdapter)valueToAssign;
        }
    }
}

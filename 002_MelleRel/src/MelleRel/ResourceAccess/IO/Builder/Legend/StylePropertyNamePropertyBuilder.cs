/*
 * Handles the "StyleProperty.Name" key, whose lines start each style property in
 * StyleDefinitionPartBuilder, and stores the read value as the Name string.
 */
using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    internal class StylePropertyNamePropertyBuilder : PropertyBuilderBase<StyleProperty>
    {
        public StylePropertyNamePropertyBuilder()
            : base("StyleProperty.Name")
        {
        }

        protected override void AssignValue(StyleProperty assignableObject, object valueToAssign)
        {
            assignableObject.Name = (string) valueToAssign;
        }
    }
}

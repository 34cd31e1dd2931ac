/*
 * Handles the key "StyleDefiniton.Name", a spelling the style section filter also keeps, and
 * stores the read value as the definition's Name string.
 */
using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    internal class StyleDefinitionNamePropertyBuilder : PropertyBuilderBase<StyleDefinition>
    {
        public StyleDefinitionNamePropertyBuilder()
            : base("StyleDefiniton.Name")
        {
        }

        protected override void AssignValue(StyleDefinition assignableObject, object valueToAssign)
        {
            assignableObject.Name = (string) valueToAssign;
        }
    }
}

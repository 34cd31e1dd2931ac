/*
 * Sets a style property's ValueDefinition from the StyleProperty.Value key, and AssignValue
 * expects a ValueAdapter. The base receives the value key, its type key and the prefix
 * 'StyleProperty.Value='.
 */
using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    /// <summary>
    /// Property value builder for style properties.
    /// </summary>
    internal class StylePropertyValuePropertyBuilder : PropertyValueAdapterBuilderBase<StyleProperty>
    {
        public StylePropertyValuePropertyBuilder() : base("StyleProperty.Value", "StyleProperty.Value.Type", $"{"StyleProperty.Value"}=")
        {
        }

        protected override void AssignValue(StyleProperty assignableObject, object valueToAssign)
        {
            assignableObject.ValueDefinition = (ValueAdapter) valueToAssign;
        }
    }
}

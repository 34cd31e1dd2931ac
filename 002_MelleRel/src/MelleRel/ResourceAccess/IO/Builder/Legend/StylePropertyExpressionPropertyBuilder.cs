/*
 * Copies the StyleProperty.Expression value text onto a style property's Expression. Blank or
 * whitespace values are ignored, so an expression already set on the object is kept rather than
 * cleared.
 */
using MelleRel.DomainModel.Legend;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    /// <summary>
    /// Property builder for style properties.
    /// </summary>
    internal class StylePropertyExpressionPropertyBuilder : PropertyBuilderBase<StyleProperty>
    {
        public StylePropertyExpressionPropertyBuilder() : base("StyleProperty.Expression")
        {
        }

        protected override void AssignValue(StyleProperty assignableObject, object valueToAssign)
        {
            var expression = (string) valueToAssign;
            if (!string.IsNullOrWhiteSpace(expression))
            {
                assignableObject.Expression = expression;
            }
        }
    }
}

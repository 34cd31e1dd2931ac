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
            string name = (string) valueToAssign;
            assignableObject.Name = name;
        }
    }
}

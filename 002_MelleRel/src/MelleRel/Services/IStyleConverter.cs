/*
 * Applies scale factors, a representation action for an object, or a color to a style definition,
 * each through an ApplyRecursively overload that returns a style definition.
 */
using System.Drawing;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;

namespace MelleRel.Services
{
    public interface IStyleConverter
    {
        StyleDefinition ApplyRecursively(ScaleFactors factors, StyleDefinition styleDefinition);

        StyleDefinition ApplyRecursively(RepresentationObject affectedObjectDefinition, RepresentationAction action, StyleDefinition styleDefinition);

        StyleDefinition ApplyRecursively(Color color, StyleDefinition styleDefinition);
    }
}

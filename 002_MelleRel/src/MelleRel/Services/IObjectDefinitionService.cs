/*
 * Tells whether a legend entry belongs to the group of a given representation object.
 */
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Enums;

namespace MelleRel.Services
{
    public interface IObjectDefinitionService
    {
        bool DoesLegendEntryBelongToGroupOfRepresentingObject(RepresentationObject affectedObjectDefinition, LegendEntry entryToBeChecked);
    }
}

/*
 * Turns the whole text of a legend file into legend entries, given variable definitions; problems
 * come back through the errorDetails out list rather than a result wrapper.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Variable;

namespace MelleRel.ResourceAccess.IO.Builder
{
    public interface ILegendBuilder
    {
        List<LegendEntryBase> BuildLegend(string legendFileContent, List<VariableDefinition> variableDefinitions, out List<ProcessedItemReference> errorDetails);
    }
}

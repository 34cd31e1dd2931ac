/*
 * Builds one part of a legend entry from a queue of its lines and returns it untyped as object.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Variable;

namespace MelleRel.ResourceAccess.IO.Builder
{
    public interface ILegendPartBuilder
    {
        object BuildLegendPart(Queue<string> legendEntryPart, List<VariableDefinition> variableDefinitions);
    }
}

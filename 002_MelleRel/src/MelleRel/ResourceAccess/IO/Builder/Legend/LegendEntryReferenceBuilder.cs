/*
 * Builds a LegendEntryReference from the queued lines of one legend entry part. Only name and type
 * lines are handed on, to property builders taken from the injected factory and chosen by the key
 * to the left of the first '='. Every other line is dropped. The queue is drained completely, and
 * an entry left without a name is rejected.
 */
using System.Collections.Generic;
using MelleRel.Common;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Variable;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    /// <summary>
    /// Builder for legend entry references.
    /// </summary>
    internal class LegendEntryReferenceBuilder : LegendBuilderBase<LegendEntryReference>
    {
        private readonly IPropertyBuilderFactory _propertyBuilderFactory;
        public LegendEntryReferenceBuilder(IPropertyBuilderFactory propertyBuilderFactory)
        {
            _propertyBuilderFactory = propertyBuilderFactory;
        }
        public override object BuildLegendPart(Queue<string> legendEntryPart, List<VariableDefinition> variableDefinitions)
        {
            var legendEntry = new LegendEntryReference();

            // The loop only advances because each branch removes the peeked line: this method
            // removes ignored lines, and the delegated builder removes name and type lines.
            while (legendEntryPart.Count > 0)
            {
                var line = legendEntryPart.Peek().Trim();
                
                // Read name
                if (line.StartsWith("LegendEntry.Name"))
                    ParseAndAssignProperty(legendEntryPart, variableDefinitions, legendEntry, line);
                // Read type
                else if (line.StartsWith("LegendEntry.Type"))
                    ParseAndAssignProperty(legendEntryPart, variableDefinitions, legendEntry, line);
                else
                    legendEntryPart.Dequeue();
            }

            if (string.IsNullOrEmpty(legendEntry.Name))
            {
                throw new ParseException(LocalizationConstants.L_1707_MISSING_LEGEND_ENTRY_NAME);
            }

            return legendEntry;
        }
        
        private void ParseAndAssignProperty(Queue<string> legendEntryPart, List<VariableDefinition> variableDefinitions, LegendEntryReference legendEntryReference, string line)
        {
            // For example, 'LegendEntry.Type=2' gives the key 'LegendEntry.Type'. The limit of 2
            // keeps any further '=' inside the value part.
            var leftKeyPart = line.Split(new[] {'='}, 2)[0];
            
            _propertyBuilderFactory.GetBuilder(leftKeyPart).ParseAndAssignProperty(legendEntryPart, variableDefinitions, legendEntryReference);
        }
    }
}

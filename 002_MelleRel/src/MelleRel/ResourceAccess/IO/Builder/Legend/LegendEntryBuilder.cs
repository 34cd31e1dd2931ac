/*
 * Turns the lines of one legend entry block into either a LegendEntryReference or a full
 * LegendEntry, and recurses for nested entries. A full entry reads one shared queue in a fixed
 * order: plain entry properties up to the PropertySet count line, then the property set builder,
 * then the style definition builder, then display entries, then group entries. Each stage reads
 * only a prefix and leaves its end marker queued for the next stage, so reordering the calls would
 * hand a stage lines it does not expect. Nested entries are cut out by the column of their
 * DGMLegendEntry marker and fed back through BuildLegendPart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Variable;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    internal class LegendEntryBuilder : LegendBuilderBase<LegendEntryBase>
    {
        /// <summary>
        /// Looks up, by key, the builder that reads each plain entry property line.
        /// </summary>
        private readonly IPropertyBuilderFactory _builderFactory;
        /// <summary>
        /// Each part builder consumes its own section of the shared queue; the reference builder
        /// takes the short blocks.
        /// </summary>
        private readonly ILegendPartBuilder _propertySetBuilder;
        private readonly ILegendPartBuilder _styleDefinitionBuilder;
        private readonly ILegendPartBuilder _legendEntryReferenceBuilder;

        public LegendEntryBuilder(IPropertyBuilderFactory builderFactory, ILegendPartBuilder propertySetBuilder,
            ILegendPartBuilder styleDefinitionBuilder, ILegendPartBuilder legendEntryReferenceBuilder)
        {
            _builderFactory = builderFactory;
            _propertySetBuilder = propertySetBuilder;
            _styleDefinitionBuilder = styleDefinitionBuilder;
            _legendEntryReferenceBuilder = legendEntryReferenceBuilder;
        }

        /// <summary>
        /// Blocks of four lines or fewer become references and longer blocks become full entries,
        /// so a three-line block goes to the reference builder while a five-line block is parsed
        /// fully. This method is also where nested display and group entries re-enter.
        /// </summary>
        public override object BuildLegendPart(Queue<string> legendEntryContentLines, List<VariableDefinition> variableDefinitions)
        {
            if (legendEntryContentLines.Count <= 4)
            {
                return ParseAndBuildLegendEntryReference(legendEntryContentLines, variableDefinitions);
            }

            return ParseAndBuildLegendEntry(legendEntryContentLines, variableDefinitions);
        }

        private LegendEntry ParseAndBuildLegendEntry(Queue<string> legendEntryContentLines,
            List<VariableDefinition> variableDefinitions)
        {
            // Stops before the LegendEntry.PropertySet.Count line, which stays queued for the
            // property set builder.
            var legendEntryPropertyLines = GetLegendEntryPropertyLines(legendEntryContentLines);
            var legendEntry = CreateLegendEntryWithAssignedProperties(legendEntryPropertyLines, variableDefinitions);
            // The cast relies on the injected property set builder returning a List<PropertySet>.
            var parsedPropertySet = (List<PropertySet>)_propertySetBuilder.BuildLegendPart(legendEntryContentLines, variableDefinitions);
            AddNotExistingOldPropertiesAndAssignParsedPropertyList(legendEntry, parsedPropertySet);
            legendEntry.Style = (StyleDefinition) _styleDefinitionBuilder.BuildLegendPart(legendEntryContentLines, variableDefinitions);
            // Display entries must be read before group entries, because display parsing stops at
            // the group-entries header of its own column and leaves that line queued.
            legendEntry.DisplayEntries = ParseAndComposeSubDisplayEntries(legendEntryContentLines, variableDefinitions);
            // Group parsing reads to the end of the queue, so it has to be the last stage.
            legendEntry.GroupEntries = ParseAndComposeSubGroupEntries(legendEntryContentLines, variableDefinitions);
            return legendEntry;
        }

        /// <summary>
        /// Merges the properties set while reading the plain entry lines into the freshly parsed
        /// list. A parsed set with the same name wins, and only names missing from the parsed list
        /// are appended. Names are compared with ordinal equality, so 'Color' and 'color' both
        /// survive. The parsed list object then replaces the entry's PropertySet.
        /// </summary>
        private void AddNotExistingOldPropertiesAndAssignParsedPropertyList(LegendEntry newLegendEntry, List<PropertySet> parsedPropertySet)
        {
            foreach (var oldProperty in newLegendEntry.PropertySet)
            {
                if (!parsedPropertySet.Any(p => p.Name == oldProperty.Name))
                {
                    parsedPropertySet.Add(oldProperty);
                    Log.Info($"Adding property from old entries {oldProperty.Name}.");
                }
            }

            newLegendEntry.PropertySet = parsedPropertySet;
        }

        private LegendEntryReference ParseAndBuildLegendEntryReference(Queue<string> legendEntryContentLines,
            List<VariableDefinition> variableDefinitions)
        {
            // The cast relies on the reference builder producing a LegendEntryReference.
            return (LegendEntryReference)_legendEntryReferenceBuilder.BuildLegendPart(legendEntryContentLines, variableDefinitions);
        }

        /// <summary>
        /// Splits the rest of the queue into child entries by column. The first
        /// LegendEntry.GroupEntries.Count line fixes the header column and is dropped; later ones
        /// are nested and stay in a child's lines. The first DGMLegendEntry line records the marker
        /// column, and each later marker at that column closes the buffered lines as one child.
        /// Markers at other columns belong to deeper nesting and are buffered. Zero doubles as 'not
        /// yet recorded' for both columns. For example, markers at columns 4, 4 and 8 close the
        /// first child at the second column-4 marker and put the column-8 marker into the next
        /// child's lines.
        /// </summary>
        private List<LegendEntryBase> ParseAndComposeSubGroupEntries(Queue<string> legendEntryContentLines, List<VariableDefinition> variableDefinitions)
        {
            int startAllSubGroupEntries = 0;
            int startLegendGroupEntryPartSearch = 0;
            var legendGroupEntryPart = new Queue<string>();
            var groupEntries = new List<LegendEntryBase>();
            while (legendEntryContentLines.Count > 0)
            {
                var line = legendEntryContentLines.Dequeue();
                if (line.Contains("LegendEntry.GroupEntries.Count"))
                {
                    var index = line.IndexOf("LegendEntry");
                    if (startLegendGroupEntryPartSearch == 0)
                    {
                        startLegendGroupEntryPartSearch = index;
                    }
                    else
                    {
                        legendGroupEntryPart.Enqueue(line);
                    }
                }
                else if (line.Contains("DGMLegendEntry"))
                {
                    var index = line.IndexOf("DGMLegendEntry");
                    if (startAllSubGroupEntries == 0)
                    {
                        startAllSubGroupEntries = index;
                    }
                    else if (startAllSubGroupEntries == index)
                    {
                        // The marker line itself is not kept. The buffer is passed on, and on the
                        // full-entry path group parsing drains it before the next child is
                        // collected.
                        var groupEntry = (LegendEntryBase)BuildLegendPart(legendGroupEntryPart, variableDefinitions);
                        groupEntries.Add(groupEntry);
                    }
                    else
                    {
                        legendGroupEntryPart.Enqueue(line);
                    }
                }
                else
                {
                    legendGroupEntryPart.Enqueue(line);
                }
            }

            // Lines after the last marker at the recorded column form the final child.
            if (legendGroupEntryPart.Any())
            {
                var subGroupEntry = (LegendEntryBase)BuildLegendPart(legendGroupEntryPart, variableDefinitions);
                groupEntries.Add(subGroupEntry);
            }
            return groupEntries;
        }

        /// <summary>
        /// Works like the group split, but it only peeks. This lets it return with a
        /// LegendEntry.GroupEntries.Count line at the display header's column still queued for
        /// group parsing. Group-count lines at other columns belong to nested children and are
        /// buffered.
        /// </summary>
        private List<LegendEntryBase> ParseAndComposeSubDisplayEntries(Queue<string> legendEntryContentLines, List<VariableDefinition> variableDefinitions)
        {
            var startAllSubDisplayEntries = 0;
            var startDisplayEntriesPartSearch = 0;
            var entryLines = new Queue<string>();
            var displayEntries = new List<LegendEntryBase>();
            while (legendEntryContentLines.Count > 0)
            {
                var line = legendEntryContentLines.Peek();
                if (line.Contains("LegendEntry.DisplayEntries.Count"))
                {
                    line = legendEntryContentLines.Dequeue();
                    var index = line.IndexOf("LegendEntry");
                    if (startDisplayEntriesPartSearch == 0)
                    {
                        startDisplayEntriesPartSearch = index;
                    }
                    else
                    {
                        entryLines.Enqueue(line);
                    }
                }
                else if (line.Contains("DGMLegendEntry"))
                {
                    line = legendEntryContentLines.Dequeue();
                    var index = line.IndexOf("DGMLegendEntry");
                    if (startAllSubDisplayEntries == 0)
                    {
                        startAllSubDisplayEntries = index;
                    }
                    else if (startAllSubDisplayEntries == index)
                    {
                        var displayEntry = (LegendEntryBase)BuildLegendPart(entryLines, variableDefinitions);
                        displayEntries.Add(displayEntry);
                    }
                    else
                    {
                        entryLines.Enqueue(line);
                    }
                }
                else if (line.Contains("LegendEntry.GroupEntries.Count"))
                {
                    var index = line.IndexOf("LegendEntry");
                    // Only the group header at the display header's column ends this list, and any
                    // pending lines become the last display entry.
                    if (index == startDisplayEntriesPartSearch)
                    {
                        if (entryLines.Any())
                        {
                            var displayEntry = (LegendEntryBase)BuildLegendPart(entryLines, variableDefinitions);
                            displayEntries.Add(displayEntry);
                        }

                        return displayEntries;
                    }
                    entryLines.Enqueue(legendEntryContentLines.Dequeue());
                }
                else
                {
                    entryLines.Enqueue(legendEntryContentLines.Dequeue());
                }
            }

            return displayEntries;
        }

        /// <summary>
        /// Reads key=value lines until the queue is empty. The key is the text before the first
        /// '=', so 'Label=a=b' gives key 'Label' and value 'a=b'. A found builder is expected to
        /// dequeue the lines it reads, because the loop only peeks. Unknown keys are logged and
        /// their line is dropped.
        /// </summary>
        private LegendEntry CreateLegendEntryWithAssignedProperties(Queue<string> legendEntryPropertyLines, List<VariableDefinition> variableDefinitions)
        {
            var legendEntry = new LegendEntry();
            while (legendEntryPropertyLines.Count > 0)
            {
                var line = legendEntryPropertyLines.Peek();
                var splittedLine = line.Split(new[] {'='}, 2);
                var propertyKey = splittedLine[0].Trim();
                IPropertyBuilder builder = _builderFactory.GetBuilder(propertyKey);
                if (builder != null)
                {
                    builder.ParseAndAssignProperty(legendEntryPropertyLines, variableDefinitions, legendEntry);
                }
                else
                {
                    string value = splittedLine.Length > 1 ? splittedLine[1].Trim() : null;
                    Log.Debug("No builder found for key " + propertyKey + ". Therefore value " + value + " will not be assigned.");
                    legendEntryPropertyLines.Dequeue();
                }
            }

            return legendEntry;
        }

        /// <summary>
        /// Moves lines into a new queue up to, but not including, the first line containing
        /// LegendEntry.PropertySet.Count. If there is no such line, the whole block is moved.
        /// </summary>
        private static Queue<string> GetLegendEntryPropertyLines(Queue<string> legendEntryPart)
        {
            var legendEntryPropertyParts = new Queue<string>();
            while (legendEntryPart.Count > 0)
            {
                if (legendEntryPart.Peek().Contains("LegendEntry.PropertySet.Count"))
                {
                    break;
                }
                legendEntryPropertyParts.Enqueue(legendEntryPart.Dequeue());
            }

            return legendEntryPropertyParts;
        }
    }
}

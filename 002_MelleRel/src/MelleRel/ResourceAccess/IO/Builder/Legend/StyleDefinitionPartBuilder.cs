/*
 * Builds a tree of StyleDefinition objects from the style section of a legend entry. The section
 * is first cut from the shared queue and then read by a recursive loop. A "StyleDefinition" line
 * opens a definition, a StyleProperties count line reads its properties, and a StyleDefinitions
 * count line reads that many child definitions before the definition is returned. A property whose
 * value type is StyleDefinition recurses into the same loop, so nested definitions share one queue
 * and one reading position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelleRel.Common;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Variable;

namespace MelleRel.ResourceAccess.IO.Builder.Legend
{
    internal class StyleDefinitionPartBuilder : LegendBuilderBase<StyleDefinition>
    {
        private IPropertyBuilderFactory _propertyBuilderFactory;

        public StyleDefinitionPartBuilder(IPropertyBuilderFactory propertyBuilderFactory)
        {
            _propertyBuilderFactory = propertyBuilderFactory;
        }

        public override object BuildLegendPart(Queue<string> legendEntryContentLines, List<VariableDefinition> variableDefinitions)
        {
            var styleDefinitionLines = GetRelevantStyleDefinitionLines(legendEntryContentLines);
            return CreateStyleDefinitionWithAssignedProperties(styleDefinitionLines, variableDefinitions);
        }

        /// <summary>
        /// A bare 'StyleDefinition' line replaces the definition being built. Each nested
        /// definition must therefore end with its own StyleDefinitions.Count line, even
        /// 'StyleDefinitions.Count=0', for the call to return before the next sibling begins. A
        /// NoStyleDefinition line returns null, and unmatched lines are dropped without logging.
        /// </summary>
        private StyleDefinition CreateStyleDefinitionWithAssignedProperties(Queue<string> styleDefinitionLines, List<VariableDefinition> variableDefinitions)

        {
            StyleDefinition styleDefinition = null;
            while (styleDefinitionLines.Count > 0)
            {
                var line = styleDefinitionLines.Dequeue().Trim();

                if (line.Equals("StyleDefinition"))
                {
                    styleDefinition = new StyleDefinition();
                    // The line after the header is only peeked: its key picks the builder, which
                    // then reads the line itself.
                    line = styleDefinitionLines.Peek();
                    string propertyKey = ExtractKey(line);
                    _propertyBuilderFactory.GetBuilder(propertyKey.Trim()).ParseAndAssignProperty(styleDefinitionLines, variableDefinitions, styleDefinition);
                }
                else if (line.StartsWith("StyleProperties.Count="))
                {

                    int counter = ParseCounter(line);
                    styleDefinition.StyleProperties = ParseAndBuildStyleProperties(styleDefinitionLines, variableDefinitions, counter);
                }
                else if (line.StartsWith("StyleDefinitions.Count="))
                {
                    var counter = ParseCounter(line);

                    // Counts down from the parsed number, so 'StyleDefinitions.Count=2' makes two
                    // recursive calls, each consuming one child from the shared queue.
                    for (var i = counter; i > 0; i--)
                    {
                        Log.Debug($"Parse and assign sub style definitions. Counter {i}");
                        var subStyleDefinition = CreateStyleDefinitionWithAssignedProperties(styleDefinitionLines, variableDefinitions);
                        styleDefinition.StyleDefinitions.Add(subStyleDefinition);
                    }

                    return styleDefinition;
                }
                else if (line.StartsWith("NoStyleDefinition"))
                {
                    Log.Debug("No Style definition assigned, as file did not contains style definitions.");
                    return null;
                }
            }

            return styleDefinition;
        }

        /// <summary>
        /// Parses the text after the first '=', so 'StyleProperties.Count=3' gives 3. Text that is
        /// not an Int32 raises ParseException 1705 with the line.
        /// </summary>
        private static int ParseCounter(string line)
        {
            int counter = 0;
            if (!Int32.TryParse(ExtractValue(line), out counter))
            {
                throw new ParseException(1705, line);
            }
            return counter;
        }

        private static string ExtractKey(string line)
        {
            return ExtractKeyOrValue(line, 0);
        }

        private static string ExtractValue(string line)
        {
            return ExtractKeyOrValue(line, 1);
        }

        /// <summary>
        /// Splitting at most once keeps any later '=' inside the value. A line without '=' yields a
        /// one-element array, so asking for the value throws IndexOutOfRangeException.
        /// </summary>
        private static string ExtractKeyOrValue(string line, int index)
        {
            return line.Split(new[] { '=' }, 2)[index].Trim();
        }

        /// <summary>
        /// Reads properties until it meets a line starting with StyleDefinitions, which is left
        /// queued for the caller's count handling, or until the queue is empty. Each
        /// StyleProperty.Name= line starts a property read in three parts: the name, the typed
        /// value, and one further line whose key picks its builder. A counter of 2 allows two
        /// properties; a third name line raises ParseException 1706, while fewer properties than
        /// the counter pass unchecked.
        /// </summary>
        private List<StyleProperty> ParseAndBuildStyleProperties(Queue<string> styleDefinitionLines, List<VariableDefinition> variableDefinitions, int counter)
        {
            var styleProperties = new List<StyleProperty>();
            while (styleDefinitionLines.Count > 0)
            {
                var line = styleDefinitionLines.Peek().Trim();
                if (line.StartsWith("StyleProperty.Name="))
                {
                    if (counter <= styleProperties.Count)
                    {
                        throw new ParseException(1706, counter.ToString(), line);
                    }
                    var styleProperty = new StyleProperty();
                    ParseAndAssign(styleDefinitionLines, variableDefinitions, line, styleProperty);
                    // Peek throws InvalidOperationException on an empty queue, so a property cut
                    // off after its name fails here.
                    line = styleDefinitionLines.Peek().Trim();
                    ParseAndAssignValue(styleDefinitionLines, variableDefinitions, line, styleProperty);
                    line = styleDefinitionLines.Peek().Trim();
                    ParseAndAssign(styleDefinitionLines, variableDefinitions, line, styleProperty);
                    styleProperties.Add(styleProperty);
                }
                else if (line.StartsWith("StyleDefinitions"))
                {
                    Log.Debug("End of style properties detected.");
                    break;
                }
                else
                {
                    Log.Debug("Ignoring line " + line + " as it is not required for the style defintion properties.");
                    styleDefinitionLines.Dequeue();
                }
            }
            return styleProperties;
        }

        /// <summary>
        /// The type line is only peeked. For a StyleDefinition type, the recursive call dequeues it
        /// as an unmatched line and then reads the nested definition. Any other type is read by the
        /// factory's StyleProperty.Value builder. A line that does not start with
        /// StyleProperty.Value.Type raises ParseException 1704.
        /// </summary>
        private void ParseAndAssignValue(Queue<string> styleDefinitionLines, List<VariableDefinition> variableDefinitions, string line, StyleProperty styleProperty)
        {
            if (line.StartsWith("StyleProperty.Value.Type"))
            {
                if (ExtractValue(line).Equals("StyleDefinition"))
                {
                    styleProperty.ValueDefinition = CreateStyleDefinitionWithAssignedProperties(styleDefinitionLines, variableDefinitions);
                }
                else
                {
                    _propertyBuilderFactory.GetBuilder("StyleProperty.Value").ParseAndAssignProperty(styleDefinitionLines, variableDefinitions, styleProperty);
                }
            }
            else
            {
                throw new ParseException(1704, line);
            }
        }

        private void ParseAndAssign(Queue<string> styleDefinitionLines, List<VariableDefinition> variableDefinitions, string line, StyleProperty styleProperty)
        {
            var propertyKey = ExtractKey(line);
            _propertyBuilderFactory.GetBuilder(propertyKey).ParseAndAssignProperty(styleDefinitionLines, variableDefinitions, styleProperty);
        }

        /// <summary>
        /// Keeps every line that mentions a style token, including the 'StyleDefiniton' spelling of
        /// the name builder's key, which the 'StyleDefinition' test alone would miss. Reading stops
        /// at LegendEntry.DisplayEntries.Count=, which stays queued for display-entry parsing, and
        /// other lines are dropped.
        /// </summary>
        private Queue<string> GetRelevantStyleDefinitionLines(Queue<string> legendEntryPart)
        {
            var styleDefinitionParts = new Queue<string>();
            while (legendEntryPart.Count > 0)
            {
                var line = legendEntryPart.Peek();
                if (line.Contains("StyleDefinition") || line.Contains("StyleDefiniton") || line.Contains("StyleProperties") ||
                    line.Contains("StyleProperty"))
                {
                    styleDefinitionParts.Enqueue(legendEntryPart.Dequeue());
                }
                else if (line.Contains("LegendEntry.DisplayEntries.Count="))
                {
                    Log.Debug("No more lines relevante for StyleDefinition found. Line " + line);
                    break;
                }
                else
                {
                    Log.Debug("Ignoring line, as it is no needed for the StyleDefinition part. Line " + line);
                    legendEntryPart.Dequeue();
                }
            }

            return styleDefinitionParts;
        }
    }
}

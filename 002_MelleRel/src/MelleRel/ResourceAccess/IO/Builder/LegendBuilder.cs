/*
 * Splits the text of a legend file into entry blocks with a regular expression, turns each block
 * into a legend entry through the injected ILegendPartBuilder, and collects the entries that
 * succeed. A block that throws ParseException does not stop the loop: its name and category are
 * recovered from the raw text and added to the out error list, and parsing goes on with the next
 * block. Any other exception leaves BuildLegend.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MelleRel.Common;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.DomainModel.Variable;
using log4net;

namespace MelleRel.ResourceAccess.IO.Builder
{
    internal class LegendBuilder : ILegendBuilder
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Does the per-entry parsing and receives each block as a queue of its non-blank lines.
        /// </summary>
        private readonly ILegendPartBuilder _legendEntryBuilder;

        /// <inheritdoc />
        public LegendBuilder(ILegendPartBuilder legendEntryBuilder)
        {
            _legendEntryBuilder = legendEntryBuilder;
        }

        /// <inheritdoc />
        public List<LegendEntryBase> BuildLegend(string legendFileContent, List<VariableDefinition> variableDefinitions, out List<ProcessedItemReference> errorDetails)
        {
            Log.Info("Start parsing");

            var legendEntries = new List<LegendEntryBase>();
            // Assigned before any parsing, so the caller gets an empty list rather than null when
            // the file holds no entries.
            errorDetails = new List<ProcessedItemReference>();

            var allLegendEntryParts = ParseAllParts(legendFileContent);

            foreach (var legendEntryPart in allLegendEntryParts)
            {
                try
                {
                    // The part builder returns object, and this cast expects a LegendEntryBase.
                    var newEntry = (LegendEntryBase)BuildLegendPart(legendEntryPart, variableDefinitions);
                    legendEntries.Add(newEntry);

                    Log.Debug($"Successfully parsed legend entries {newEntry.Name} in category {newEntry.Category}");
                }
                catch (ParseException pException)
                {
                    // The name comes from the trimmed first line of the raw block:
                    // "LegendEntry.Title=Sales" splits into ["LegendEntry.Title", "Sales"] and
                    // yields "Sales". A first line without '=' is used whole as the name.
                    var firstLineSplit = legendEntryPart.Split('\n')[0].Trim().Split('=');
                    var entryName = firstLineSplit[0];

                    if (firstLineSplit.Length > 1)
                    {
                        entryName = firstLineSplit[1];
                    }

                    Log.Error($"Error while parsing entry {entryName}. Error: {pException.ErrorCode}, Parameters: {string.Join(",", pException.Parameters)}");

                    var processedItemCategory = GetProcessedItemCategory(legendEntryPart);
                    errorDetails.Add(ProcessedItemReference.CreateProcessedItemReference(entryName, processedItemCategory, pException.ErrorCode, pException.Parameters));
                }
            }

            return legendEntries;
        }

        /// <summary>
        /// Classifies by a case-sensitive search of the whole block, so a block that mentions
        /// Group_LegendEntry on any line counts as a group entry; every other block is a display
        /// entry.
        /// </summary>
        private ProcessedItemCategory GetProcessedItemCategory(string legendEntry)
        {
            if (legendEntry.Contains("Group_LegendEntry"))
            {
                return ProcessedItemCategory.LegendGroupEntry;
            }

            return ProcessedItemCategory.LegendDisplayEntry;
        }

        private object BuildLegendPart(string legendEntryPart, List<VariableDefinition> variableDefinitions)
        {
            var linesToParse = legendEntryPart.Split('\n').ToList();
            // Logged before blank lines are removed; the first line is the title line because
            // every block from ParseAllParts starts with it.
            Log.Info("Parse entry " + linesToParse[0]);

            // Blank lines, including the lone "\r" left when CRLF text is split on '\n', are
            // dropped so the part builder sees only content lines.
            linesToParse.RemoveAll(l => string.IsNullOrWhiteSpace(l));

            return _legendEntryBuilder.BuildLegendPart(new Queue<string>(linesToParse), variableDefinitions);
        }

        private static List<string> ParseAllParts(string legendFileContent)
        {
            // A block starts at a line beginning with LegendEntry, any one character and Title,
            // matched case-insensitively. It takes every following line indented by at least four
            // spaces, plus whitespace such as blank lines, and ends at the first unindented,
            // non-blank line; text outside blocks is ignored.
            string legendEntryPattern = @"^(?:LegendEntry.Title.*)\n(?:(?: {4,}.*[\n]?)|(?:\s))+";

            var allLegendEntryParts = Regex.Matches(legendFileContent, legendEntryPattern, RegexOptions.Multiline | RegexOptions.IgnoreCase);
            var allLegendEntries = new List<string>();

            foreach (Match result in allLegendEntryParts)
            {
                allLegendEntries.Add(result.Value);
            }

            Log.Debug($"Legend entries in file {allLegendEntries.Count}");

            return allLegendEntries;
        }
    }
}

/*
 * Reads the variable definitions from a text file. The section between VAR and ENDVAR, its title
 * and each var/prompt/default group are turned into a VariableSection. When the file has no such
 * section, the result is null, not an empty section.
 */
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using MelleRel.DomainModel.Variable;
using MelleRel.Manager.Interfaces;
using log4net;

namespace MelleRel.ResourceAccess.IO
{
    internal class VariableParser : IVariableParser
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IFileAdapter _fileAdapter;

        /// <inheritdoc />
        public VariableParser(IFileAdapter fileAdapter)
        {
            _fileAdapter = fileAdapter;
        }

        /// <inheritdoc/>
        public VariableSection ReadVariables(string filePath)
        {
            VariableSection sectionToReturn = null;
            var variableSectionString = ReadVariableSection(filePath);

            if (!string.IsNullOrEmpty(variableSectionString))
            {
                Log.Info("Variable section found");

                var sectionTitle = string.Empty;
                // Only the first title= line counts, matched case-insensitively; without one the
                // title stays empty.
                var titleMatch = Regex.Match(variableSectionString, "title=(.*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);

                if (titleMatch.Success && titleMatch.Groups.Count == 2)
                {
                    sectionTitle = titleMatch.Groups[1].Value.Trim();
                }

                sectionToReturn = new VariableSection(sectionTitle);

                // Each group starts at a var= line. A prompt= line counts only if it directly
                // follows, and a default= line only if it directly follows the var or prompt line.
                var allMatches = Regex.Matches(variableSectionString, "(var=.*)\\n(prompt=.*\\n)?(default=.*)?", RegexOptions.Multiline | RegexOptions.IgnoreCase);

                foreach (Match match in allMatches)
                {
                    // The name is the text between the first and second '=', so "var=Region" gives
                    // "Region"; prompt and default keep everything after the first '='.
                    var name = match.Groups[1].Value.Trim().Split('=')[1];
                    // Without a prompt line, the prompt is the name itself.
                    var prompt = name;

                    // group 3 is optional
                    string defaultValue = null;

                    if (match.Groups[2].Success)
                    {
                        prompt = match.Groups[2].Value.Trim().Split(new[] { '=' }, 2)[1];
                    }

                    if (match.Groups[3].Success)
                    {
                        defaultValue = match.Groups[3].Value.Trim().Split(new[] { '=' }, 2)[1];
                    }

                    var variableDefinition = new VariableDefinition(name, prompt, defaultValue);
                    Log.Debug($"Adding variable definition for {name}");

                    sectionToReturn.AddVariableDefinition(variableDefinition);
                }
            }

            return sectionToReturn;
        }

        private string ReadVariableSection(string filePath)
        {
            var queryFileContent = _fileAdapter.ReadAllText(filePath, Encoding.GetEncoding("Windows-1252"));

            // Greedy and spanning lines, so the match runs case-sensitively from the first VAR to
            // the last ENDVAR; no match yields an empty string.
            return Regex.Match(queryFileContent, @"(VAR.*ENDVAR)", RegexOptions.Singleline).Value;
        }
    }
}

/*
 * Shared base for builders that read one "key=value" line from a queue of query lines and assign
 * the parsed value to an object of type T. ParseAndAssignProperty casts the target to T and hands
 * off to ReadAndBuild. ReadAndBuild takes the next line, resolves it with ReadValue and passes the
 * result to the subclass's AssignValue.
 */
using System;
using Exception = System.Exception;
using System.Collections.Generic;
using System.Linq;
using MelleRel.Common;
using MelleRel.DomainModel.Variable;
using log4net;

namespace MelleRel.ResourceAccess.IO.Builder
{
    internal abstract class PropertyBuilderBase<T> : IPropertyBuilder
    {
        private readonly ILog _log;

        /// <summary>
        /// Sets the key "ForTestingOnly", which a factory lookup matches only when asked for that
        /// exact key.
        /// </summary>
        protected PropertyBuilderBase()
            : this("ForTestingOnly")
        {
        }

        protected PropertyBuilderBase(string propertyKey)
        {
            var builderType = GetType().FullName;
            _log = LogManager.GetLogger(builderType);

            PropertyKey = propertyKey;
        }

        protected ILog Log => _log;

        public string PropertyKey { get; private set; }

        /// <summary>
        /// PropertyBuilderFactory compares this against a pipe's runtime type to choose a builder.
        /// </summary>
        public Type RegistrationType => typeof(T);

        public void ParseAndAssignProperty(Queue<string> queryLines, List<VariableDefinition> variableDefinitions, object assignableObject)
        {
            ReadAndBuild(queryLines, variableDefinitions, (T)assignableObject);
        }

        protected abstract void AssignValue(T assignableObject, object valueToAssign);

        protected virtual void ReadAndBuild(Queue<string> queryLines, List<VariableDefinition> variableDefinitions, T assignableObject)
        {
            // Consumes exactly one line; Dequeue throws on an empty queue, so the caller must
            // leave a line for each builder.
            var lineToProcess = queryLines.Dequeue();
            var valueToAssign = ReadValue(lineToProcess, variableDefinitions);

            Log.Debug($"{GetType().Name}: Assign value {valueToAssign} to {assignableObject.GetType().Name}");

            AssignValue(assignableObject, valueToAssign);
        }

        protected string ReadValue(string lineInQueryFile, List<VariableDefinition> variableDefinitions)
        {
            try
            {
                Log.Debug($"{GetType().Name}: Parse value from: {lineInQueryFile.TrimEnd()}");

                string variablePattern = "<([^>]+)>";

                // Everything after the first '=' is the value, so "Filter=a=b" gives "a=b". A line
                // without '=' throws here and ends as ParseException 1005.
                string valueInDoubleQuotes = lineInQueryFile.Split(new[] { '=' }, 2)[1];

                var valueMatch = System.Text.RegularExpressions.Regex.Match(valueInDoubleQuotes, variablePattern);
                while (valueMatch.Success)
                {
                    string variableName = valueMatch.Groups[1].Value;

                    // A placeholder such as <Region> is replaced in every occurrence by that
                    // definition's Value, so "Sales <Region>" with Region=North gives "Sales
                    // North". Unknown names stay as written, and two definitions with the same
                    // name make SingleOrDefault throw, which also ends as 1005.
                    var replaceVariable = variableDefinitions.SingleOrDefault(vd => vd.Name == variableName);
                    if (replaceVariable != null)
                    {
                        valueInDoubleQuotes = System.Text.RegularExpressions.Regex.Replace(valueInDoubleQuotes, System.Text.RegularExpressions.Regex.Escape(valueMatch.Value), replaceVariable.Value);
                    }

                    valueMatch = valueMatch.NextMatch();
                }

                return valueInDoubleQuotes.Trim();
            }
            catch (Exception exception)
            {
                Log.Warn($"Error while parsing the line {lineInQueryFile}. Error: {exception}");
                throw new ParseException(1005, lineInQueryFile);
            }
        }
    }
}

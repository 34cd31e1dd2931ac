/*
 * Reads the output functional attributes of any pipe implementing IOutputFunctionalAttributes. Key
 * 'c' holds a count line, and a non-zero integer there makes the following lines be read as
 * five-line 'fa' blocks, one FunctionalAttribute each. ReadAndBuild consumes the count line,
 * LoadFunctionalAttributes walks the shared queue, and ParseReadAndAssign with the keyed
 * AssignValue fills each attribute. The resulting list, which is empty for a zero or blank count,
 * replaces OutputFunctionalAttributes.
 */
using System.Collections.Generic;
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Query.Interfaces;
using MelleRel.DomainModel.Variable;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for source pipes requiring OutputFunctionalAttributes, like DbRetrievePipe and SchemaProjectionPipe.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class OutputFunctionalAttributesPropertyBuilder<T> : PropertyBuilderBase<T> where T : IOutputFunctionalAttributes
    {
        public OutputFunctionalAttributesPropertyBuilder() : base("c")
        {
        }

        /// <summary>
        /// Handle loading of multiple OutputFunctionalAttributes.
        /// </summary>
        /// <param name="queryLines"></param>
        /// <param name="variableDefinitions"></param>
        /// <param name="assignableObject"></param>
        protected override void ReadAndBuild(Queue<string> queryLines, List<VariableDefinition> variableDefinitions, T assignableObject)
        {
            // Dequeuing the count line first leaves the queue positioned at the first attribute
            // line.
            var line = queryLines.Dequeue();
            var value = ReadValue(line, variableDefinitions);

            var functionalAttributes = new List<FunctionalAttribute>();
            // Only zero versus non-zero matters. 'c=0' assigns an empty list and leaves later
            // lines untouched, while 'c=1' reads all consecutive 'fa' blocks, however many there
            // are.
            if (!string.IsNullOrEmpty(value) && value.ToIntConverter(PropertyKey) != 0)
                functionalAttributes = LoadFunctionalAttributes(queryLines, variableDefinitions);

            Log.Debug($"Assign {functionalAttributes.Count} functional attributes to {assignableObject.GetType().Name}");
            AssignValue(assignableObject, functionalAttributes);
        }

        protected override void AssignValue(T assignableObject, object valueToAssign)
        {
            assignableObject.OutputFunctionalAttributes = (List<FunctionalAttribute>) valueToAssign;
        }

        /// <summary>
        /// Empty lines are dequeued and skipped. A non-empty line that does not start with 'fa'
        /// ends the loop and remains queued for the next builder. The queue must hold at least one
        /// line on entry because Peek throws when it is empty, and every block needs five lines
        /// left.
        /// </summary>
        private List<FunctionalAttribute> LoadFunctionalAttributes(Queue<string> queryLines, List<VariableDefinition> variableDefinitions)
        {
            var functionalAttributes = new List<FunctionalAttribute>();

            var hasMoreFields = true;
            while (hasMoreFields)
            {
                var line = queryLines.Peek();
                if (!string.IsNullOrEmpty(line))
                {
                    // Only the first line of a block is tested for the 'fa' prefix. The other four
                    // are consumed as they come and must use known keys.
                    if (line.TrimStart().StartsWith("fa"))
                    {
                        // The five lines describing a FunctionalAttribute
                        var functionalAttribute = new FunctionalAttribute();
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, functionalAttribute);
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, functionalAttribute);
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, functionalAttribute);
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, functionalAttribute);
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, functionalAttribute);

                        functionalAttributes.Add(functionalAttribute);
                    }
                    else
                    {
                        hasMoreFields = false;
                    }
                }
                else
                {
                    queryLines.Dequeue();
                }

                if (queryLines.Count == 0)
                {
                    Log.Debug("No more lines left.");
                    hasMoreFields = false;
                }
            }

            return functionalAttributes;
        }


        private void ParseReadAndAssign(string line, List<VariableDefinition> variableDefinitions, FunctionalAttribute functionalAttribute)
        {
            // The key is the text before the first '='. Trimming it lets ' fan = X' match 'fan'.
            var key = line.Split(new[] {'='}, 2)[0];
            var value = ReadValue(line, variableDefinitions);
            AssignValue(functionalAttribute, key.Trim(), value);
        }

        private void AssignValue(FunctionalAttribute functionalAttribute, string key, string value)
        {
            // fan, fae and faf are stored as text. fal and fap become the integers TextLength and
            // Precision, converted with the sub-key rather than PropertyKey. Any other key is
            // logged and raised as a ParseException.
            if (key == "fan")
            {
                functionalAttribute.FieldName = value;
            }
            else if (key == "fal")
            {
                functionalAttribute.TextLength = value.ToIntConverter(key);
            }
            else if (key == "fae")
            {
                functionalAttribute.Expression = value;
            }
            else if (key == "faf")
            {
                functionalAttribute.Format = value;
            }
            else if (key == "fap")
            {
                functionalAttribute.Precision = value.ToIntConverter(key);
            }
            else
            {
                Log.Warn($"Parsing unknown key {key} with value {value}");
                throw new ParseException(LocalizationConstants.L_1007_UNKNOWN_KEY_VALUE_PAIR, value, key);
            }
        }
    }
}

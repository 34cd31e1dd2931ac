/*
 * Reads a schema projection pipe's field definitions. Key 'c' holds a count line, and when its
 * value is a non-zero integer the lines that follow are read as blocks of four 'fd' key lines,
 * each block becoming one FieldDefinition. ReadAndBuild consumes the count line,
 * LoadFieldDefinitions walks the shared queue block by block, and ParseReadAndAssign with the
 * keyed AssignValue fills each definition. The collected list, which is empty when the count is
 * zero or blank, replaces FieldDefinitions on the pipe.
 */
using System.Collections.Generic;
using MelleRel.Common;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Variable;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for schema provider field definitions.
    /// </summary>
    internal class FieldDefinitionsPropertyBuilder : PropertyBuilderBase<SchemaProjectionPipe>
    {
        public FieldDefinitionsPropertyBuilder() : base("c")
        {
        }

        /// <summary>
        /// Handle loading of multiple FieldDefinitions.
        /// </summary>
        /// <param name="queryLines"></param>
        /// <param name="variableDefinitions"></param>
        /// <param name="assignableObject"></param>
        protected override void ReadAndBuild(Queue<string> queryLines, List<VariableDefinition> variableDefinitions, SchemaProjectionPipe assignableObject)
        {
            // The count line is removed first so that LoadFieldDefinitions starts at the first
            // definition line.
            var line = queryLines.Dequeue();
            var value = ReadValue(line, variableDefinitions);

            var fieldDefinitions = new List<FieldDefinition>();
            // The count only switches loading on. 'c=0' or a blank value gives an empty list and
            // leaves the following lines for other builders, while 'c=3' reads every consecutive
            // 'fd' block, whatever their number.
            if (!string.IsNullOrEmpty(value) && value.ToIntConverter(PropertyKey) != 0)
                fieldDefinitions = LoadFieldDefinitions(queryLines, variableDefinitions);

            Log.Debug($"Assign {fieldDefinitions.Count} field definitions to {assignableObject.GetType().Name}");
            AssignValue(assignableObject, fieldDefinitions);
        }

        protected override void AssignValue(SchemaProjectionPipe assignableObject, object valueToAssign)
        {
            assignableObject.FieldDefinitions = (List<FieldDefinition>) valueToAssign;
        }
        
        /// <summary>
        /// Reads four-line blocks while the next non-empty line starts with 'fd', and skips empty
        /// lines. It stops at the first other line, which stays in the queue, or when the queue
        /// runs out. At least one line must follow the count line, since Peek throws on an empty
        /// queue, and each block needs four lines left.
        /// </summary>
        private List<FieldDefinition> LoadFieldDefinitions(Queue<string> queryLines, List<VariableDefinition> variableDefinitions)
        {
            var fieldDefinitions = new List<FieldDefinition>();

            var hasMoreFields = true;
            while (hasMoreFields)
            {
                var line = queryLines.Peek();
                if (!string.IsNullOrEmpty(line))
                {
                    if (line.TrimStart().StartsWith("fd"))
                    {
                        // The four lines describing a FieldDefinition
                        var fieldDefinition = new FieldDefinition();
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, fieldDefinition);
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, fieldDefinition);
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, fieldDefinition);
                        line = queryLines.Dequeue();
                        ParseReadAndAssign(line, variableDefinitions, fieldDefinition);

                        fieldDefinitions.Add(fieldDefinition);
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

            return fieldDefinitions;
        }


        private void ParseReadAndAssign(string line, List<VariableDefinition> variableDefinitions, FieldDefinition fieldDefinition)
        {
            // For 'fdo = NAME' the key part is 'fdo ', which is trimmed to 'fdo' before matching.
            var key = line.Split(new[] {'='}, 2)[0];
            var value = ReadValue(line, variableDefinitions);
            AssignValue(fieldDefinition, key.Trim(), value);
        }
        
        private void AssignValue(FieldDefinition fieldDefinition, string key, string value)
        {
            // fdi maps to InputName, fdo to OutputName, fdr to a boolean ForceReadOnly and fda to
            // an integer Attributes. A repeated key overwrites the earlier value, and any other
            // key is logged and raised as a ParseException.
            if (key == "fdi")
            {
                fieldDefinition.InputName = value;
            }
            else if (key == "fdo")
            {
                fieldDefinition.OutputName = value;
            }
            else if (key == "fdr")
            {
                fieldDefinition.ForceReadOnly = value.ToBoolConverter(PropertyKey, true);
            }
            else if (key == "fda")
            {
                fieldDefinition.Attributes = value.ToIntConverter(PropertyKey, true);
            }
            else
            {
                Log.Warn($"Parsing unknown key {key} with value {value}");
                throw new ParseException(LocalizationConstants.L_1007_UNKNOWN_KEY_VALUE_PAIR, value, key);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Variable;
using MelleRel.ResourceAccess.IO.Extensions;

namespace MelleRel.ResourceAccess.IO.Builder.Pipes
{
    /// <summary>
    /// Property builder for the join field name parameter
    /// </summary>
    /// <remarks>Internal</remarks>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.IPropertyBuilder.PropertyKey"></seealso>
    /// <seealso cref="MelleRel.DomainModel.Query.JoinPipe"></seealso>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.PropertyBuilderBase{MelleRel.DomainModel.Query.JoinPipe}" />
    internal class JoinFieldNamesPropertyBuilder : PropertyBuilderBase<JoinPipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JoinFieldNamesPropertyBuilder"/> class.
        /// </summary>
        public JoinFieldNamesPropertyBuilder() : base("u") {}

        /// <summary>
        /// Reads the value from the specified query lines and builds the value if possible and assigns it to the object.
        /// </summary>
        /// <param name="queryLines">The query lines.</param>
        /// <param name="variableDefinitions">The variable definitions.</param>
        /// <param name="assignableObject">The assignable object.</param>
        protected override void ReadAndBuild(Queue<string> queryLines, List<VariableDefinition> variableDefinitions, JoinPipe assignableObject)
        {
            // The u line carries the join field count and is consumed before any f lines.
            var joinFieldCountLine = queryLines.Dequeue();
            var joinFieldCountValue = ReadValue(joinFieldCountLine, variableDefinitions);
            List<JoinFieldName> joinFieldNames = new List<JoinFieldName>();
            // The count only gates loading. An empty value skips it, while any value of zero or
            // more loads all following f pairs, whatever the number.
            if (!string.IsNullOrEmpty(joinFieldCountValue) && joinFieldCountValue.ToIntConverter(PropertyKey) >= 0)
            {
                joinFieldNames = LoadJoinFieldNames(queryLines, variableDefinitions);
            }
            Log.Debug($"Assign {joinFieldNames.Count} join field names to {assignableObject.GetType().Name}");
            // Even an empty list is assigned, which replaces any join field names set earlier.
            AssignValue(assignableObject, joinFieldNames);
        }

        /// <summary>
        /// Reads consecutive pairs: an f= line gives the left field and the line after it gives the
        /// right field. Empty lines are skipped, and the first other line stops reading and stays
        /// in the queue.
        /// </summary>
        private List<JoinFieldName> LoadJoinFieldNames(Queue<string> queryLines, List<VariableDefinition> variableDefinitions)
        {
            var joinFieldNames = new List<JoinFieldName>();
            var keepLooking = true;
            while (keepLooking)
            {
                var joinFieldLine = queryLines.Peek();
                if (!string.IsNullOrEmpty(joinFieldLine))
                {
                    if (joinFieldLine.TrimStart().StartsWith("f="))
                    {
                        var joinField = new JoinFieldName();
                        joinFieldLine = queryLines.Dequeue();
                        joinField.LeftSideFieldName = ReadValue(joinFieldLine, variableDefinitions);
                        // The right-hand line is taken whatever its key is.
                        joinFieldLine = queryLines.Dequeue();
                        joinField.RightSideFieldName = ReadValue(joinFieldLine, variableDefinitions);
                        joinFieldNames.Add(joinField);
                    }
                    else
                    {
                        keepLooking = false;
                    }
                }
                else
                {
                    queryLines.Dequeue();
                }

                // Reading stops once the queue is empty, so the next iteration does not call Peek
                // on an empty queue.
                if (queryLines.Count == 0)
                {
                    Log.Debug("No more lines left.");
                    keepLooking = false;
                }
            }

            return joinFieldNames;
        }

        /// <summary>
        ///     Assigns the value to the query.
        /// </summary>
        /// <param name="assignableObject">The assignableObject.</param>
        /// <param name="valueToAssign">The value to assign.</param>
        protected override void AssignValue(JoinPipe assignableObject, object valueToAssign)
        {
            assignableObject.JoinFieldNames = (List<JoinFieldName>) valueToAssign;
        }
    }
}

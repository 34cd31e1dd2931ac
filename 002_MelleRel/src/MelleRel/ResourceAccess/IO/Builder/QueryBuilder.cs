/*
 * Turns one query entry from the legend file into a Query by splitting it into a queue of lines,
 * reading the name from the first line, then walking the remaining lines recursively by
 * indentation. Each property line goes to a builder chosen by its key and the current pipe, and
 * each "p=" line creates a sub-pipe that is filled from the deeper lines and then attached to its
 * parent. The queue is shared by the recursion and the builders, so every line is consumed exactly
 * once, in order. Any failure is reported through errorDetails and BuildQuery returns null.
 */
using System.Collections.Generic;
using System.Linq;
using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Variable;
using log4net;

namespace MelleRel.ResourceAccess.IO.Builder
{
    /// <summary>
    ///     Factory to create a <see cref="Query"/> object and assigns its properties and all pipelines and subpipelines.
    /// </summary>
    internal class QueryBuilder : IQueryBuilder
    {
        private IPropertyBuilderFactory _propertyBuilderFactory;
        /// <summary>
        /// Only files whose version equals this one must mark the name line with "!"; see
        /// ParseQueryName.
        /// </summary>
        private readonly FileVersion _skipableEntryVersion = new FileVersion("02-07-09.0.B");
        /// <summary>
        /// Pipes read from files older than this version get DoesPipeSupportProgId set to true.
        /// </summary>
        private readonly FileVersion _includeProgIdVersion = new FileVersion("17-10-16.0.B");
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()
            .DeclaringType);
        private DomainModel.IDomainObjectFactory _domainObjectFactory;

        /// <summary>
        ///     Initialize the Querybuilder
        /// </summary>
        public QueryBuilder(IPropertyBuilderFactory builderFactory, DomainModel.IDomainObjectFactory factory)
        {
            _propertyBuilderFactory = builderFactory;
            _domainObjectFactory = factory;
        }
        /// <summary>
        /// Build the query based on the query entry read from the legend file.
        /// </summary>
        /// <param name="queryEntry">The whole query entry within the query file.</param>
        /// <param name="variableDefinitions">All variable defintions within the file.</param>
        /// <param name="fileVersion">The version of the read file.</param>
        /// <param name="errorDetails">Error details of the error</param>
        /// <returns>The filled query object.</returns>
        public Query BuildQuery(string queryEntry, List<VariableDefinition> variableDefinitions, FileVersion fileVersion, out List<ProcessedItemReference> errorDetails)
        {
            var query = new Query();
            errorDetails = new List<ProcessedItemReference>();
            var queryLines = PrepareQueueWithAllQueryLines(queryEntry);
            // A non-null reference means the name line was rejected, so the pipeline lines are
            // never parsed.
            var processedItemReference = ParseQueryName(queryLines, fileVersion, query);
            if (processedItemReference != null)
            {
                errorDetails.Add(processedItemReference);
                return null;
            }

            try {
                // The query itself is the root pipe at nesting level 0, so its property lines must
                // be indented by at least one space; a non-empty unindented line ends parsing.
                ParsePipelineProperties(queryLines, variableDefinitions, query, 0, fileVersion);
            }
            catch (ParseException ex) {
                Log.Warn($"Parsing error occured in query {query.Name} with error code {ex.ErrorCode}");
                // The ParseException's code and parameters, thrown by a builder or by the
                // unknown-key branch, become the error entry for this query.
                processedItemReference = ProcessedItemReference.CreateProcessedQueryReference(query.Name, ex.ErrorCode, ex.Parameters);
                errorDetails.Add(processedItemReference);
                return null;
            }
            return query;
        }

        private static Queue<string> PrepareQueueWithAllQueryLines(string queryEntry)
        {
            return new Queue<string>(queryEntry.Split('\n'));
        }

        private void ParsePipelineProperties(Queue<string> queryLineQueue,
            List<VariableDefinition> variableDefinitions, Pipe pipe, int nestingLevel, FileVersion fileVersion)
        {
            var level = 0;
            while (queryLineQueue.Count > 0)
            {
                var queryLine = queryLineQueue.Peek();
                // The level is the count of leading spaces, e.g. "  p=Join" gives 2. A non-empty
                // line at or above the current nesting level belongs to an ancestor, so the loop
                // returns control to the caller.
                level = queryLine.TakeWhile(c => c == ' ').Count();
                if (level <= nestingLevel && !string.IsNullOrEmpty(queryLine))
                {
                    Log.Debug($"Current line {queryLine} is on a lower level {level} then the recurrsion {nestingLevel}");
                    break;
                }
                if (!string.IsNullOrEmpty(queryLine))
                {
                    // The key is the trimmed text before the first '='; only the segment right
                    // after it is used as a pipe name below.
                    var keyValuePair = queryLine.Split('=');
                    var key = keyValuePair.FirstOrDefault()
                        .Trim();
                    var builder = _propertyBuilderFactory.GetBuilder(key, pipe);
                    if (builder != null)
                    {
                        // The line was only peeked, so the loop relies on the builder dequeuing
                        // every line it consumes.
                        builder.ParseAndAssignProperty(queryLineQueue, variableDefinitions, pipe);
                    }
                    else if (key == "p")
                    {
                        queryLineQueue.Dequeue();
                        var pipeName = keyValuePair[1];
                        // If CreatePipe returns null, the indented lines that follow are read as
                        // properties of the current pipe.
                        var newPipe = _domainObjectFactory.CreatePipe(pipeName.Trim());
                        if (newPipe != null)
                        {
                            if (fileVersion < _includeProgIdVersion)
                            {
                                newPipe.DoesPipeSupportProgId = true;
                            }
                            // The child pipe is parsed with its own line's indentation as the
                            // nesting level, and it is attached only after all its deeper lines
                            // are consumed.
                            ParsePipelineProperties(queryLineQueue, variableDefinitions, newPipe, level, fileVersion);
                            AssignNewPipe(pipe, newPipe);
                        }
                    }
                    else
                    {
                        Log.Warn($"Parsing of line '{queryLine}' failed. Value cannot be assigned in pipe {pipe.GetType()}");
                        // Error 1008 carries the raw line and the pipe type name.
                        throw new ParseException(1008, new string[] { queryLine, pipe.GetType().Name });
                    }
                }
                else
                {
                    Log.Debug("Line in file was empty, therefore no builder is searched. Proceed with next line.");
                    queryLineQueue.Dequeue();
                }
            }
        }

        private static void AssignNewPipe(Pipe pipe, Pipe newPipe)
        {
            DoubleInputPipe doubleInputPipe = pipe as DoubleInputPipe;
            UnionPipe unionPipe = pipe as UnionPipe;
            SpatialSubsetPipe spatialSubsetPipe = pipe as SpatialSubsetPipe;

            // Sub-pipes are assigned in file order. For a spatial subset pipe the first is the
            // filter and the next is the input; for a double input pipe the first is Input and
            // later ones go to AdditionalInput.
            if (spatialSubsetPipe != null)
            {
                if (spatialSubsetPipe.FilterPipe == null)
                {
                    spatialSubsetPipe.FilterPipe = newPipe;
                }
                else
                {
                    spatialSubsetPipe.Input = newPipe;
                }
            }
            else if (doubleInputPipe != null)
            {
                if (doubleInputPipe.Input == null)
                {
                    doubleInputPipe.Input = newPipe;
                }
                else
                {
                    doubleInputPipe.AdditionalInput = newPipe;
                }
            }
            else if (unionPipe != null)
            {
                // A union pipe takes any number of sub-pipes, appended in the order they appear.
                unionPipe.InputPipes.Add(newPipe);
            }
            else
            {
                ((InputPipe)pipe).Input = newPipe;
            }
        }

        private ProcessedItemReference ParseQueryName(Queue<string> queryLines, FileVersion fileVersion, Query newQuery)
        {
            var name = queryLines.Dequeue();
            if (fileVersion == _skipableEntryVersion)
            {
                // In the skippable version, a name without "!" yields error 1004; e.g. "!Roads "
                // becomes "Roads" after the strip and the trim.
                if (!name.StartsWith("!"))
                {
                    return ProcessedItemReference.CreateProcessedQueryReference(name, 1004);
                }

                name = name.Substring(1);
            }
            newQuery.Name = name.Trim();
            return null;
        }

    }
}

using System;
using System.Collections.Generic;
using log4net;

namespace MelleRel.ResourceAccess.IO.Builder
{
    /// <summary>
    /// Base class for legend builders.
    /// </summary>
    /// <typeparam name="T">LegendType.</typeparam>
    /// <seealso cref="MelleRel.ResourceAccess.IO.Builder.ILegendPartBuilder" />
    public abstract class LegendBuilderBase<T> : ILegendPartBuilder
    {
        private readonly ILog _log;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendBuilderBase{T}"/> class.
        /// </summary>
        protected LegendBuilderBase()
        {
            // The logger is named after the concrete subclass rather than this base class, so each
            // log line shows which legend builder wrote it, even though the logging code lives
            // here.
            var builderType = GetType().FullName;
            _log = LogManager.GetLogger(builderType);
        }

        /// <summary>
        /// Gets the log.
        /// </summary>
        /// <value>
        /// The log.
        /// </value>
        protected ILog Log => _log;

        /// <inheritdoc />
        public Type BuilderType => typeof(T);

        /// <inheritdoc />
        public abstract object BuildLegendPart(Queue<string> legendEntryPart, List<DomainModel.Variable.VariableDefinition> variableDefinitions);
    }
}

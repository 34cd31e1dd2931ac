/*
 * Base class for the import/exporters that gives each instance a log4net logger named after its
 * concrete type, plus a shared property name constant.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using System.Diagnostics.CodeAnalysis;
    using Intergraph.GeoMedia.GDO;
    using Intergraph.GeoMedia.GeoMedia;

    /// <summary>
    /// Pipeline Importer/Exporter.
    /// </summary>
    public abstract class PipelineImportExporterBase
    {
        /// <summary>
        /// The logger is created once per instance in the constructor and exposed to subclasses
        /// through Log.
        /// </summary>
        [SuppressMessage("Major Code Smell", "S2290:Sich wiederholende Aufrufe für Eigenschaftensets oder -abrufe ersetzen", Justification = "<Ausstehend>")]
        private readonly log4net.ILog _log;

        /// <summary>
        /// Property name constant shared with derived classes.
        /// </summary>
        protected const string ControlProgIdPropertyName = "PropertiesControlProgID";

        protected PipelineImportExporterBase()
        {
            // GetType() resolves to the runtime subclass, so an AggregationPipeImportExporter logs
            // under its own full type name, not under this base class.
            var loggingName = this.GetType().FullName;
            this._log = log4net.LogManager.GetLogger(loggingName);
        }

        /// <summary>
        /// Gets Logger.
        /// </summary>
        protected log4net.ILog Log => _log;
    }
}

/*
 * Holds an import configuration that is serialized to and from XML. It contains a mutation number,
 * the legend and query file names, and lists of scale range, representation, color and legend
 * entry settings. The constructor starts every list empty, so lookups work before anything is
 * loaded. The legal-state abbreviation is stored as a two-letter language code and is rebuilt into
 * an abbreviation object when that code is set. Each lookup returns the first match in list order,
 * or null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using MelleRel.DomainModel.Legend.Enums;
using log4net;
using System.Reflection;
using System.Xml.Serialization;
using MelleRel.Common.AppConfig;

namespace MelleRel.DomainModel.Legend.Configuration
{
    public class ImportConfiguration
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ImportConfiguration()
        {
            ScaleRanges = new List<ScaleRangeConfiguration>();
            RepresenationConfigurations = new List<RepresentationConfiguration>();
            ColorConfigurations = new List<StateColorConfiguration>();
            LegendEntryConfigurations = new List<LegendEntryConfiguration>();
        }

        /// <summary>
        /// This property is excluded from XML, so after deserialization it stays null until it is
        /// set separately.
        /// </summary>
        [XmlIgnore]
        public string ConfigurationName { get; set; }

        public int MutationNumber { get; set; }

        public string LegendFile { get; set; }

        public string QueryFile { get; set; }

        public List<ScaleRangeConfiguration> ScaleRanges { get; set; }

        public List<RepresentationConfiguration> RepresenationConfigurations { get; set; }

        public List<StateColorConfiguration> ColorConfigurations { get; set; }

        public List<LegendEntryConfiguration> LegendEntryConfigurations { get; set; }

        public string LegalStateAbbreviationModelLanguage
        {
            get
            {
                return UsedLegalStateAbbreviation.GetAbbreviationLanguage.TwoLetterISOLanguageName;
            }
            set
            {
                UsedLegalStateAbbreviation = LegalStateAbbreviation.Create(value);
            }
        }
   
        [XmlIgnore]
        public LegalStateAbbreviation UsedLegalStateAbbreviation { get; set; }

        public ScaleFactors GetScaleFactors(int value)
        {
            // Both bounds are inclusive and the first match in list order wins; with ranges 1-500
            // and 501-1000, the value 500 picks the first range and 1001 gets null.
            var scaleRangeConfiguration = ScaleRanges.FirstOrDefault(sr =>
                value >= sr.FromValue && value <= sr.ToValue);
            if (scaleRangeConfiguration != null)
            {
                Log.Debug("Use scale factors " + scaleRangeConfiguration.ScaleFactors.ToString());
                return scaleRangeConfiguration.ScaleFactors;
            }

            Log.Debug($"No scale factors for {value}");

            return null;
        }

        public LegendEntryConfiguration GetLegendEntryConfiguration(string name)
        {
            // Names are compared with case-sensitive ordinal equality, and the first entry with a
            // matching name is returned.
            var legendEntryConfiguration = this.LegendEntryConfigurations.FirstOrDefault(lec => lec.LegendEntryName == name);
            if (legendEntryConfiguration != null)
            {
                Log.Debug("Found legend entry configuration for " + name);
                return legendEntryConfiguration;
            }

            Log.Debug("No legend entry configuration for " + name);

            return null;
        }
    }

    /// <summary>
    /// Pairs an affected representation object with regex pattern strings; RegexPatterns has no
    /// default value and stays null until it is assigned.
    /// </summary>
    public class ObjectQueryAssignments
    {
        public RepresentationObject AffectedObject { get; set; }

        public List<string> RegexPatterns { get; set; }
    }
}

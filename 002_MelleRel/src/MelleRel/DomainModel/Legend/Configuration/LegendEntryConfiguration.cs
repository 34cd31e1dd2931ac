using MelleRel.DomainModel.Legend.Enums;
using System.Collections.Generic;
using System.Linq;

namespace MelleRel.DomainModel.Legend.Configuration
{
    public class LegendEntryConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LegendEntryConfiguration()
        {
            States = new List<LegalState>();
        }

        /// <summary>
        /// Constructor for normal entries
        /// </summary>
        /// <param name="name">The Name of the legend.</param>
        public LegendEntryConfiguration(string name)
            : this()
        {
            LegendEntryName = name;
            Import = true;
            Display = true;
            IsTemplateEntry = false;
        }

        /// <summary>
        /// Constructor for template entries
        /// </summary>
        /// <param name="name">The Name of the legend</param>
        /// <param name="legalStates">The list of states for the representations</param>
        public LegendEntryConfiguration(string name, List<LegalState> legalStates)
            : this (name)
        {
            States = legalStates;
            IsTemplateEntry = true;
        }

        /// <summary>
        /// The Name of the legend
        /// </summary>
        public string LegendEntryName { get; set; }

        public bool Import { get; set; }

        public bool Display { get; set; }

        public bool IsTemplateEntry { get; set; }
        
        /// <summary>
        /// A List of states which shall be covered by this legend.
        /// </summary>
        public List<LegalState> States { get; set; }

        /// <summary>
        /// Returns the list of all allowed states
        /// </summary>
        public static List<LegalState> AllowedStates
        {
            get { return System.Enum.GetValues(typeof(LegalState)).Cast<LegalState>().ToList(); }
        }
    }
}

using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;
using MelleRel.DomainModel.Query;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MelleRel.Services
{
    /// <summary>
    /// Service for resolving the purpose(RepresentationObject) of data queries from their names.
    /// </summary>   
    public class ObjectDefinitionService : IObjectDefinitionService
    {
        /// <summary>
        /// Holds the list passed in by the caller, which is used without copying.
        /// </summary>
        private List<ObjectQueryAssignments> _objectQueryAssignments;
        
        /// <param name="objectQueryAssignments">
        /// The defined lists of regex patterns for resolving representation objects.
        /// Typically a part of the configuration.
        /// </param>
        public ObjectDefinitionService(List<ObjectQueryAssignments> objectQueryAssignments)
        {
            _objectQueryAssignments = objectQueryAssignments;
        }

        public bool DoesLegendEntryBelongToGroupOfRepresentingObject(RepresentationObject affectedObjectDefinition, LegendEntry entryToBeChecked)
        {
            if (entryToBeChecked != null && entryToBeChecked.Input != null)
            {
                // Only inputs that are QueryReference instances are checked; any other input type
                // leads to false.
                QueryReference qref = entryToBeChecked.Input as QueryReference;
                if (qref != null)
                {
                    string queryName = qref.ReferencedQueryName;
                    // Only the first assignment for the object is used; later entries with the
                    // same AffectedObject are ignored.
                    ObjectQueryAssignments objectQueryAssignments = _objectQueryAssignments.FirstOrDefault(a => a.AffectedObject == affectedObjectDefinition);
                    if (objectQueryAssignments != null)
                    {
                        List<string> regexPatterns = objectQueryAssignments.RegexPatterns;
                        foreach (string regex in regexPatterns)
                        {
                            // IsMatch looks for a match anywhere in the name unless the pattern is
                            // anchored, so the pattern "Text" matches "OldTextQuery". The first
                            // matching pattern ends the search with true.
                            if (Regex.IsMatch(queryName, regex))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached when the entry or its input is null, the input is not a query reference, no
            // assignment exists for the object, or no pattern matches.
            return false;
        }
    }
}

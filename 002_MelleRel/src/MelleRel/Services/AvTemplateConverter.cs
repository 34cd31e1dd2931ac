/*
 * Converts legend entries between concrete AV entries, one per legal state, and generic template
 * entries. In a template name the state part, the text between two underscores, is replaced by
 * "X", and the class also expands query names for export. FromEntriesToTemplate keeps, from each
 * set of sibling names that differ only in their state, the sibling of the first abbreviation in
 * order. It then rewrites the kept entries to the "X" form and prunes groups left without display
 * references. FromTemplateToEntries goes the other way: each imported display template is copied,
 * scaled and cloned once per configured state, with its names, query references, representation
 * and colors adapted, and group entries are then pointed at the new names. The object definition
 * service field is set at the start of each FromTemplateToEntries call and read by the
 * representation helpers, so those helpers need that call to have run first.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Legend.Enums;
using MelleRel.DomainModel.Query;
using MelleRel.Manager;
using MelleRel.Manager.Interfaces;

using log4net;

namespace MelleRel.Services
{
	public class AvTemplateConverter : IAvTemplateConverter
	{
		#region Attributes
		/// <summary>
		/// One logger for the declaring type, shared by all instances and by the static helpers.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Placeholder state put between underscores, so a template name or template query name
		/// contains "_X_".
		/// </summary>
		private const string TemplateStateReplacementCharacter = "X";
		/// <summary>
		/// Format for AV names: an alphanumeric run, then the state in capture group 1 between
		/// underscores, then another alphanumeric run. There are no anchors, so it matches anywhere
		/// inside a longer name, and filling {0} with "A|B" accepts either state.
		/// </summary>
		private const string AvLegendEntryNameRegexTemplate = "[a-zA-Z0-9]+_({0})_[a-zA-Z0-9]+";
		/// <summary>
		/// Suffix added to generated query names for states that end with OldStateMarker, and
		/// stripped again when a reference cannot be found.
		/// </summary>
		private const string AdditionalQueryEndingForOldQueries = "old";
		private const string OldStateMarker = "O";

		private readonly IStyleConverter _styleConverter;
		private readonly IServiceFactory _serviceFactory;
		private readonly IGeoMediaQueryFolderResourceAccess _queryFolderAccess;

		/// <summary>
		/// Query name endings for which DetermineQueryNames also emits the variants with the "old"
		/// suffix; other queries get only the plain per-state names.
		/// </summary>
		private readonly System.Collections.Generic.List<string> _queryEndingsRequiringAdditionalOldEndings = new System.Collections.Generic.List<string>() { "_ili", "_txt", "_txt2", "_sym" };

		/// <summary>
		/// Assigned by FromTemplateToEntries from that call's assignment configuration and read
		/// only by the representation helpers.
		/// </summary>
		private IObjectDefinitionService _objectDefinitionService;
		#endregion Attributes

		#region Constructors
		/// <summary>
		/// Every dependency is required; a null argument throws ArgumentNullException at
		/// construction rather than failing later during a conversion.
		/// </summary>
		public AvTemplateConverter(IStyleConverter styleConverter, IServiceFactory serviceFactory, IGeoMediaQueryFolderResourceAccess queryFolderAccess)
		{
			_styleConverter = styleConverter ?? throw new System.ArgumentNullException(nameof(styleConverter));
			_serviceFactory = serviceFactory ?? throw new System.ArgumentNullException(nameof(serviceFactory));
			_queryFolderAccess = queryFolderAccess ?? throw new System.ArgumentNullException(nameof(queryFolderAccess));
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// The returned list holds the input entry objects themselves, renamed in place through
		/// ReplaceInAllNames, not copies. Entries that neither are nor reference a kept display
		/// name are left out.
		/// </summary>
		public System.Collections.Generic.List<LegendEntryBase> FromEntriesToTemplate(System.Collections.Generic.List<LegendEntryBase> legendEntriesToConvert,
			LegalStateAbbreviation avLegalStateAbbreviation)
		{
			Log.Info($"Start converting {legendEntriesToConvert.Count} Av legend entries to template entries.");

			// Only display names decide which states survive; group entries are handled later
			// through their references to these names.
			System.Collections.Generic.List<string> allDisplayEntryNames =
				legendEntriesToConvert.Where(l => l.Category == LegendCategory.Display)
									  .Select(le => le.Name)
									  .ToList();

			// Lists, for each family of siblings, the names of the first state in abbreviation
			// order that has any.
			System.Collections.Generic.List<string> avLegendEntryNamesForTemplate =
				this.FindPrioritizedAvLegendEntryNames(allDisplayEntryNames, avLegalStateAbbreviation);

			// All abbreviations as alternatives, so any concrete AV name matches and group 1
			// yields its state.
			string avLegendNamePattern = this.LegendEntryNameRegexPattern(avLegalStateAbbreviation);

			// sortOutEntryNames collects AV names that lost to a sibling with a higher priority;
			// it is needed afterwards to prune group references.
			System.Collections.Generic.List<string> displayEntryNamesForTemplate =
				this.FindLegendEntryNamesForAvTemplateExport(allDisplayEntryNames, avLegendEntryNamesForTemplate, avLegendNamePattern,
					out System.Collections.Generic.List<string> sortOutEntryNames);

			System.Collections.Generic.List<LegendEntryBase> templateEntries =
				this.ConvertAvLegendEntryTemplates(legendEntriesToConvert, displayEntryNamesForTemplate, avLegendNamePattern);

			// Runs after conversion because it checks groups against the display names already in
			// the template list.
			RemoveEntriesReferencingSortedOutEntryNames(templateEntries, sortOutEntryNames);

			Log.Info($"Converted to {templateEntries.Count} entries.");
			return templateEntries;
		}

		/// <summary>
		/// For each display template that is configured for import, yields one entry per configured
		/// state, or the scaled template itself when no states are configured. It then appends the
		/// group entries with their template references replaced by the generated names.
		/// </summary>
		public System.Collections.Generic.List<LegendEntryBase> FromTemplateToEntries(int scaleToValue, System.Collections.Generic.List<LegendEntryBase> templateEntries, ImportConfiguration importConfig,
			System.Collections.Generic.List<ObjectQueryAssignments> objectQueryAssignmentConfiguration)
		{
			Log.Info($"Start converting {templateEntries.Count} template legend entries to Av entries.");

			// Falls back to factors of 1 when the configuration has none for this scale.
			ScaleFactors scaleFactors = GetScaleFactors(scaleToValue, importConfig);

			// Must be assigned before the loop, because
			// ApplyStateSpecificRepresentationChangesRecursively calls into this service.
			_objectDefinitionService = _serviceFactory.CreateService(objectQueryAssignmentConfiguration);

			System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<LegendEntryBase>> templateToAvNameDictionary =
													new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<LegendEntryBase>>();

			// The cast throws InvalidCastException if a display entry is not a LegendEntry.
			foreach (var templateEntry in templateEntries.Where(t => t.Category == LegendCategory.Display).Cast<LegendEntry>().ToList())
			{
				Log.Info($"Start converting template entry {templateEntry.Name}.");

				LegendEntryConfiguration avEntryConfiguration = importConfig.GetLegendEntryConfiguration(templateEntry.Name);
				if (!avEntryConfiguration.Import)
				{
					Log.Debug($"Do not import entry {templateEntry.Name} as it is configured to not import.");
					continue;
				}

				// Indexer assignment: a later template with the same name replaces the earlier
				// list instead of adding to it.
				templateToAvNameDictionary[templateEntry.Name] = new System.Collections.Generic.List<LegendEntryBase>();

				// Working on a copy leaves the caller's template untouched;
				// ConvertTemplateToAvDisplayEntries copies it again per state.
				LegendEntry scaledTemplateEntry = (LegendEntry)templateEntry.Copy();
				ApplyStyleConversionRecursively(scaledTemplateEntry, scaleFactors);

				scaledTemplateEntry.SetDisplayed(avEntryConfiguration.Display);

				System.Collections.Generic.List<RepresentationConfiguration> representationConfigurations =
					importConfig.RepresenationConfigurations;

				System.Collections.Generic.List<StateColorConfiguration> colorConfigurations = importConfig.ColorConfigurations;

				System.Collections.Generic.List<LegendEntry> expandedAvEntries = ConvertTemplateToAvDisplayEntries(scaledTemplateEntry,
													avEntryConfiguration, representationConfigurations, colorConfigurations, importConfig.UsedLegalStateAbbreviation);

				templateToAvNameDictionary[templateEntry.Name].AddRange(expandedAvEntries);
			}

			// Maps each template name to its generated names. For two states A and B, "a_X_b" maps
			// to "a_A_b" and "a_B_b", and groups use this to swap their references.
			var mappingNameDictionary = templateToAvNameDictionary.ToDictionary(pair => pair.Key, pair => pair.Value.Select(le => le.Name));

			var templateGroups = ConvertTemplateReferencesInGroupEntriesToAvReplacements(templateEntries, mappingNameDictionary);

			// Result order is the display entries, grouped by template, followed by the converted
			// groups.
			var allAVEntries = templateToAvNameDictionary.SelectMany(kvp => kvp.Value).ToList();
			allAVEntries.AddRange(templateGroups);

			Log.Info($"Converted to {allAVEntries.Count} entries.");

			return allAVEntries;
		}

		/// <summary>
		/// Collects the distinct query names of all display entries and replaces each template
		/// query name in place with its per-state names plus any "old" variants. Other names stay
		/// where they were.
		/// </summary>
		public System.Collections.Generic.List<string> DetermineQueryNames(
			System.Collections.Generic.List<LegendEntryBase> exportedLegendEntries, LegalStateAbbreviation avLegalStateAbbreviation)
		{
			System.Collections.Generic.List<string> allQueryNames = GetAllReferencedQueryNames(exportedLegendEntries);

			System.Collections.Generic.List<string> extendedQueryNameList = new System.Collections.Generic.List<string>(allQueryNames);

			// Matches query names that contain "_X_", so group 1 of a match is always "X".
			string templateQueryPattern = string.Format(AvLegendEntryNameRegexTemplate, TemplateStateReplacementCharacter);

			foreach (string templateQueryName in allQueryNames)
			{
				Match queryMatch = Regex.Match(templateQueryName, templateQueryPattern);

				if (queryMatch.Success)
				{
					System.Collections.Generic.List<string> queriesForAllLegalStates =
						ComposeQueryNamesForLegalStates(templateQueryName, queryMatch.Groups[1].Value, avLegalStateAbbreviation);

					// The list was made distinct, so IndexOf finds the single occurrence.
					// Inserting after it and then removing it puts the expanded names exactly
					// where the template name stood.
					int indexOfCurrentQueryName = extendedQueryNameList.IndexOf(templateQueryName);
					extendedQueryNameList.InsertRange(indexOfCurrentQueryName + 1, queriesForAllLegalStates);
					extendedQueryNameList.RemoveAt(indexOfCurrentQueryName);
				}
			}

			return extendedQueryNameList;
		}

		/// <summary>
		/// The pattern is unanchored, so any name that contains an alphanumeric run, "_X_" and
		/// another alphanumeric run counts as a template name.
		/// </summary>
		public bool IsTemplateEntryName(string name)
		{
			return System.Text.RegularExpressions.Regex.IsMatch(name, TemplateEntryRegexPattern());
		}

		/// <summary>
		/// Each group may expand into several entries through ReplaceTemplateReference; all of them
		/// are collected, and display entries in the input are ignored here.
		/// </summary>
		private static System.Collections.Generic.List<LegendEntryBase> ConvertTemplateReferencesInGroupEntriesToAvReplacements(System.Collections.Generic.List<LegendEntryBase> templateEntries, System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>> templateToAvNameDictionary)
		{
			System.Collections.Generic.List<LegendEntryBase> allReplacedEntries = new System.Collections.Generic.List<LegendEntryBase>();

			foreach (LegendEntryBase group in templateEntries.Where(g => g.Category == LegendCategory.Group).ToList())
			{
				Log.Info($"Replace template entries in groupe entry {group.Name}");
				var replacedGroup = group.ReplaceTemplateReference(templateToAvNameDictionary);
				allReplacedEntries.AddRange(replacedGroup);
			}

			return allReplacedEntries;
		}

		private System.Collections.Generic.List<LegendEntry> ConvertTemplateToAvDisplayEntries(LegendEntry avLegendEntry, LegendEntryConfiguration currentEntryConfiguration,
			System.Collections.Generic.List<RepresentationConfiguration> representationConfigurations, System.Collections.Generic.List<StateColorConfiguration> colorConfigurations,
			LegalStateAbbreviation legalStateAbbreviation)
		{
			System.Collections.Generic.List<LegendEntry> stateDependentLegendEntries = new System.Collections.Generic.List<LegendEntry>();
			Log.Info($"Start to create Av entry for {avLegendEntry.Name}");
			// With no states the template comes back as a single entry, its "X" names unchanged.
			if (!currentEntryConfiguration.States.Any())
			{
				Log.Info($"No states configured for entry {avLegendEntry.Name}");
				stateDependentLegendEntries.Add(avLegendEntry);
			}
			else
			{
				foreach (LegalState configuredLegalState in currentEntryConfiguration.States)
				{
					Log.Info($"Start to create Av entry for state {configuredLegalState}");
					// Checked inside the loop, so a name without "_X_" raises ImportException 1506
					// only when at least one state is configured. The exception carries the entry
					// name and the state.
					if (!IsTemplateEntryName(avLegendEntry.Name))
					{
						Log.Error($"Unable to mimport legend entry {avLegendEntry.Name} for state {configuredLegalState} as it is not a template entry.");
						throw new ImportException(1506, new[] { avLegendEntry.Name, configuredLegalState.ToString() });
					}

					LegendEntry stateDependentLegendEntry = (LegendEntry)avLegendEntry.Copy();

					// With the translated abbreviation "A", every "_X_" in the entry's names
					// becomes "_A_", so "a_X_b" yields "a_A_b".
					string currentTemplateStatePart = ComposeAvLegendNameReplacement(AvTemplateConverter.TemplateStateReplacementCharacter);
					string currentLegalStatePart = ComposeAvLegendNameReplacement(legalStateAbbreviation.GetLanguageDependingAbbreviationForState(configuredLegalState));
					stateDependentLegendEntry.ReplaceInAllNames(currentTemplateStatePart, currentLegalStatePart);
					// Must follow the renaming, because the query name produced by the replacement
					// may not exist and is corrected here.
					AssignAvailableQueryReferenceNameForPossibleWrongNameFromTemplateReplacement(stateDependentLegendEntry);

					// Representation changes run first, and the color is then applied to the style
					// they produced.
					ApplyStateSpecificRepresentationChanges(representationConfigurations, configuredLegalState, ref stateDependentLegendEntry);
					ApplyStateSpecificColorChanges(colorConfigurations, configuredLegalState, ref stateDependentLegendEntry);

					stateDependentLegendEntries.Add(stateDependentLegendEntry);
				}
			}

			return stateDependentLegendEntries;
		}

		/// <summary>
		/// Reads the available query names on every call, once per generated state entry. When the
		/// renamed reference is missing, it strips a trailing "old" and takes the first available
		/// name in list order that starts with the result. For example, "q_A_txtold" is not found,
		/// so it searches for "q_A_txt", which matches "q_A_txt" or "q_A_txt2", whichever comes
		/// first.
		/// </summary>
		private void AssignAvailableQueryReferenceNameForPossibleWrongNameFromTemplateReplacement(LegendEntry stateDependentLegendEntry)
		{
			System.Collections.Generic.List<string> allQueryNames = _queryFolderAccess.GetAllAvailableQueryNames();

			if (stateDependentLegendEntry.Input is QueryReference currentQueryReference)
			{
				string currentQueryReferenceName = currentQueryReference.ReferencedQueryName;

				if (!DoesReferencedQueryNameExist(allQueryNames, currentQueryReferenceName))
				{
					Log.Debug($"Query name not found in system {currentQueryReferenceName}");
					string correctedQueryReferenceName = RemovePossibleOldEndingOfQueryName(currentQueryReferenceName);

					string convertedExistingQueryName = allQueryNames.FirstOrDefault(qn => qn.StartsWith(correctedQueryReferenceName));
					// When nothing matches, the reference is left as it was.
					if (convertedExistingQueryName != null)
					{
						Log.Debug($"Replacing query reference to query name {convertedExistingQueryName}");
						stateDependentLegendEntry.Input = new QueryReference
						{
							ReferencedQueryName = convertedExistingQueryName
						};

						// Sub entries that still point at the old name get the same replacement,
						// so the whole tree agrees.
						this.UpdateQueryReferenceNameRecursively(stateDependentLegendEntry.DisplayEntries, currentQueryReferenceName, convertedExistingQueryName);
						this.UpdateQueryReferenceNameRecursively(stateDependentLegendEntry.GroupEntries, currentQueryReferenceName, convertedExistingQueryName);
					}
				}
			}
		}

		/// <summary>
		/// Only descends below entries whose reference matched. A subtree under a non-matching
		/// entry is not visited, even if deeper entries use the old name.
		/// </summary>
		private void UpdateQueryReferenceNameRecursively(System.Collections.Generic.List<LegendEntryBase> subEntries,
													     string existingQueryName,
													     string newQueryName)
		{
			foreach (var subEntry in subEntries)
			{
				if (subEntry is LegendEntry legendEntry)
				{
					if (legendEntry.Input is QueryReference subEntryQueryReference &&
						subEntryQueryReference.ReferencedQueryName == existingQueryName)
					{
						Log.Debug($"Update {legendEntry.Name} query reference name from {existingQueryName} to {newQueryName}");
						legendEntry.Input = new QueryReference
						{ ReferencedQueryName = newQueryName };

						UpdateQueryReferenceNameRecursively(legendEntry.DisplayEntries, existingQueryName, newQueryName);
						UpdateQueryReferenceNameRecursively(legendEntry.GroupEntries, existingQueryName, newQueryName);
					}
				}
			}
		}

		/// <summary>
		/// Only a trailing "old" is cut, so "q_A_txtold" becomes "q_A_txt"; other names are
		/// returned unchanged.
		/// </summary>
		private static string RemovePossibleOldEndingOfQueryName(string currentQueryReferenceName)
		{
			if (currentQueryReferenceName.EndsWith(AdditionalQueryEndingForOldQueries))
			{
				string correctedQueryName = currentQueryReferenceName.Substring(0, currentQueryReferenceName.Length - AdditionalQueryEndingForOldQueries.Length);
				Log.Debug($"Query name {currentQueryReferenceName} corrected for query search to {correctedQueryName}");
				return correctedQueryName;
			}

			return currentQueryReferenceName;
		}

		private static bool DoesReferencedQueryNameExist(System.Collections.Generic.List<string> allQueryNames, string currentQueryReferenceName)
		{
			return allQueryNames.Any(qn => qn == currentQueryReferenceName);
		}

		/// <summary>
		/// Only the first color configuration for the state is used; a state without one keeps its
		/// styles.
		/// </summary>
		private void ApplyStateSpecificColorChanges(System.Collections.Generic.List<StateColorConfiguration> colorConfigurations,
													LegalState configuredLegalState, ref LegendEntry stateDependentLegendEntry)
		{
			StateColorConfiguration stateColorConfiguration = colorConfigurations.FirstOrDefault(cc => cc.LegalState == configuredLegalState);
			if (stateColorConfiguration == null)
			{
				Log.Debug($"No color adaption conmfigured for state {configuredLegalState}");
				return;
			}

			ApplyStateSpecificColorChangesRecursively(ref stateDependentLegendEntry, stateColorConfiguration.Color);
		}

		/// <summary>
		/// Replaces the style of this entry and of every LegendEntry reachable through display and
		/// group children; children of other types are skipped.
		/// </summary>
		private void ApplyStateSpecificColorChangesRecursively(ref LegendEntry stateDependentLegendEntry, System.Drawing.Color color)
		{
			Log.Debug($"Apply color {color} to style of {stateDependentLegendEntry.Name}");
			stateDependentLegendEntry.Style = _styleConverter.ApplyRecursively(color, stateDependentLegendEntry.Style);

			ApplyStateSpecificColorChangesRecursively(stateDependentLegendEntry.DisplayEntries, color);
			ApplyStateSpecificColorChangesRecursively(stateDependentLegendEntry.GroupEntries, color);
		}

		private void ApplyStateSpecificColorChangesRecursively(System.Collections.Generic.List<LegendEntryBase> subEntries, System.Drawing.Color color)
		{
			foreach (var subEntry in subEntries)
			{
				if (subEntry is LegendEntry subLegendEntry)
				{
					ApplyStateSpecificColorChangesRecursively(ref subLegendEntry, color);
				}
			}
		}

		/// <summary>
		/// Every configuration listing the state is applied in list order, each working on the
		/// style left by the previous one.
		/// </summary>
		private void ApplyStateSpecificRepresentationChanges(System.Collections.Generic.List<RepresentationConfiguration> representationConfigurations, LegalState configuredLegalState,
			ref LegendEntry stateDependentLegendEntry)
		{
			System.Collections.Generic.List<RepresentationConfiguration> applyingRepresentationConfigurations =
				 representationConfigurations.Where(rc => rc.States.Contains(configuredLegalState)).ToList();

			foreach (RepresentationConfiguration applyingRepresentationConfiguration in applyingRepresentationConfigurations.ToList())
			{
				ApplyStateSpecificRepresentationChangesRecursively(ref stateDependentLegendEntry, applyingRepresentationConfiguration);
			}
		}

		/// <summary>
		/// The object definition service decides membership. If the entry does not belong to the
		/// object's group, neither it nor any of its descendants is changed.
		/// </summary>
		private void ApplyStateSpecificRepresentationChangesRecursively(ref LegendEntry stateDependentLegendEntry,
																		RepresentationConfiguration stateDependingConfiguration)
		{
			global::MelleRel.DomainModel.Legend.Enums.RepresentationObject representationObject = stateDependingConfiguration.AffectedObject;
			if (_objectDefinitionService.DoesLegendEntryBelongToGroupOfRepresentingObject(representationObject, stateDependentLegendEntry))
			{
				Log.Debug($"Apply {stateDependingConfiguration.Action} to style of {stateDependentLegendEntry.Name} ");
				stateDependentLegendEntry.Style = _styleConverter.ApplyRecursively(representationObject,
					stateDependingConfiguration.Action,
					stateDependentLegendEntry.Style);

				ApplyStateSpecificRepresentationChangesRecursively(stateDependentLegendEntry.DisplayEntries, stateDependingConfiguration);
				ApplyStateSpecificRepresentationChangesRecursively(stateDependentLegendEntry.GroupEntries, stateDependingConfiguration);
			}
		}

		private void ApplyStateSpecificRepresentationChangesRecursively(System.Collections.Generic.List<LegendEntryBase> subEntries, RepresentationConfiguration stateDependingConfiguration)
		{
			foreach (var subEntry in subEntries)
			{
				if (subEntry is LegendEntry subLegendEntry)
				{
					ApplyStateSpecificRepresentationChangesRecursively(ref subLegendEntry, stateDependingConfiguration);
				}
			}
		}

		/// <summary>
		/// Display children are cast, so a non-LegendEntry among them throws. Group children are
		/// filtered by type instead, so other kinds there are skipped.
		/// </summary>
		private void ApplyStyleConversionRecursively(LegendEntry legendEntry, ScaleFactors scaleFactors)
		{
			Log.Debug($"Applying style to display entry {legendEntry.Name}");
			legendEntry.Style = _styleConverter.ApplyRecursively(scaleFactors, legendEntry.Style);

			foreach (LegendEntry subEntry in legendEntry.DisplayEntries.Cast<LegendEntry>())
			{
				Log.Debug("Applying style to sub display entry.");
				ApplyStyleConversionRecursively(subEntry, scaleFactors);
			}

			for (var i = 0; i < legendEntry.GroupEntries.Count; i++)
			{
				if (legendEntry.GroupEntries[i] is LegendEntry subGroupEntry)
				{
					Log.Debug("Applying style to sub display entry.");
					ApplyStyleConversionRecursively(subGroupEntry, scaleFactors);
				}
			}
		}

		/// <summary>
		/// Replaces the state part for every language-specific abbreviation. With abbreviations "A"
		/// and "BO", "q_X_txt" yields "q_A_txt" and "q_BO_txt", followed by "q_BO_txtold".
		/// </summary>
		private System.Collections.Generic.List<string> ComposeQueryNamesForLegalStates(string queryName, string stateAbbreviation, LegalStateAbbreviation legalStateAbbreviation)
		{
			string replacementPart = ComposeAvLegendNameReplacement(stateAbbreviation);

			System.Collections.Generic.List<string> queriesForAllLegalStates = legalStateAbbreviation.LanguageSpecificLegalStateAbbreviations().Select(state => queryName.Replace(replacementPart, ComposeAvLegendNameReplacement(state))).ToList();

			System.Collections.Generic.List<string> queriesForOldStates =
				ComposeAdditionalQueryNamesForOldStates(queryName, replacementPart, legalStateAbbreviation);

			queriesForAllLegalStates.AddRange(queriesForOldStates);

			return queriesForAllLegalStates;
		}

		/// <summary>
		/// Returns an empty list unless the query name ends with one of the listed endings.
		/// Otherwise it builds one name plus "old" for each abbreviation ending with
		/// OldStateMarker.
		/// </summary>
		private System.Collections.Generic.List<string> ComposeAdditionalQueryNamesForOldStates(string queryName, string replacementPart, LegalStateAbbreviation legalStateAbbreviation)
		{
			System.Collections.Generic.List<string> queriesForOldStates = new System.Collections.Generic.List<string>();

			if (_queryEndingsRequiringAdditionalOldEndings.Any(ending => queryName.EndsWith(ending)))
			{
				queriesForOldStates = legalStateAbbreviation.LanguageSpecificLegalStateAbbreviations()
															.Where(state => state.EndsWith(OldStateMarker))
															.Select(state => queryName.Replace(replacementPart, ComposeAvLegendNameReplacement(state)) + AdditionalQueryEndingForOldQueries)
															.ToList();
			}

			return queriesForOldStates;
		}

		/// <summary>
		/// Distinct keeps the first occurrence of each name, so the order follows the entries'
		/// order.
		/// </summary>
		private static System.Collections.Generic.List<string> GetAllReferencedQueryNames(System.Collections.Generic.List<LegendEntryBase> exportedLegendEntries)
		{
			return exportedLegendEntries.Where(ex => ex.Category == LegendCategory.Display)
				.Cast<LegendEntry>()
				.ToList()
				.SelectMany(e => e.Input.DependingQueryNames)
				.Distinct()
				.ToList();
		}

		/// <summary>
		/// Groups that reference a sorted-out name lose those references. A group that then
		/// references no display name left in the template list is removed from the list itself.
		/// </summary>
		private static void RemoveEntriesReferencingSortedOutEntryNames(System.Collections.Generic.List<LegendEntryBase> templateEntries, System.Collections.Generic.List<string> sortOutEntryNames)
		{
			System.Collections.Generic.List<string> displayEntryNames =
						templateEntries.Where(te => te.Category == LegendCategory.Display).Select(te => te.Name).ToList();

			// ToList takes a snapshot, so removing from templateEntries inside the loop is
			// allowed.
			foreach (LegendEntry entry
				in templateEntries.Where(te => te.Category == LegendCategory.Group &&
											   te is LegendEntry &&
											   sortOutEntryNames.Any(n => te.HasReferenceTo(n))).Cast<LegendEntry>().ToList())
			{
				entry.RemoveReferenceEntriesRecursive(sortOutEntryNames);
				if (!displayEntryNames.Any(n => entry.HasReferenceTo(n)))
				{
					Log.Debug($"Cleanup entry from template list: {entry.Name}.");
					templateEntries.Remove(entry);
				}
			}
		}

		/// <summary>
		/// An entry is kept if its name is one of the export names or it references one. For each
		/// distinct state found in those names, "_state_" becomes "_X_" across all its names, so
		/// "a_A_b" turns into "a_X_b". Entries with no such name are dropped.
		/// </summary>
		private System.Collections.Generic.List<LegendEntryBase> ConvertAvLegendEntryTemplates(System.Collections.Generic.List<LegendEntryBase> legendEntriesToConvert, System.Collections.Generic.List<string> displayEntryNamesForTemplate, string avLegendNamePattern)
		{
			System.Collections.Generic.List<LegendEntryBase> templateEntries = new System.Collections.Generic.List<LegendEntryBase>();

			foreach (var entry in legendEntriesToConvert)
			{
				System.Collections.Generic.List<string> dependingAvLegendNames =
					displayEntryNamesForTemplate.Where(name => (entry.Name.Equals(name) || entry.HasReferenceTo(name))).ToList();

				if (dependingAvLegendNames.Any())
				{
					System.Collections.Generic.List<string> convertedNames = new System.Collections.Generic.List<string>();
					foreach (string depName in dependingAvLegendNames)
					{
						// Names without a state fail the match, so the entry is kept unrenamed. A
						// failed match gives an empty group value, which the Success check keeps
						// from being used.
						Match languageConformMatch = Regex.Match(depName, avLegendNamePattern);
						string avLegalStateInDepName = languageConformMatch.Groups[1].Value;
						// Each state is replaced once per entry even when several dependent names
						// carry it.
						if (languageConformMatch.Success && !convertedNames.Contains(avLegalStateInDepName))
						{
							string legalStateReplacement = ComposeAvLegendNameReplacement(avLegalStateInDepName);
							string templateStateReplacement = ComposeAvLegendNameReplacement(TemplateStateReplacementCharacter);
							entry.ReplaceInAllNames(legalStateReplacement, templateStateReplacement);
							convertedNames.Add(avLegalStateInDepName);
						}
					}

					Log.Debug($"Adding entry to template list {entry.Name}");
					templateEntries.Add(entry);
				}
				else
				{
					Log.Debug($"AV entry without reference to a template display entry. {entry.Name} will be sorted out.");
				}
			}

			return templateEntries;
		}

		/// <summary>
		/// Names matching the AV pattern are kept only if they were prioritized and are otherwise
		/// listed for sorting out. Names that do not match are always kept.
		/// </summary>
		private System.Collections.Generic.List<string> FindLegendEntryNamesForAvTemplateExport(System.Collections.Generic.List<string> allDisplayEntryNames,
			System.Collections.Generic.List<string> allPrioritizedAvLegendNamesToConvert, string avLegendNamePatterns, out System.Collections.Generic.List<string> sortOutEntryNames)
		{
			sortOutEntryNames = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> finalExportEntryNames = new System.Collections.Generic.List<string>();

			foreach (string name in allDisplayEntryNames)
			{
				if (System.Text.RegularExpressions.Regex.Match(name, avLegendNamePatterns).Success)
				{
					if (allPrioritizedAvLegendNamesToConvert.Contains(name))
					{
						Log.Debug($"Adding AV entry name: {name}.");
						finalExportEntryNames.Add(name);
					}
					else
					{
						Log.Debug($"AV entry name with higher priorized sibling. {name} will be sorted out.");
						sortOutEntryNames.Add(name);
						continue;
					}
				}
				else
				{
					Log.Debug($"Adding No-AV entry name: {name}.");
					finalExportEntryNames.Add(name);
				}
			}

			return finalExportEntryNames;
		}

		/// <summary>
		/// Walks the abbreviations in order. Names of the current state are taken, and then those
		/// names and all their siblings in any state are removed from further consideration. With
		/// states A then B and names "a_A_b" and "a_B_b", only "a_A_b" is returned. A name that
		/// only exists in B is still taken when B's turn comes.
		/// </summary>
		private System.Collections.Generic.List<string> FindPrioritizedAvLegendEntryNames(System.Collections.Generic.IEnumerable<string> allDisplayEntryNames,
																						  LegalStateAbbreviation avLegalStateAbbreviation)
		{
			System.Collections.Generic.List<string> removableDisplayEntryNames = new System.Collections.Generic.List<string>(allDisplayEntryNames);
			System.Collections.Generic.List<string> prioritizedAvLegendNamesToConvert = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> languageSpecificLegalStateAbbreviations = avLegalStateAbbreviation.LanguageSpecificLegalStateAbbreviations();
			foreach (string stateAbbreviation in languageSpecificLegalStateAbbreviations)
			{
				string statePattern = string.Format(AvLegendEntryNameRegexTemplate, stateAbbreviation);
				// Lazy query: it is evaluated by Any, AddRange and the ToList below, all before
				// RemoveAll changes the list it reads.
				var entriesForCurrentLanguage = removableDisplayEntryNames.Where(displayEntryName => Regex.IsMatch(displayEntryName, statePattern));

				if (entriesForCurrentLanguage.Any())
				{
					prioritizedAvLegendNamesToConvert.AddRange(entriesForCurrentLanguage);

					// Turns a kept name into a regex matching every state of it; "a_A_b" becomes
					// "a_(A|B)_b".
					string siblingFilterFormat = "_(" + string.Join("|", languageSpecificLegalStateAbbreviations) + ")_";
					string currentStateInEntryName = ComposeAvLegendNameReplacement(stateAbbreviation);

					var filteredSiblingNames = entriesForCurrentLanguage.Select(
						avEntryNameOfCurrentState => avEntryNameOfCurrentState.Replace(currentStateInEntryName, siblingFilterFormat)
					).ToList();

					filteredSiblingNames.ForEach(currentSiblingFilter =>
					{
						// Also removes the name just taken, so later states only see names that
						// have no earlier sibling.
						removableDisplayEntryNames.RemoveAll(displayEntryName => Regex.IsMatch(displayEntryName, currentSiblingFilter));
					});

					// Stops early once every display name has been assigned or removed.
					if (!removableDisplayEntryNames.Any())
					{
						break;
					}
				}
			}
			return prioritizedAvLegendNamesToConvert;
		}

		/// <summary>
		/// Builds the AV pattern with every language-specific abbreviation as an alternative in
		/// group 1.
		/// </summary>
		private string LegendEntryNameRegexPattern(LegalStateAbbreviation specificLegalStateAbbreviation)
		{
			string specificAvTemplateStateAbbreviation = string.Join("|", specificLegalStateAbbreviation.LanguageSpecificLegalStateAbbreviations());

			return string.Format(AvLegendEntryNameRegexTemplate, specificAvTemplateStateAbbreviation);
		}

		private static string TemplateEntryRegexPattern()
		{
			return string.Format(AvLegendEntryNameRegexTemplate, TemplateStateReplacementCharacter);
		}

		/// <summary>
		/// Wraps a state in underscores so replacements only hit the delimited state part, for
		/// example "A" becomes "_A_".
		/// </summary>
		private static string ComposeAvLegendNameReplacement(string replacementString)
		{
			return "_" + replacementString + "_";
		}

		/// <summary>
		/// Missing factors for this scale fall back to 1 for lines, points and text, which leaves
		/// sizes unchanged.
		/// </summary>
		private static ScaleFactors GetScaleFactors(int scaleToValue, ImportConfiguration importConfig)
		{
			ScaleFactors scaleFactors = importConfig.GetScaleFactors(scaleToValue);

			if (scaleFactors == null)
			{
				Log.Debug($"No ScaleFactors found for value {scaleToValue} ==> Use default values 1,1,1.");
				scaleFactors = new ScaleFactors
				{ LineFactor = 1d, PointFactor = 1d, TextFactor = 1d };
			}

			return scaleFactors;
		}

		/// <summary>
		/// Translates each allowed legal state into its abbreviation for the given culture, in the
		/// order of AllowedStates.
		/// </summary>
		private System.Collections.Generic.List<string> LanguageSpecificLegalStateAbbreviation(System.Globalization.CultureInfo cultureInfo)
		{
			Translator translator = new Translator(cultureInfo);

			return LegendEntryConfiguration.AllowedStates.Select(ls => translator.GetTranslatedEnumValue(ls)).ToList();
		}
		#endregion Methods.
	}
}

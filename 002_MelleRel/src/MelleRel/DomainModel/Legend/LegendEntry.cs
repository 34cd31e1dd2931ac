/*
 * Models a legend node with display settings, a style, property sets, an Input pipeline and two
 * child lists whose items are further LegendEntry nodes or LegendEntryReference leaves. Deep
 * copies go through the copy constructor and each child's own Copy. Renaming, template expansion
 * and pruning all recurse into GroupEntries, so they reach every nested level. Renaming also
 * descends into DisplayEntries, while reference lookup, expansion and pruning look only at
 * GroupEntries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MelleRel.DomainModel.Legend.Enums;
using MelleRel.DomainModel.Query;

namespace MelleRel.DomainModel.Legend
{
  public class LegendEntry : LegendEntryBase
  {
		#region *** Constructors ***
    public LegendEntry()
    {
    }

    /// <summary>
    /// Deep copy: Input, Style, each PropertySet and each child entry get new objects, while scalar
    /// and string values are assigned directly. Only an OriginatingPipe or QueryReference Input is
    /// copied, and a null Input stays null. Any other Input type is logged and raises
    /// InvalidOperationException, so the copy is never built.
    /// </summary>
    public LegendEntry(LegendEntry copyBase) : base(copyBase)
    {
      if (copyBase.Input is OriginatingPipe op)
      {
        Input = new OriginatingPipe(op);
      }
      else if (copyBase.Input is QueryReference qr)
      {
        Input = new QueryReference(qr);
      }
      else if (copyBase.Input == null)
      {
        Input = copyBase.Input;
      }
	    else
	    {
				Log.Error($"Copy constructor tries to copy the Input of the base with type {copyBase.Input.GetType()}");
				// Should never happen
		    throw new InvalidOperationException("Input of a legend entry can only be a originating pipe or a query reference.");
	    }

	    Type = copyBase.Type;
      DisplayMode = copyBase.DisplayMode;
      GeometryFieldName = copyBase.GeometryFieldName;
      Locatable = copyBase.Locatable;
      Purpose = copyBase.Purpose;
      Status = copyBase.Status;
      StyleScaling = copyBase.StyleScaling;
      Selected = copyBase.Selected;
      MinScaleRange = copyBase.MinScaleRange;
      MaxScaleRange = copyBase.MaxScaleRange;

      // A null Style is left null on the copy.
      if (copyBase.Style != null)
      {
        Style = new StyleDefinition(copyBase.Style);
      }

      PropertySet = copyBase.PropertySet.Select(psBase => new PropertySet(psBase)).ToList();
      DisplayEntries = CloneSubEntries(copyBase.DisplayEntries);
      GroupEntries = CloneSubEntries(copyBase.GroupEntries);
    }
    #endregion

    #region *** Properties ***

		/// <summary>
		/// The element name written for Input names its concrete pipe type, which lets
		/// XmlSerializer rebuild the right subclass on load.
		/// </summary>
		[XmlElement(ElementName = "OriginatingPipe", Type = typeof(OriginatingPipe))]
		[XmlElement(ElementName = "QueryReference", Type = typeof(QueryReference))]
		[XmlElement(ElementName = "JoinPipe", Type = typeof(JoinPipe))]
		[XmlElement(ElementName = "UnionPipe", Type = typeof(UnionPipe))]
	[XmlElement(ElementName = "MergePipe", Type = typeof(MergePipe))]
    public PipelineBase Input { get; set; }

    public string Type { get; set; }

    public DisplayMode DisplayMode { get; set; }

    public string GeometryFieldName { get; set; }

    public bool Locatable { get; set; }

    public LegendEntryPurpose Purpose { get; set; }

    public int Status { get; set; }

    public LegendEntryStyleScaling StyleScaling { get; set; }

		public bool Selected { get; set; }

    public double MinScaleRange { get; set; }

    public double MaxScaleRange { get; set; }

    public StyleDefinition Style { get; set; }

    public List<PropertySet> PropertySet { get; set; } = new List<PropertySet>();

    public List<LegendEntryBase> DisplayEntries { get; set; } = new List<LegendEntryBase>();

    public List<LegendEntryBase> GroupEntries { get; set; } = new List<LegendEntryBase>();
    #endregion

    #region *** Methods / Functions ***
    /// <summary>
    /// Recurses depth first through nested LegendEntry nodes until some reference has exactly this
    /// name. DisplayEntries are not searched, and an empty group gives false.
    /// </summary>
    public override bool HasReferenceTo(string name)
    {
      return GroupEntries.Any(ge => ge.HasReferenceTo(name));
    }

    /// <summary>
    /// Returns the value of PropertySet Title.
    /// </summary>
    /// <returns>The title if available, otherwise the query name.</returns>
    public override string DisplayName()
    {
      // With Title "Roads" and Name "R1" this returns "Roads - (R1)". With no Title property, an
      // empty title or a title equal to Name, it returns Name alone.
      string title = string.Empty;

      PropertySet ps = PropertySet?.FirstOrDefault(p => p.Name.Equals("Title"));
      if (ps != null)
      {
        title = (string)ps.ValueDefinition?.GetRealValue() ?? string.Empty;
        if (!string.IsNullOrEmpty(title) && !title.Equals(Name))
          return title + " - (" + Name + ")";
      }
      return Name;
    }

	    /// <summary>
	    /// Renames the whole subtree in place in this order: children in both lists, the Title
	    /// value, the referenced query name, and last this entry's own Name. For example, replacing
	    /// "Tmp" with "Prod" turns "Tmp_Roads" into "Prod_Roads". Each name touched must be
	    /// non-null, and an empty oldValue makes string.Replace throw.
	    /// </summary>
	    public override void ReplaceInAllNames(string oldValue, string replacementValue)
	    {
				Log.Debug($"For {Name}, replace {oldValue} with {replacementValue}");
				ReplaceInAllNamesInSubgroupEntries(DisplayEntries, oldValue, replacementValue);
				ReplaceInAllNamesInSubgroupEntries(GroupEntries, oldValue, replacementValue);
				ReplaceInTitleProperty(oldValue, replacementValue);
				ReplaceInQueryName(oldValue, replacementValue);
				base.ReplaceInAllNames(oldValue, replacementValue);
		}

    /// <summary>
    /// Sets the display mode to on or off based on the parameter isDisplayed.
    /// </summary>
    /// <param name="isDisplayed">true to set the DisplayMode to DisplayModeOn, otherwise DisplayModeOff.</param>
    public void SetDisplayed(bool isDisplayed)
    {
      if (isDisplayed)
      {
        DisplayMode = DisplayMode.DisplayModeOn;
        return;
      }

      DisplayMode = DisplayMode.DisplayModeOff;
    }

	    public override LegendEntryBase Copy()
	    {
		    return new LegendEntry(this);
	    }

	    public override List<LegendEntryBase> ReplaceTemplateReference(Dictionary<string, IEnumerable<string>> templateNameConversionDictionary)
	    {
		    // Works on a deep copy so the source tree is left as is. The copied group is emptied
		    // and refilled from the source children, each of which may yield zero, one or many
		    // entries. A reference mapped to ["X","Y"] becomes references X and Y, and an unmapped
		    // one is dropped. DisplayEntries keep their plain copies.
		    LegendEntry result = (LegendEntry) Copy();
		    result.GroupEntries.Clear();
				foreach (var groupEntry in GroupEntries)
		    {
					Log.Debug($"Replace in su group entry {groupEntry.Name} and add to new copy.");
					var copies = groupEntry.ReplaceTemplateReference(templateNameConversionDictionary);
					result.GroupEntries.AddRange(copies);
				}
				return new List<LegendEntryBase>{result};
		    
	    }

			private void ReplaceInQueryName(string oldValue, string replacementValue)
			{
				// Only a QueryReference input carries a query name; other inputs are left
				// untouched.
				if (Input is QueryReference rq)
				{
					Log.Debug($"Replace in query name {rq.ReferencedQueryName}");
					rq.ReferencedQueryName = rq.ReferencedQueryName.Replace(oldValue, replacementValue);
				}
			}

			/// <summary>
			/// Replace in the value of the title property.
			/// </summary>
			/// <param name="oldValue">Text to be replaced.</param>
			/// <param name="replacementValue">Replacement text.</param>
			private void ReplaceInTitleProperty(string oldValue, string replacementValue)
			{
				PropertySet ps = PropertySet?.FirstOrDefault(p => p.Name.Equals("Title"));
				if (ps != null)
				{
					// Edits the raw Value string, not the GetRealValue result that DisplayName
					// reads; a blank Value is skipped.
					if (!string.IsNullOrWhiteSpace(ps?.ValueDefinition?.Value))
					{
						Log.Debug($"Replace in title {ps.ValueDefinition.Value}");
						ps.ValueDefinition.Value = ps.ValueDefinition.Value.Replace(oldValue, replacementValue);
					}
				}
			}

			private void ReplaceInAllNamesInSubgroupEntries(List<LegendEntryBase> subGroupEntries, string oldValue, string replacementValue)
			{
				foreach (LegendEntryBase entry in subGroupEntries)
				{
					entry.ReplaceInAllNames(oldValue, replacementValue);
				}
			}

		/// <summary>
		/// Non-LegendEntry children whose Name is listed are removed, and a nested LegendEntry is
		/// removed once its own group is empty after pruning, even if it was empty before. Example:
		/// [ref a, entry{ref b}] with ["b"] leaves [ref a].
		/// </summary>
		internal void RemoveReferenceEntriesRecursive(List<string> sortOutEntryNames)
		{
			// Removals are collected first because removing from GroupEntries while it is being
			// enumerated would throw.
			var entriesToRemove = FilterEntriesToRemove(sortOutEntryNames);
			entriesToRemove.ForEach(e =>
			{
				Log.Debug($"Remove group entry: {e.Name}");
				GroupEntries.Remove(e);
			});
		}

		private List<LegendEntryBase> FilterEntriesToRemove(List<string> sortOutEntryNames)
		{
			List<LegendEntryBase> entriesToRemove = new List<LegendEntryBase>();
			foreach (LegendEntryBase groupEntry in GroupEntries)
			{
				if (groupEntry is LegendEntry l)
				{
					// The child is pruned before its emptiness check, so the check sees the pruned
					// state.
					l.RemoveReferenceEntriesRecursive(sortOutEntryNames);
					if (l.GroupEntries.Count == 0)
					{
						entriesToRemove.Add(l);
					}
				}
				else if (sortOutEntryNames.Any(so => groupEntry.Name.Equals(so)))
				{
					entriesToRemove.Add(groupEntry);
				}
			}
			return entriesToRemove;
		}

		private List<LegendEntryBase> CloneSubEntries(List<LegendEntryBase> entriesToClone)
		{
			// Copy dispatches on each child's runtime type, so concrete types are kept and nested
			// entries are copied recursively.
			return entriesToClone.Select(e => e.Copy()).ToList();
		}
		#endregion
	}
}

/*
 * Leaf of the legend tree that points at another entry by name alone. Matching compares that name
 * exactly, and template expansion turns one reference into one renamed copy per mapped name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace MelleRel.DomainModel.Legend
{
	public class LegendEntryReference : LegendEntryBase
	{
		public LegendEntryReference()
		{
		}

		public LegendEntryReference(LegendEntryReference copyBase) : base(copyBase)
		{
		}

		public override bool HasReferenceTo(string name)
		{
			return Name.Equals(name);
		}

		public override string DisplayName()
		{
			return Name;
		}

		public override LegendEntryBase Copy()
		{
			return new LegendEntryReference(this);
		}

		public override List<LegendEntryBase> ReplaceTemplateReference(Dictionary<string, IEnumerable<string>> templateNameConversionDictionary)
		{
			List<LegendEntryBase> result = new List<LegendEntryBase>();
			// Scans the keys for Name. With "T" mapped to ["X","Y"], this yields two copies named
			// X and Y. With no such key, or an empty name list, the result is empty, so
			// LegendEntry drops the reference.
			var templateReplacements =
				templateNameConversionDictionary.FirstOrDefault(t => t.Key.Equals(Name)); // fetch 1:n replacement name and create a copy for each one
			// A missed lookup returns the default pair, whose key is null, so it never equals a
			// found entry.
			if (!templateReplacements.Equals(default(KeyValuePair<string, IEnumerable<string>>)))
			{
				foreach (var replacementName in templateReplacements.Value)
				{
					LegendEntryBase copy = Copy();
					Log.Debug($"Create a copy with new name {replacementName}");
					copy.Name = replacementName;
					result.Add(copy);
				}
			}

			Log.Info($"Created {result.Count} new Av references for {Name}");
			return result;
		}
	}
}

/*
 * Abstract root of the legend tree. It gives every node a Category, a Name and a per-type logger,
 * and declares the lookup, labelling, renaming, copying and template-expansion operations that
 * each node type implements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using log4net;

namespace MelleRel.DomainModel.Legend
{
	/// <summary>
	/// XmlInclude lets the serializer handle both subclasses wherever a member is typed as
	/// LegendEntryBase, such as the child lists.
	/// </summary>
	[XmlInclude(typeof(LegendEntry))]
	[XmlInclude(typeof(LegendEntryReference))]
	public abstract class LegendEntryBase
	{
		protected LegendEntryBase()
		{
			// GetType returns the runtime subclass, so log lines carry the concrete type name.
			Log = LogManager.GetLogger(GetType().FullName);
		}

		/// <summary>
		/// Copies only Category and Name; each subclass copies its own state.
		/// </summary>
		protected LegendEntryBase(LegendEntryBase copyBase)
		{
			Log = LogManager.GetLogger(GetType().FullName);
			Category = copyBase.Category;
			Name = copyBase.Name;
		}

		#region *** Properties ***

		/// <summary>Stores the current class´s logger.</summary>
		[XmlIgnore]
		protected ILog Log { get; private set; }

		[XmlAttribute]
		public LegendCategory Category { get; set; }

		public string Name { get; set; }
		#endregion

		#region *** Methods / Functions ***

		public abstract bool HasReferenceTo(string name);
		public abstract string DisplayName();
		/// <summary>
		/// Replaces in name, queryname and all children names.
		/// </summary>
		/// <param name="oldValue">Text to be replaced.</param>
		/// <param name="replacementValue">Replacement text.</param>
		public virtual void ReplaceInAllNames(string oldValue, string replacementValue)
		{
			// Name must be non-null here. LegendEntry calls this after renaming its children.
			Name = Name.Replace(oldValue, replacementValue);
		}
		public abstract LegendEntryBase Copy();
		public abstract List<LegendEntryBase> ReplaceTemplateReference(Dictionary<string, IEnumerable<string>> templateNameConversionDictionary);
		#endregion
	}
}

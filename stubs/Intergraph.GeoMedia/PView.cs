// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.PView types that this project uses, written from how
// its code calls them. As in COM interop, an interface such as Legend adds nothing to its default interface
// (_DGMLegend); one object is both.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Intergraph.GeoMedia.PDBPipe;

namespace Intergraph.GeoMedia.PView
{
    public enum DisplayModeConstants
    {
        ModeOn = 1,
        ModeOff = 2,
        ModeScaled = 3,
        DGMDisplayModeOff = ModeOff
    }

    public enum LegendEntryPurposeConstants
    {
        purposeRender = 1,
        purposeGUI = 2,
        purposeAll = 3
    }

    public enum LegendEntryStyleScalingConstants
    {
        styleScalingPaper = 1,
        styleScalingView = 3
    }

    public enum StyleTransitionTypeConstants
    {
        styleTransitionStandard = 0,
        styleTransitionRampValue = 1,
        styleTransitionRampColor = 2
    }

    public enum LegendEntriesAccessConstants
    {
        DGMLegendEntriesWrite
    }

    public enum ThematicClassificationConstants
    {
        DGMThematicClassificationDefaultClass
    }

    public interface _DGMLegend
    {
        string Name { get; }

        /// <summary>
        /// The stand-in answers the display entries here.
        /// </summary>
        LegendEntries LegendEntries { get; }

        LegendEntries DisplayEntries { get; }

        LegendEntries GroupEntries { get; }

        Legend Copy();
    }

    public interface Legend : _DGMLegend
    {
    }

    public interface _DGMLegendEntries
    {
        int Count { get; }

        object this[object index] { get; }

        LegendEntriesAccessConstants AccessMode { get; set; }

        /// <summary>
        /// Inserts the entry at the 1-based position index, or appends it at the end when index is missing.
        /// </summary>
        void Append(LegendEntry entry, object index = null);

        void Remove(object index);
    }

    public interface LegendEntries : _DGMLegendEntries
    {
    }

    public interface _DGMLegendEntry
    {
        string Name { get; set; }

        string Title { get; set; }

        string Type { get; set; }

        int DisplayMode { get; set; }

        string GeometryFieldName { get; set; }

        bool Locatable { get; set; }

        LegendEntryPurposeConstants Purpose { get; set; }

        int Status { get; set; }

        LegendEntryStyleScalingConstants StyleScaling { get; set; }

        bool Selected { get; set; }

        GDO.GRecordset InputRecordset { get; set; }

        object Style { get; set; }

        IGMProperties PropertySet { get; }

        LegendEntries DisplayEntries { get; }

        LegendEntries GroupEntries { get; }

        void GetDisplayScaleRange(out double minScale, out double maxScale);

        void SetDisplayScaleRange(double minScale, double maxScale);

        object Copy();

        /// <summary>
        /// The stand-in has no data to load.
        /// </summary>
        void LoadData(bool reload = false);
    }

    public interface LegendEntry : _DGMLegendEntry
    {
    }

    public interface StyleDefinition
    {
        string Name { get; set; }

        StyleProperties StyleProperties { get; }

        StyleDefinitions StyleDefinitions { get; }
    }

    /// <summary>
    /// Sub style definitions; this project reads them by a 0-based index.
    /// </summary>
    public interface StyleDefinitions
    {
        int Count { get; }

        StyleDefinition this[object index] { get; }

        void Append(StyleDefinition styleDefinition);
    }

    public interface StyleProperty
    {
        string Name { get; }

        string Expression { get; set; }

        object Value { get; set; }

        AnimationProperties AnimationProperties { get; }
    }

    public interface AnimationProperty
    {
        string Name { get; }

        string Expression { get; set; }

        object Value { get; set; }

        int TransitionInterval { get; set; }

        StyleTransitionTypeConstants TransitionType { get; set; }
    }

    /// <summary>
    /// The animation properties of a style property; this project reads them by a 0-based index, as the style
    /// properties.
    /// </summary>
    public interface AnimationProperties
    {
        int Count { get; }

        AnimationProperty this[object index] { get; }

        AnimationProperty Add(string name);
    }

    /// <summary>
    /// Style properties; this project reads them by a 0-based index.
    /// </summary>
    public interface StyleProperties
    {
        int Count { get; }

        StyleProperty this[object index] { get; }

        StyleProperty Add(string name);
    }

    public interface ThematicClass
    {
        int ClassType { get; set; }

        object Class { get; set; }

        string Title { get; set; }

        object Style { get; set; }
    }

    public interface ThematicClassificationService
    {
        LegendEntry LegendEntry { get; set; }

        object AttributeFieldNames { get; set; }

        /// <summary>
        /// The stand-in does not classify: the entry keeps its display entries as they are.
        /// </summary>
        void ClassifyLegendEntry(object thematicClasses);
    }

    /// <summary>
    /// A legend. Its copy has its own collections, which hold the same entries.
    /// </summary>
    internal class LegendClass : Legend
    {
        internal LegendClass(string name)
            : this(name, new LegendEntriesClass(), new LegendEntriesClass())
        {
        }

        private LegendClass(string name, LegendEntriesClass displayEntries, LegendEntriesClass groupEntries)
        {
            Name = name;
            DisplayEntries = displayEntries;
            GroupEntries = groupEntries;
        }

        public string Name { get; }

        public LegendEntries LegendEntries => DisplayEntries;

        public LegendEntries DisplayEntries { get; }

        public LegendEntries GroupEntries { get; }

        public Legend Copy()
        {
            return new LegendClass(
                Name,
                ((LegendEntriesClass)DisplayEntries).CopyWithSameEntries(),
                ((LegendEntriesClass)GroupEntries).CopyWithSameEntries());
        }
    }

    internal class LegendEntriesClass : LegendEntries
    {
        private readonly List<LegendEntry> _entries = new List<LegendEntry>();

        public int Count => _entries.Count;

        public object this[object index] => Indexing.Item(_entries, index, entry => entry.Name);

        public LegendEntriesAccessConstants AccessMode { get; set; }

        public void Append(LegendEntry entry, object index = null)
        {
            if (index == null)
            {
                _entries.Add(entry);
                return;
            }

            var position = Convert.ToInt32(index);
            if (position < 1 || position > _entries.Count + 1)
            {
                throw new COMException($"Invalid index {position}.");
            }

            _entries.Insert(position - 1, entry);
        }

        public void Remove(object index)
        {
            Indexing.Remove(_entries, index, entry => entry.Name);
        }

        internal LegendEntriesClass CopyWithSameEntries()
        {
            var copy = new LegendEntriesClass { AccessMode = AccessMode };
            copy._entries.AddRange(_entries);
            return copy;
        }

        internal LegendEntriesClass CopyWithCopiedEntries()
        {
            var copy = new LegendEntriesClass { AccessMode = AccessMode };
            foreach (var entry in _entries)
            {
                copy._entries.Add((LegendEntry)entry.Copy());
            }

            return copy;
        }
    }

    /// <summary>
    /// A legend entry. Its copy has copies of the properties and of the sub entries, and the same style and input
    /// recordset.
    /// </summary>
    internal class LegendEntryClass : LegendEntry
    {
        private double _minScale;
        private double _maxScale;

        public string Name { get; set; }

        public string Title { get; set; }

        public string Type { get; set; }

        public int DisplayMode { get; set; }

        public string GeometryFieldName { get; set; }

        public bool Locatable { get; set; }

        public LegendEntryPurposeConstants Purpose { get; set; }

        public int Status { get; set; }

        public LegendEntryStyleScalingConstants StyleScaling { get; set; }

        public bool Selected { get; set; }

        public GDO.GRecordset InputRecordset { get; set; }

        public object Style { get; set; }

        public IGMProperties PropertySet { get; private set; } = new GMPropertiesClass();

        public LegendEntries DisplayEntries { get; private set; } = new LegendEntriesClass();

        public LegendEntries GroupEntries { get; private set; } = new LegendEntriesClass();

        public void GetDisplayScaleRange(out double minScale, out double maxScale)
        {
            minScale = _minScale;
            maxScale = _maxScale;
        }

        public void SetDisplayScaleRange(double minScale, double maxScale)
        {
            _minScale = minScale;
            _maxScale = maxScale;
        }

        public object Copy()
        {
            var copy = (LegendEntryClass)MemberwiseClone();
            var properties = new GMPropertiesClass();
            for (var i = 1; i <= PropertySet.Count; i++)
            {
                properties.Append(new GMPropertyClass { Name = PropertySet[i].Name, Value = PropertySet[i].Value });
            }

            copy.PropertySet = properties;
            copy.DisplayEntries = ((LegendEntriesClass)DisplayEntries).CopyWithCopiedEntries();
            copy.GroupEntries = ((LegendEntriesClass)GroupEntries).CopyWithCopiedEntries();
            return copy;
        }

        public void LoadData(bool reload = false)
        {
        }
    }

    internal class StyleDefinitionClass : StyleDefinition
    {
        public string Name { get; set; }

        public StyleProperties StyleProperties { get; } = new StylePropertiesClass();

        public StyleDefinitions StyleDefinitions { get; } = new StyleDefinitionsClass();
    }

    internal class StyleDefinitionsClass : StyleDefinitions
    {
        private readonly List<StyleDefinition> _definitions = new List<StyleDefinition>();

        public int Count => _definitions.Count;

        public StyleDefinition this[object index] => _definitions[Convert.ToInt32(index)];

        public void Append(StyleDefinition styleDefinition)
        {
            _definitions.Add(styleDefinition);
        }
    }

    internal class StylePropertyClass : StyleProperty
    {
        internal StylePropertyClass(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string Expression { get; set; }

        public object Value { get; set; }

        public AnimationProperties AnimationProperties { get; } = new AnimationPropertiesClass();
    }

    internal class AnimationPropertyClass : AnimationProperty
    {
        internal AnimationPropertyClass(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string Expression { get; set; }

        public object Value { get; set; }

        public int TransitionInterval { get; set; }

        public StyleTransitionTypeConstants TransitionType { get; set; }
    }

    internal class AnimationPropertiesClass : AnimationProperties
    {
        private readonly List<AnimationProperty> _properties = new List<AnimationProperty>();

        public int Count => _properties.Count;

        public AnimationProperty this[object index] => _properties[Convert.ToInt32(index)];

        public AnimationProperty Add(string name)
        {
            var property = new AnimationPropertyClass(name);
            _properties.Add(property);
            return property;
        }
    }

    internal class StylePropertiesClass : StyleProperties
    {
        private readonly List<StyleProperty> _properties = new List<StyleProperty>();

        public int Count => _properties.Count;

        public StyleProperty this[object index] => _properties[Convert.ToInt32(index)];

        public StyleProperty Add(string name)
        {
            var property = new StylePropertyClass(name);
            _properties.Add(property);
            return property;
        }
    }

    internal class ThematicClassClass : ThematicClass
    {
        public int ClassType { get; set; }

        public object Class { get; set; }

        public string Title { get; set; }

        public object Style { get; set; }
    }

    internal class ThematicClassificationServiceClass : ThematicClassificationService
    {
        public LegendEntry LegendEntry { get; set; }

        public object AttributeFieldNames { get; set; }

        public void ClassifyLegendEntry(object thematicClasses)
        {
        }
    }
}

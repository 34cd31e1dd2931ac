// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.PDBPipe types that this project uses, written from
// how its code calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Intergraph.GeoMedia.GDO;

namespace Intergraph.GeoMedia.PDBPipe
{
    /// <summary>
    /// The recordset as this library names it; the same objects as GDO's GRecordset.
    /// </summary>
    public interface GRecordset : GDO.GRecordset
    {
    }

    public interface ExtendedPropertySet
    {
        object GetValue(string name);

        void SetValue(string name, object value);
    }

    public interface _DGMQuery
    {
        string Name { get; set; }

        GDO.GRecordset Recordset { get; }
    }

    public interface Query : _DGMQuery
    {
        string Description { get; set; }

        ExtendedPropertySet PropertySet { get; }
    }

    public interface Queries : IEnumerable
    {
        int Count { get; }

        Query this[object index] { get; }

        void Append(Query query);

        void Remove(object index);
    }

    public interface QueryFolder
    {
        Queries Queries { get; }

        QueryFolders QuerySubFolders { get; }
    }

    public interface QueryFolders
    {
        QueryFolder this[object index] { get; }
    }

    public interface TraversalExtension
    {
        string PipeExtensionName { get; }
    }

    public interface CSSTransformPipe
    {
        GDO.GRecordset InputRecordset { get; set; }

        string InputGeometryFieldName { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface AttributeFilterPipe
    {
        string Filter { get; set; }

        GDO.GRecordset InputRecordset { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public enum FieldListModeConstants
    {
        gmExcludeListedFields = 1,
        gmIncludeListedFields = 2
    }

    public interface SchemaProjectionPipe
    {
        FieldListModeConstants FieldListMode { get; set; }

        bool ForceReadOnly { get; set; }

        object FieldList { get; set; }

        FieldDefinitions FieldDefinitions { get; }

        GDO.GRecordset InputRecordset { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface FieldDefinitions
    {
        int Count { get; }

        FieldDefinition this[object index] { get; }

        FieldDefinition Add(string inputName);
    }

    public interface FieldDefinition
    {
        string InputName { get; }

        int Attributes { get; set; }

        bool ForceReadOnly { get; set; }

        string OutputName { get; set; }
    }

    public enum OutputSchemaModeConstants
    {
        gmFirstRecordset = 0,
        gmUnionOfAllRecordsets = 1,
        gmIntersectionOfAllRecordsets = 2
    }

    public interface UnionPipe
    {
        OutputSchemaModeConstants OutputSchemaMode { get; set; }

        GRecordsets InputRecordsets { get; }

        GDO.GRecordset OutputRecordset { get; }
    }

    /// <summary>
    /// Input recordsets of a union; this project reads them by a 0-based index.
    /// </summary>
    public interface GRecordsets
    {
        int Count { get; }

        GDO.GRecordset this[object index] { get; }

        void Append(GDO.GRecordset recordset);
    }

    public interface EquijoinPipe
    {
        int JoinType { get; set; }

        object JoinFieldNames { get; set; }

        GDO.GRecordset LeftRecordset { get; set; }

        GDO.GRecordset RightRecordset { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface DGMFunctionalAttribute
    {
        string FieldName { get; set; }

        int TextLength { get; set; }

        string Expression { get; set; }

        string Format { get; set; }

        int Precision { get; set; }
    }

    public interface FunctionalAttribute : DGMFunctionalAttribute
    {
    }

    public interface DGMFunctionalAttributes : IEnumerable
    {
        void Append(object functionalAttribute);
    }

    public interface DGMFunctionalAttributesPipe
    {
        DGMFunctionalAttributes OutputFunctionalAttributes { get; }

        GDO.GRecordset InputRecordset { get; set; }
    }

    public interface FunctionalAttributesPipe : DGMFunctionalAttributesPipe
    {
        GDO.GRecordset OutputRecordset { get; }
    }

    public interface DGMMergePipe
    {
        object MergeFieldNames { get; set; }

        DGMFunctionalAttributes OutputFunctionalAttributes { get; }

        GDO.GRecordset InputRecordset { get; set; }
    }

    public interface IGMProperty
    {
        string Name { get; set; }

        object Value { get; set; }
    }

    public interface GMProperty : IGMProperty
    {
    }

    public interface IGMProperties
    {
        int Count { get; }

        GMProperty this[object index] { get; }

        void Append(GMProperty property);
    }

    /// <summary>
    /// Base of the stand-in's pipes: a pipe has an output recordset (with its query). There are no records here: a
    /// pipe passes on the record count of its (first) input. The pipes are public classes because this project also
    /// reads their properties through dynamic.
    /// </summary>
    public abstract class PipeClass
    {
        private protected PipeClass(string typeName)
        {
            OutputRecordset = new GRecordsetClass(this, typeName, () => RecordCount);
        }

        public GDO.GRecordset OutputRecordset { get; }

        private protected GDO.GRecordset Input { get; set; }

        private protected virtual int RecordCount => Input?.RecordCount ?? 0;
    }

    /// <summary>
    /// The query around a recordset. Its property set is PDBPipe's and PClient's ExtendedPropertySet.
    /// </summary>
    internal class QueryClass : Query
    {
        internal QueryClass(GDO.GRecordset recordset)
        {
            Recordset = recordset;
        }

        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public GDO.GRecordset Recordset { get; }

        public ExtendedPropertySet PropertySet { get; } = new ExtendedPropertySetClass();
    }

    /// <summary>
    /// Named values; a name that was never set reads as null.
    /// </summary>
    internal class ExtendedPropertySetClass : ExtendedPropertySet, PClient.ExtendedPropertySet
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public object GetValue(string name)
        {
            return _values.TryGetValue(name, out var value) ? value : null;
        }

        public void SetValue(string name, object value)
        {
            _values[name] = value;
        }
    }

    internal class QueriesClass : Queries
    {
        private readonly List<Query> _queries = new List<Query>();

        public int Count => _queries.Count;

        public Query this[object index] => Indexing.Item(_queries, index, query => query.Name);

        public void Append(Query query)
        {
            _queries.Add(query);
        }

        public void Remove(object index)
        {
            Indexing.Remove(_queries, index, query => query.Name);
        }

        public IEnumerator GetEnumerator()
        {
            return _queries.GetEnumerator();
        }
    }

    internal class QueryFolderClass : QueryFolder
    {
        internal QueryFolderClass(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public Queries Queries { get; } = new QueriesClass();

        public QueryFolders QuerySubFolders { get; } = new QueryFoldersClass();
    }

    /// <summary>
    /// Sub folders by name or 1-based position; a name that is not there gives null.
    /// </summary>
    internal class QueryFoldersClass : QueryFolders
    {
        private readonly List<QueryFolderClass> _folders = new List<QueryFolderClass>();

        public QueryFolder this[object index] => Indexing.Item(_folders, index, folder => folder.Name);

        internal QueryFolder Add(string name)
        {
            var folder = new QueryFolderClass(name);
            _folders.Add(folder);
            return folder;
        }
    }

    internal class TraversalExtensionClass : TraversalExtension
    {
        internal TraversalExtensionClass(string pipeExtensionName)
        {
            PipeExtensionName = pipeExtensionName;
        }

        public string PipeExtensionName { get; }
    }

    /// <summary>
    /// Transforms the geometries of its input into the coordinate system of the map view; the stand-in passes them on.
    /// </summary>
    public class CSSTransformPipeClass : PipeClass, CSSTransformPipe
    {
        internal CSSTransformPipeClass()
            : base(nameof(CSSTransformPipe))
        {
        }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }

        public string InputGeometryFieldName { get; set; }
    }

    public class AttributeFilterPipeClass : PipeClass, AttributeFilterPipe
    {
        internal AttributeFilterPipeClass()
            : base(nameof(AttributeFilterPipe))
        {
        }

        /// <summary>
        /// The filter text is only stored and never applied, so the output keeps the input's record
        /// count; GeoMedia's AttributeFilterPipe passes on only the records that match the filter.
        /// </summary>
        public string Filter { get; set; }

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }
    }

    public class SchemaProjectionPipeClass : PipeClass, SchemaProjectionPipe
    {
        internal SchemaProjectionPipeClass()
            : base(nameof(SchemaProjectionPipe))
        {
        }

        public FieldListModeConstants FieldListMode { get; set; }

        public bool ForceReadOnly { get; set; }

        public object FieldList { get; set; }

        public FieldDefinitions FieldDefinitions { get; } = new FieldDefinitionsClass();

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }
    }

    internal class FieldDefinitionsClass : FieldDefinitions
    {
        private readonly List<FieldDefinition> _definitions = new List<FieldDefinition>();

        public int Count => _definitions.Count;

        public FieldDefinition this[object index] => Indexing.Item(_definitions, index, field => field.InputName);

        public FieldDefinition Add(string inputName)
        {
            var definition = new FieldDefinitionClass(inputName);
            _definitions.Add(definition);
            return definition;
        }
    }

    /// <summary>
    /// Attributes and ForceReadOnly that were never set fail when read, which this project's code expects.
    /// </summary>
    internal class FieldDefinitionClass : FieldDefinition
    {
        private int? _attributes;
        private bool? _forceReadOnly;

        internal FieldDefinitionClass(string inputName)
        {
            InputName = inputName;
        }

        public string InputName { get; }

        public int Attributes
        {
            get => _attributes ?? throw new COMException("Attributes is not set.");
            set => _attributes = value;
        }

        public bool ForceReadOnly
        {
            get => _forceReadOnly ?? throw new COMException("ForceReadOnly is not set.");
            set => _forceReadOnly = value;
        }

        public string OutputName { get; set; }
    }

    public class UnionPipeClass : PipeClass, UnionPipe
    {
        private readonly GRecordsetsClass _inputRecordsets = new GRecordsetsClass();

        internal UnionPipeClass()
            : base(nameof(UnionPipe))
        {
        }

        public OutputSchemaModeConstants OutputSchemaMode { get; set; }

        public GRecordsets InputRecordsets => _inputRecordsets;

        private protected override int RecordCount => _inputRecordsets.RecordCount;
    }

    internal class GRecordsetsClass : GRecordsets
    {
        private readonly List<GDO.GRecordset> _recordsets = new List<GDO.GRecordset>();

        public int Count => _recordsets.Count;

        public GDO.GRecordset this[object index] => _recordsets[Convert.ToInt32(index)];

        public void Append(GDO.GRecordset recordset)
        {
            _recordsets.Add(recordset);
        }

        internal int RecordCount
        {
            get
            {
                var count = 0;
                foreach (var recordset in _recordsets)
                {
                    count += recordset?.RecordCount ?? 0;
                }

                return count;
            }
        }
    }

    public class EquijoinPipeClass : PipeClass, EquijoinPipe
    {
        internal EquijoinPipeClass()
            : base(nameof(EquijoinPipe))
        {
        }

        public int JoinType { get; set; }

        public object JoinFieldNames { get; set; }

        /// <summary>
        /// Only the left recordset feeds the output's record count; the right recordset, JoinType
        /// and JoinFieldNames are stored but never used, whereas GeoMedia's EquijoinPipe pairs
        /// records of both sides on the join fields.
        /// </summary>
        public GDO.GRecordset LeftRecordset
        {
            get => Input;
            set => Input = value;
        }

        public GDO.GRecordset RightRecordset { get; set; }
    }

    internal class FunctionalAttributeClass : FunctionalAttribute
    {
        public string FieldName { get; set; }

        public int TextLength { get; set; }

        public string Expression { get; set; }

        public string Format { get; set; }

        public int Precision { get; set; }
    }

    internal class FunctionalAttributesClass : DGMFunctionalAttributes
    {
        private readonly List<object> _attributes = new List<object>();

        public void Append(object functionalAttribute)
        {
            _attributes.Add(functionalAttribute);
        }

        public IEnumerator GetEnumerator()
        {
            return _attributes.GetEnumerator();
        }
    }

    public class FunctionalAttributesPipeClass : PipeClass, FunctionalAttributesPipe
    {
        internal FunctionalAttributesPipeClass()
            : base(nameof(FunctionalAttributesPipe))
        {
        }

        /// <summary>
        /// Appended functional attributes are only collected here: no output field is computed from
        /// their expressions, unlike GeoMedia's FunctionalAttributesPipe, which adds each one as a
        /// computed field of the output.
        /// </summary>
        public DGMFunctionalAttributes OutputFunctionalAttributes { get; } = new FunctionalAttributesClass();

        public GDO.GRecordset InputRecordset
        {
            get => Input;
            set => Input = value;
        }
    }

    internal class GMPropertyClass : GMProperty
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    internal class GMPropertiesClass : IGMProperties
    {
        private readonly List<GMProperty> _properties = new List<GMProperty>();

        public int Count => _properties.Count;

        public GMProperty this[object index] => Indexing.Item(_properties, index, property => property.Name);

        public void Append(GMProperty property)
        {
            _properties.Add(property);
        }
    }
}

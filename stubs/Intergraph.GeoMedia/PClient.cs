// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.PClient types that this project uses, written from
// how its code calls them.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Intergraph.GeoMedia.PDBPipe;

namespace Intergraph.GeoMedia.PClient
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

    public interface GMCollection
    {
        void Add(object item);
    }

    public interface GeometryStorageService
    {
        void GeometryToStorage(object geometry, out object persistedGeometry);
    }

    public interface Notification
    {
        void Reopen();
    }

    public interface OriginatingPipe
    {
        object Connection { get; }

        string Table { get; set; }

        string Filter { get; set; }

        string GeometryFieldName { get; set; }

        object SpatialFilter { get; set; }

        int SpatialOperator { get; set; }

        GDO.GRecordset OutputRecordset { get; }
    }

    public interface Connection
    {
        string Name { get; }

        string ConnectionName { get; }

        string Type { get; }

        int Status { get; }

        void CreateOriginatingPipe(out OriginatingPipe pipe);
    }

    public interface DGMConnections
    {
        Connection Item(object index);
    }

    public interface Connections : DGMConnections
    {
    }

    public interface SpatialFilter
    {
        object Geometry { get; }

        int Operator { get; }
    }

    public interface SpatialFilters
    {
        SpatialFilter Default { get; }
    }

    internal class GMCollectionClass : GMCollection
    {
        private readonly List<object> _items = new List<object>();

        public void Add(object item)
        {
            _items.Add(item);
        }
    }

    /// <summary>
    /// Keeps the geometry as it is.
    /// </summary>
    internal class GeometryStorageServiceClass : GeometryStorageService
    {
        public void GeometryToStorage(object geometry, out object persistedGeometry)
        {
            persistedGeometry = geometry;
        }
    }

    internal class NotificationClass : Notification
    {
        public void Reopen()
        {
        }
    }

    /// <summary>
    /// A connection of the workspace with its tables. The host adds the tables; Status 1 is connected.
    /// </summary>
    public class ConnectionClass : Connection
    {
        private readonly Dictionary<string, TableClass> _tables = new Dictionary<string, TableClass>();

        internal ConnectionClass(string name, string type, int status)
        {
            Name = name;
            Type = type;
            Status = status;
        }

        public string Name { get; }

        public string ConnectionName => Name;

        public string Type { get; }

        public int Status { get; set; }

        /// <summary>
        /// Adds a table (feature class) with its primary geometry field (null if it has none) and its number of
        /// records.
        /// </summary>
        public void AddTable(string name, string primaryGeometryFieldName, int recordCount)
        {
            _tables[name] = new TableClass(primaryGeometryFieldName, recordCount);
        }

        public void CreateOriginatingPipe(out OriginatingPipe pipe)
        {
            pipe = new OriginatingPipeClass(this);
        }

        internal TableClass GetTable(string name)
        {
            if (name != null && _tables.TryGetValue(name, out var table))
            {
                return table;
            }

            throw new COMException($"The connection {Name} has no table {name}.");
        }
    }

    internal class TableClass
    {
        internal TableClass(string primaryGeometryFieldName, int recordCount)
        {
            PrimaryGeometryFieldName = primaryGeometryFieldName;
            RecordCount = recordCount;
        }

        internal string PrimaryGeometryFieldName { get; }

        internal int RecordCount { get; }
    }

    /// <summary>
    /// Reads a table of its connection. Setting Table to a table that the connection lacks fails. Its recordset's
    /// extended property set names the table's primary geometry field as "PrimaryGeometryFieldName".
    /// </summary>
    public class OriginatingPipeClass : PipeClass, OriginatingPipe
    {
        private readonly ConnectionClass _connection;
        private TableClass _table;
        private string _tableName;

        internal OriginatingPipeClass(ConnectionClass connection)
            : base(nameof(OriginatingPipe))
        {
            _connection = connection;
        }

        public object Connection => _connection;

        public string Table
        {
            get => _tableName;
            set
            {
                _table = _connection.GetTable(value);
                _tableName = value;
                var propertySet = (ExtendedPropertySet)OutputRecordset.GetExtension("ExtendedPropertySet");
                propertySet.SetValue("PrimaryGeometryFieldName", _table.PrimaryGeometryFieldName);
            }
        }

        /// <summary>
        /// Filter and SpatialFilter are only stored here, and the output keeps the whole table's
        /// record count. In GeoMedia, the originating pipe returns only the records that pass these
        /// filters.
        /// </summary>
        public string Filter { get; set; }

        public string GeometryFieldName { get; set; }

        public object SpatialFilter { get; set; }

        public int SpatialOperator { get; set; }

        private protected override int RecordCount => _table?.RecordCount ?? 0;
    }

    internal class ConnectionsClass : Connections
    {
        private readonly List<ConnectionClass> _connections = new List<ConnectionClass>();

        public Connection Item(object index)
        {
            return Indexing.Item(_connections, index, connection => connection.Name);
        }

        internal void Add(ConnectionClass connection)
        {
            _connections.Add(connection);
        }
    }

    internal class SpatialFiltersClass : SpatialFilters
    {
        public SpatialFilter Default { get; }
    }
}

// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.GDO types that this project uses, written from how
// its code calls them.
using System;
using Intergraph.GeoMedia.PClient;
using Intergraph.GeoMedia.PDBPipe;

namespace Intergraph.GeoMedia.GDO
{
    public interface GRecordset
    {
        int RecordCount { get; }

        object GetExtension(string name);
    }

    /// <summary>
    /// The output recordset of a pipe. GetExtension answers the pipe under its type name, "PipeTraversal" with a
    /// traversal extension naming that type, "Name" with the query that the recordset belongs to,
    /// "ExtendedPropertySet" with that query's property set and "Notification"; anything else is null.
    /// The recordset is also PDBPipe's and PClient's GRecordset.
    /// </summary>
    internal class GRecordsetClass : GRecordset, PDBPipe.GRecordset, PClient.GRecordset
    {
        private readonly object _pipe;
        private readonly string _pipeTypeName;
        private readonly Func<int> _recordCount;
        private readonly QueryClass _query;
        private readonly TraversalExtensionClass _traversal;
        private readonly NotificationClass _notification = new NotificationClass();

        internal GRecordsetClass(object pipe, string pipeTypeName, Func<int> recordCount)
        {
            _pipe = pipe;
            _pipeTypeName = pipeTypeName;
            _recordCount = recordCount;
            _query = new QueryClass(this);
            _traversal = new TraversalExtensionClass(pipeTypeName);
        }

        public int RecordCount => _recordCount();

        public object GetExtension(string name)
        {
            switch (name)
            {
                case "Name":
                    return _query;
                case "PipeTraversal":
                    return _traversal;
                case "ExtendedPropertySet":
                    return _query.PropertySet;
                case "Notification":
                    return _notification;
            }

            return name == _pipeTypeName ? _pipe : null;
        }
    }
}

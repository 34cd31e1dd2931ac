// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.GeoMedia types that this project uses, written from
// how its code calls them, and the host's side: ApplicationClass, with which a host program or a test sets up the
// workspace (connections with tables, query folders, a default spatial filter), opens a map window and names the
// commands that it knows.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.GMService;
using Intergraph.GeoMedia.MapviewLib;
using Intergraph.GeoMedia.PClient;
using Intergraph.GeoMedia.PDBPipe;
using Intergraph.GeoMedia.PPipe;
using Intergraph.GeoMedia.PView;

namespace Intergraph.GeoMedia.GeoMedia
{
    public interface DGMApplication
    {
        object Document { get; }

        object ActiveWindow { get; }

        object CreateService(string progId);

        void InvokeCommand(string progId);

        void BeginInterruptProcessing();

        void EndInterruptProcessing();
    }

    public interface Application : DGMApplication
    {
    }

    public interface Document
    {
        string FullName { get; }

        object Connections { get; }

        object QueryFolder { get; }

        object SpatialFilters { get; }

        void RefreshViews();
    }

    public interface MapWindow
    {
        object MapView { get; }
    }

    /// <summary>
    /// The GeoMedia application with an open workspace. Its query folder has the sub folders "Queries" and
    /// "Features". CreateService makes a new object for each ProgID that this project uses and fails for any other.
    /// </summary>
    public class ApplicationClass : Application
    {
        private const int InvalidClassString = unchecked((int)0x800401F3);

        private readonly DocumentClass _document;
        private readonly Dictionary<string, Action> _commands = new Dictionary<string, Action>();

        public ApplicationClass(string documentFullName = "GeoWorkspace.gws")
        {
            _document = new DocumentClass(documentFullName);
            AddQueryFolder("Queries");
            AddQueryFolder("Features");
        }

        public object Document => _document;

        public object ActiveWindow { get; private set; }

        /// <summary>
        /// Adds a connection of the given type (the data server's ProgID, e.g. "OracleORW.GDatabase"), connected
        /// (status 1) unless told otherwise. Its tables are added with ConnectionClass.AddTable.
        /// </summary>
        public ConnectionClass AddConnection(string name, string type, int status = 1)
        {
            var connection = new ConnectionClass(name, type, status);
            ((ConnectionsClass)_document.Connections).Add(connection);
            return connection;
        }

        /// <summary>
        /// Adds a sub folder to the workspace's query folder, e.g. "AmtQueries".
        /// </summary>
        public QueryFolder AddQueryFolder(string name)
        {
            return ((QueryFoldersClass)((QueryFolder)_document.QueryFolder).QuerySubFolders).Add(name);
        }

        /// <summary>
        /// Opens a map window with an empty legend and makes it the active window.
        /// </summary>
        public MapWindow OpenMapWindow()
        {
            var window = new MapWindowClass(new MapViewClass(new LegendClass("Legend")));
            ActiveWindow = window;
            return window;
        }

        /// <summary>
        /// Names a command that InvokeCommand runs; any other ProgID fails there.
        /// </summary>
        public void RegisterCommand(string progId, Action command = null)
        {
            _commands[progId] = command;
        }

        public object CreateService(string progId)
        {
            switch (progId)
            {
                case "GeoMedia.CSSTransformPipe":
                    return new CSSTransformPipeClass();
                case "GeoMedia.AttributeFilterPipe":
                    return new AttributeFilterPipeClass();
                case "GeoMedia.SchemaProjectionPipe":
                    return new SchemaProjectionPipeClass();
                case "GeoMedia.UnionPipe":
                    return new UnionPipeClass();
                case "GeoMedia.EquijoinPipe":
                    return new EquijoinPipeClass();
                case "GeoMedia.FunctionalAttributesPipe":
                    return new FunctionalAttributesPipeClass();
                case "GeoMedia.FunctionalAttribute":
                    return new FunctionalAttributeClass();
                case "GeoMedia.MergePipe":
                    return new MergePipeClass();
                case "GeoMedia.AggregationPipe":
                    return new AggregationPipeClass();
                case "GeoMedia.BufferPipe":
                    return new BufferPipeClass();
                case "GeoMedia.CenterPointPipe":
                    return new CenterPointPipeClass();
                case "GeoMedia.MovePipe":
                    return new MovePipeClass();
                case "GeoMedia.SpatialDifferencePipe":
                    return new SpatialDifferencePipeClass();
                case "GeoMedia.SpatialIntersectionPipe":
                    return new SpatialIntersectionPipeClass();
                case "GeoMedia.SpatialSubsetPipe":
                    return new SpatialSubsetPipeClass();
                case "GMService.GraphicsTextPipe":
                    return new GraphicsTextPipeClass();
                case "GeoMedia.LegendEntry":
                    return new LegendEntryClass();
                case "GeoMedia.StyleDefinition":
                    return new StyleDefinitionClass();
                case "GeoMedia.GMProperty":
                    return new GMPropertyClass();
                case "GeoMedia.GMCollection":
                    return new GMCollectionClass();
                case "GeoMedia.ThematicClass":
                    return new ThematicClassClass();
                case "GeoMedia.ThematicClassificationService":
                    return new ThematicClassificationServiceClass();
                case "GeoMedia.GeometryStorageService":
                    return new GeometryStorageServiceClass();
            }

            throw new COMException($"Invalid class string {progId}.", InvalidClassString);
        }

        public void InvokeCommand(string progId)
        {
            if (!_commands.TryGetValue(progId, out var command))
            {
                throw new COMException($"Invalid class string {progId}.", InvalidClassString);
            }

            command?.Invoke();
        }

        public void BeginInterruptProcessing()
        {
        }

        public void EndInterruptProcessing()
        {
        }
    }

    internal class DocumentClass : Document
    {
        internal DocumentClass(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public object Connections { get; } = new ConnectionsClass();

        public object QueryFolder { get; } = new QueryFolderClass(string.Empty);

        public object SpatialFilters { get; } = new SpatialFiltersClass();

        /// <summary>
        /// Does nothing in this stub. In GeoMedia this redraws the workspace's map views.
        /// </summary>
        public void RefreshViews()
        {
        }
    }

    internal class MapWindowClass : MapWindow
    {
        internal MapWindowClass(GMMapView mapView)
        {
            MapView = mapView;
        }

        public object MapView { get; }
    }
}

// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.MapviewLib types that this project uses, written from
// how its code calls them.
using Intergraph.GeoMedia.PView;

namespace Intergraph.GeoMedia.MapviewLib
{
    public interface _DMapview
    {
        Legend Legend { get; set; }

        double DisplayScale { get; set; }

        /// <summary>
        /// The stand-in draws nothing: Zoom, Fit, Refresh and BeginDynamic do nothing.
        /// </summary>
        void Zoom(params object[] arguments);

        void Fit();

        void Refresh();

        void BeginDynamic();
    }

    public interface GMMapView : _DMapview
    {
    }

    internal class MapViewClass : GMMapView
    {
        internal MapViewClass(Legend legend)
        {
            Legend = legend;
        }

        public Legend Legend { get; set; }

        public double DisplayScale { get; set; }

        public void Zoom(params object[] arguments)
        {
        }

        public void Fit()
        {
        }

        public void Refresh()
        {
        }

        public void BeginDynamic()
        {
        }
    }
}

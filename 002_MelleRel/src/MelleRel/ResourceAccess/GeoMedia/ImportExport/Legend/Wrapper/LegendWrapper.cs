/*
 * Wraps a GeoMedia PView Legend behind ILegendWrapper; the constructor stores whatever legend is
 * passed, null included.
 */
using MelleRel.Manager.Interfaces;
using Intergraph.GeoMedia.PView;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Wrapper
{
    public class LegendWrapper : ILegendWrapper
    {
        public Intergraph.GeoMedia.PView.Legend RealLegend { get; }

        public LegendWrapper(Intergraph.GeoMedia.PView.Legend legend)
        {
            RealLegend = legend;
        }                
    }
}

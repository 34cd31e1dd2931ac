// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.PCmdMgr types that this project uses, written from how
// its code calls them.
namespace Intergraph.GeoMedia.PCmdMgr
{
    public interface GMViewListeners
    {
    }
}

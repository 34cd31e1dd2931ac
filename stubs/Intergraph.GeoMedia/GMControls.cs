// Stand-in for GeoMedia (not GeoMedia): the Intergraph.GeoMedia.GMControls types that this project uses, written from
// how its code calls them.
namespace Intergraph.GeoMedia.GMControls
{
    /// <summary>
    /// A cursor of the map window; this project casts its value from a number.
    /// </summary>
    public enum CursorType
    {
    }
}

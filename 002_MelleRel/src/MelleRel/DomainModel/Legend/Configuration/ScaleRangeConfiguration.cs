/*
 * Maps a scale range, which lookups treat as inclusive at both ends, to its scale factors.
 */
namespace MelleRel.DomainModel.Legend.Configuration
{
    public class ScaleRangeConfiguration
    {
        public int FromValue { get; set; }

        public int ToValue { get; set; }

        public ScaleFactors ScaleFactors { get; set; }
    }
}

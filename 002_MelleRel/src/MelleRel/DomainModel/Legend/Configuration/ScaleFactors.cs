/*
 * Holds multipliers for line, point and text sizes; ToString lists text first, for example
 * TextFactor:1.5 / PointFactor:1 / LineFactor:2.
 */
namespace MelleRel.DomainModel.Legend.Configuration
{
    public class ScaleFactors
    {
        public double LineFactor { get; set; }
        public double PointFactor { get; set; }
        public double TextFactor { get; set; }

        public override string ToString()
        {
            return $"{nameof(TextFactor)}:{TextFactor} / {nameof(PointFactor)}:{PointFactor} / {nameof(LineFactor)}:{LineFactor}";
        }
    }
}

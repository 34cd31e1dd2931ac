/*
 * Style scaling modes, where view scaling includes the paper bit and so has the value 3.
 */
namespace MelleRel.DomainModel.Legend.Enums
{
    public enum LegendEntryStyleScaling 
    {
        StyleScalingPaper = 0x00000001,
        StyleScalingView = StyleScalingPaper | 0x00000002, // 0x00000001 | 0x00000002 = 0x00000003
    }
}

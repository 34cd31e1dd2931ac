/*
 * Flag values for a legend entry's purpose, where PurposeAll sets both bits.
 */
namespace MelleRel.DomainModel.Legend.Enums
{
    public enum LegendEntryPurpose
    {
        PurposeRender = 0x00000001,
        PurposeGUI = 0x00000002,
        PurposeAll = PurposeRender | PurposeGUI, // 0x00000001 | 0x00000002 = 0x00000003
    }
}

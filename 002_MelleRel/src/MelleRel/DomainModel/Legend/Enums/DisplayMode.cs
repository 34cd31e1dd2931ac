/*
 * Lists the display modes: on, off, or depending on scale, with values 1 to 3.
 */
namespace MelleRel.DomainModel.Legend.Enums
{
    public enum DisplayMode
    {
        DisplayModeOn = 0x00000001,
        DisplayModeOff = 0x00000002,
        DisplayModeByScale = 0x00000003
    }
}

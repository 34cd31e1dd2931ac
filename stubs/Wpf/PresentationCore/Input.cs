// Stand-in for WPF (not WPF): the System.Windows.Input types of PresentationCore that the Legend Manager's view
// models use, so that they load and run under Mono, which has no WPF. Written from how this project calls them.
namespace System.Windows.Input
{
    public class Cursor
    {
    }

    public static class Cursors
    {
        public static Cursor Wait { get; } = new Cursor();
    }

    /// <summary>
    /// There is no screen here: the cursor that is set is only kept.
    /// </summary>
    public static class Mouse
    {
        public static Cursor OverrideCursor { get; set; }
    }
}

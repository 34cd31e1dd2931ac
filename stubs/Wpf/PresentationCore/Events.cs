// Stand-in for WPF (not WPF): the routed event types of PresentationCore that the Legend Manager's view models take
// from their views, so that they load and run under Mono, which has no WPF. Written from how this project uses them.
namespace System.Windows
{
    public sealed class RoutedEvent
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }
}

// Stand-in for WPF (not WPF): the System.Windows types of PresentationFramework that the Legend Manager's command
// and view models use, so that they load and run under Mono, which has no WPF. Written from how this project calls
// them. Nothing can be shown here: loading a view's XAML fails, and a message box gives its default answer.
namespace System.Windows
{
    public enum WindowStartupLocation
    {
        Manual,
        CenterScreen,
        CenterOwner
    }

    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }

    public enum MessageBoxImage
    {
        None = 0,
        Error = 16,
        Question = 32,
        Warning = 48,
        Information = 64
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }

    public class Trigger
    {
    }

    public class FrameworkElement
    {
        public object DataContext { get; set; }
    }

    public class Window : FrameworkElement
    {
        public WindowStartupLocation WindowStartupLocation { get; set; }

        public bool? ShowDialog()
        {
            throw new NotSupportedException("WPF is not available here: the window can't be shown.");
        }

        public void Close()
        {
        }

        public void Hide()
        {
        }
    }

    public class Application
    {
        /// <summary>
        /// Loads a view's XAML, which needs WPF.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            throw new NotSupportedException($"WPF is not available here: {resourceLocator} can't be loaded.");
        }
    }

    /// <summary>
    /// No one can answer a message box here: it gives its default answer.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return defaultResult;
        }
    }
}

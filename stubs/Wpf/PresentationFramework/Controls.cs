// Stand-in for WPF (not WPF): the System.Windows.Controls and System.Windows.Data types of PresentationFramework
// that the Legend Manager's types derive from or take from their views, so that its assembly's types load under
// Mono, which has no WPF. Written from how this project uses them.
using System.Collections;
using System.Globalization;

namespace System.Windows.Controls
{
    /// <summary>
    /// Base of the views. Nothing can be shown here.
    /// </summary>
    public class UserControl : FrameworkElement
    {
    }

    /// <summary>
    /// The items that a list's selection gained and lost, as a list view hands them to its view model.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(RoutedEvent id, IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; }

        public IList RemovedItems { get; }
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

/*
 * Shows a WPF message box and returns the result of the button chosen.
 */
using System.Windows;

namespace MelleRel.Ui.Adapter
{
    public interface IMessageBoxAdapter
    {
        MessageBoxResult Show(string message, string header, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult);
    }
}

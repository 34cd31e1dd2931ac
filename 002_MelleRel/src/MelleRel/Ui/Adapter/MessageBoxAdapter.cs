/*
 * Passes message box requests unchanged to the WPF MessageBox, so callers can depend on the
 * interface instead.
 */
using System.Windows;

namespace MelleRel.Ui.Adapter
{
    internal class MessageBoxAdapter : IMessageBoxAdapter
    {
        public MessageBoxResult Show(string message, string header, MessageBoxButton buttons, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(message, header, buttons, icon, defaultResult);
        }
    }
}

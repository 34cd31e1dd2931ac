// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not that package): only what this project uses, written from how its
// code calls it.
using System;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors.Core
{
    /// <summary>
    /// A command that runs the given action. It can always execute.
    /// </summary>
    public sealed class ActionCommand : ICommand
    {
        private readonly Action<object> _action;

        public ActionCommand(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            _action = _ => action();
        }

        public ActionCommand(Action<object> action)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }
    }
}

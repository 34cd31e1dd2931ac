using MelleRel.Ui.Core;
using log4net;
using System;

namespace MelleRel.Ui.Navigation
{
    /// <summary>
    /// Holds the current view model shared by the direct and wizard services. T limits which view
    /// models a service can show.
    /// </summary>
    public abstract class NavigationServiceBase<T> where T : ViewModel
    {
        private readonly ILog _log;
        private T _currentView;

        /// <summary>
        /// CTOR injecting the ViewModelFactory.
        /// </summary>
        /// <param name="factory"></param>
        protected NavigationServiceBase(Func<Type, T> factory)
        {
            ViewModelFactory = factory;
            // The logger is named after the concrete service type.
            _log = LogManager.GetLogger(GetType().FullName);
        }

        /// <summary>
        /// Getter for the logger to give inheritors acces to the logger.
        /// </summary>
        protected ILog Log
        {
            get
            {
                return _log;
            }
        }

        /// <summary>
        /// Property that contains the ViewModelFactory.
        /// </summary>
        protected Func<Type, T> ViewModelFactory { get; private set; }

        /// <summary>
        /// The current viewmodel of the step wizard.
        /// </summary>
        public T CurrentView
        {
            get
            {
                return _currentView;
            }
            set
            {
                // The setter has no equality check. Assigning the same instance or null still logs
                // and raises CurrentViewUpdated.
                Log.Info("Replacing " + (_currentView?.GetType().Name ?? "Null") + " with " + (value?.GetType().Name ?? "Null"));
                _currentView = value;
                // Handlers run synchronously inside the setter, before the caller's next
                // statement.
                CurrentViewUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CurrentViewUpdated;
    }
}

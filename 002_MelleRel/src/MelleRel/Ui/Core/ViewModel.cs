using CommunityToolkit.Mvvm.ComponentModel;
using log4net;
using System.Threading.Tasks;

namespace MelleRel.Ui.Core
{
    /// <summary>
    /// ViewModel responsible for the individual view models.
    /// </summary> 
    public abstract class ViewModel : ObservableObject
    {
        #region Private fields
        // A logger.
        private readonly ILog _log;
        #endregion Private fields

        
        /// <summary>
        /// CTOR initializes the logger with type "ClassName singleton".
        /// </summary>
        protected ViewModel()
        {
            // The logger is named after the runtime type, so each inheritor logs under its own
            // full type name instead of ViewModel's.
            _log = LogManager.GetLogger(GetType().FullName);
        }
        #region Lifecycle methods

        /// <summary>
        /// Getter for the logger for inheritors.
        /// </summary>
        protected ILog Log
        {
            get { return _log; }
        }

        /// <summary>
        /// Task that finalizes the lifecycle of this ViewModel. It is usefull for cleanup activities.
        /// Its always recommended to let any child ViewModel do cleanup tasks prior to returning.
        /// </summary>
        /// <returns>True if it is allowed to leave the current ViewModel otherwise false.</returns>
        public virtual Task<bool> LeavingAsync()
        {
            Log.Info($"Navigate away from view model {GetType().Name}");
            // Returning false makes both navigation services keep the current view instead of
            // replacing it.
            return Task.FromResult<bool>(true);
        }

        /// <summary>
        /// Initializes the ViewModel.
        /// </summary>
        /// <returns>Awaitable Task.</returns>
        public virtual Task EnteringAsync()
        {
            Log.Info($"Navigated to view model {GetType().Name}");
            // There is nothing to initialize by default. Inheritors override this to load state
            // after becoming the current view.
            return Task.CompletedTask;
        }
        #endregion Lifecycle methods
    }

}

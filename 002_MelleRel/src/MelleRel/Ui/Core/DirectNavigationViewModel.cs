/*
 * Base for view models that show a direct navigation service's current view model through
 * MainViewViewModel. Subscribing in the constructor and unsubscribing in Dispose keeps the
 * service's event from holding on to this view model afterwards.
 */
using MelleRel.Ui.Navigation;
using System;

namespace MelleRel.Ui.Core
{
    public abstract class DirectNavigationViewModel : ViewModel, IDisposable
    {
        protected IDirectNavigationService NavigationService { get; private set; }

        protected DirectNavigationViewModel(IDirectNavigationService navigationService)
        {
            NavigationService = navigationService;
            // Each change of the service's current view raises PropertyChanged for
            // MainViewViewModel, so bindings read it again.
            NavigationService.CurrentViewUpdated += CurrentViewUpdated;
        }


        #region Public properties

        public ViewModel MainViewViewModel
        {
            get { return NavigationService.CurrentView; }
        }

        #endregion Public properties


        #region Private properties

        private void CurrentViewUpdated(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(MainViewViewModel));
        }

        #endregion Private properties


        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes every Dispose call after the first do nothing, so the handler is
            // removed once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    NavigationService.CurrentViewUpdated -= CurrentViewUpdated;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable
    }
}

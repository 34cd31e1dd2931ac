/*
 * Navigation that jumps straight to a view model named by its type; it holds the current view and
 * has a CurrentViewUpdated event.
 */
using MelleRel.Ui.Core;
using System;
using System.Threading.Tasks;

namespace MelleRel.Ui.Navigation
{
    public interface IDirectNavigationService
    {
        ViewModel CurrentView { get; set; }

        event EventHandler CurrentViewUpdated;

        Task NavigateToAsync(Type typeOfViewModelToNavigateTo);
    }
}

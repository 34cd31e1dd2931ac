/*
 * Maps a page and a NavigationTrigger to the type of the view model to go to, and names the first
 * page.
 */
using MelleRel.Ui.Core;
using System;

namespace MelleRel.Ui.Navigation
{
    public interface INavigationRegistry
    {
        Type GetNavigateToViewModel(ViewModel fromViewModel, NavigationTrigger trigger);

        Type GetFirstPage();
    }
}

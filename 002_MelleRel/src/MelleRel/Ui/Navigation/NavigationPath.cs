using MelleRel.Ui.Core;

namespace MelleRel.Ui.Navigation
{
    /// <summary>
    /// One edge of the wizard flow: from a page type, under a trigger, to a target page type.
    /// </summary>
    public class NavigationPath
    {
        /// <summary>
        /// Create a new NavigationPath ln an IWizardNavigationService.
        /// </summary>
        /// <param name="from">The name of the ViewModel navigating from.</param>
        /// <param name="to">The name of the ViewModel navigating to.</param>
        /// <param name="trigger">The trigger critera that will make it navigate.</param>
        public NavigationPath(System.Type from, System.Type to, NavigationTrigger trigger)
        {
            FromKey = from;
            ToKey = to;
            Trigger = trigger;
        }

        /// <summary>
        /// The name of the ViewModel to navigate from.
        /// </summary>
        public System.Type FromKey { get; }

        /// <summary>
        /// The name of the ViewModel to navigate to.
        /// </summary>
        public System.Type ToKey { get; }

        /// <summary>
        /// Trigger value for this navigation path so that it will only navigate when this value is set.
        /// </summary>
        public NavigationTrigger Trigger { get; }

        /// <summary>
        /// Check whether or not another path matches with the current path's from and trigger properties.
        /// </summary>
        /// <param name="comparee">The path to cmpare against this one.</param>
        /// <returns>True if they have the same from and trigger value false if they are not equal.</returns>
        public bool CompareNavigationSource(NavigationPath comparee)
        {
            // A null path never matches.
            if (comparee == null)
            {
                return false;
            }

            // ToKey is ignored here. Two paths from the same page with the same trigger count as
            // duplicates even when their targets differ. Type comparison is exact, so derived
            // types do not match.
            if (FromKey == comparee.FromKey && Trigger == comparee.Trigger)
            {
                return true;
            }

            return false;
        }
    }
}

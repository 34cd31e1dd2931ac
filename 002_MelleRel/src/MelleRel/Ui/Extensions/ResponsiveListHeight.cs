/*
 * Shares 30% of a window's actual height equally among the window's visible ListViews that have
 * IsEnabled set, with a floor of 150 per list. Turning the property on hooks the list's Loaded and
 * IsVisibleChanged events. Each of these events finds the owning window and hooks its SizeChanged
 * once through a shared set. It then recomputes MaxHeight for every qualifying list in that
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MelleRel.Ui.Extensions
{
    /// <summary>
    /// Attached property that adjusts a ListView's MaxHeight so that all
    /// visible responsive ListViews in the same window divide the available
    /// height budget (30 % of the window's height) equally.
    /// </summary>
    public static class ResponsiveListHeight
    {
        private const double TotalHeightBudgetFraction = 0.30;
        private const double MinimumMaxHeight = 150.0;

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsEnabled",
                typeof(bool),
                typeof(ResponsiveListHeight),
                new PropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// Windows whose SizeChanged is already hooked. Add returning false prevents a second
        /// handler, and Closed removes the entry.
        /// </summary>
        private static readonly HashSet<Window> HookedWindows = new HashSet<Window>();

        public static bool GetIsEnabled(DependencyObject obj) => (bool)obj.GetValue(IsEnabledProperty);
        public static void SetIsEnabled(DependencyObject obj, bool value) => obj.SetValue(IsEnabledProperty, value);

        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a ListView whose value changes to true gets handlers; other targets and false
            // values return here.
            if (!(d is ListView listView) || !(e.NewValue is bool isEnabled) || !isEnabled) return;

            listView.Loaded += (s, args) => Recalculate(listView);
            listView.IsVisibleChanged += (s, args) => Recalculate(listView);
        }

        private static void Recalculate(ListView changedListView)
        {
            Window window = Window.GetWindow(changedListView);
            // A list that is not yet inside a window has no height to measure against.
            if (window == null) return;

            if (HookedWindows.Add(window))
            {
                window.SizeChanged += (s, e) => RecalculateAll(window);
                window.Closed += (s, e) => HookedWindows.Remove(window);
            }

            RecalculateAll(window);
        }

        private static void RecalculateAll(Window window)
        {
            var visibleListViews = FindVisualChildren<ListView>(window)
                .Where(GetIsEnabled)
                .Where(lv => IsEffectivelyVisible(lv))
                .ToList();

            if (visibleListViews.Count == 0) return;

            double fractionPerList = TotalHeightBudgetFraction / visibleListViews.Count;
            // Example: in a window 1000 high, two visible lists get 0.15 each, so 150. With three
            // lists each gets 0.10, so 100, and the 150 floor applies instead.
            double maxHeight = Math.Max(MinimumMaxHeight, window.ActualHeight * fractionPerList);

            foreach (var listView in visibleListViews)
            {
                listView.MaxHeight = maxHeight;
            }
        }

        private static bool IsEffectivelyVisible(FrameworkElement element)
        {
            DependencyObject current = element;
            // Walks up the visual tree; any element on the way that is Hidden or Collapsed makes
            // the list count as not visible.
            while (current is FrameworkElement fe)
            {
                if (fe.Visibility != Visibility.Visible) return false;
                current = VisualTreeHelper.GetParent(fe);
            }
            return true;
        }

        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // The search still recurses into a matched ListView, so nested ListViews are found
                // too.
                if (child is T t) yield return t;

                foreach (var descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }
    }
}

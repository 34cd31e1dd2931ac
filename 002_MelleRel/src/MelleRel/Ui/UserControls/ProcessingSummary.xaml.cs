using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace MelleRel.Ui.UserControls
{
    public partial class ProcessingSummary : UserControl
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool _scrollViewerHooked;

        public ProcessingSummary()
        {
            InitializeComponent();

            Loaded += (s, e) => ScheduleLogScrollState("Loaded");
            ProcessedItemsListView.SizeChanged += (s, e) => ScheduleLogScrollState("ListView.SizeChanged");
        }

        private void ScheduleLogScrollState(string trigger)
        {
            // Defer to next layout pass so template + measure are complete before reading values.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => LogScrollState(trigger)));
        }

        // Diagnostic only: logs the inner ListView ScrollViewer's horizontal scroll state.
        private void LogScrollState(string trigger)
        {
            ProcessedItemsListView.ApplyTemplate();
            var scrollViewer = FindVisualChild<ScrollViewer>(ProcessedItemsListView);
            var header = ProcessedTypeHeader?.Text;
            var itemsCount = (ProcessedItemsListView.ItemsSource as ICollection)?.Count;

            if (scrollViewer == null)
            {
                Log.Debug($"[ScrollDiag] ({trigger}) ProcessingSummary '{header}': no inner ScrollViewer found yet (ItemsCount={itemsCount}).");
                return;
            }

            if (!_scrollViewerHooked)
            {
                _scrollViewerHooked = true;
                scrollViewer.ScrollChanged += (s, e) => LogScrollState("ScrollViewer.ScrollChanged");
            }

            var scrollBars = new List<ScrollBar>(FindAllVisualChildren<ScrollBar>(scrollViewer));
            var sb = new StringBuilder();
            int hCount = 0;
            foreach (var bar in scrollBars)
            {
                if (bar.Orientation != Orientation.Horizontal)
                {
                    continue;
                }

                hCount++;
                sb.Append($"HScrollBar#{hCount}[Name={bar.Name}, Visibility={bar.Visibility}, ActualWidth={bar.ActualWidth}, ActualHeight={bar.ActualHeight}, IsEnabled={bar.IsEnabled}] ");
            }

            if (hCount == 0)
            {
                sb.Append("No horizontal ScrollBar found at all.");
            }

            Log.Debug($"[ScrollDiag] ({trigger}) ProcessingSummary '{header}': ItemsCount={itemsCount}, " +
                      $"ListView.ActualWidth={ProcessedItemsListView.ActualWidth}, ListView.ActualHeight={ProcessedItemsListView.ActualHeight}, " +
                      $"ScrollViewer.ViewportWidth={scrollViewer.ViewportWidth}, " +
                      $"ScrollViewer.ExtentWidth={scrollViewer.ExtentWidth}, " +
                      $"ScrollViewer.ScrollableWidth={scrollViewer.ScrollableWidth}, " +
                      $"ComputedHorizontalScrollBarVisibility={scrollViewer.ComputedHorizontalScrollBarVisibility}, " +
                      $"HorizontalScrollBarVisibility={scrollViewer.HorizontalScrollBarVisibility}, " +
                      $"{sb}");
        }

        private static IEnumerable<T> FindAllVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    yield return found;
                }

                foreach (var descendant in FindAllVisualChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }

        private static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    return found;
                }

                var nested = FindVisualChild<T>(child);
                if (nested != null)
                {
                    return nested;
                }
            }

            return null;
        }
    }
}

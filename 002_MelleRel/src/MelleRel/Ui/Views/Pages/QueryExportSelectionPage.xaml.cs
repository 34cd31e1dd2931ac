/*
 * Loads a XAML-defined selection page and handles a button that selects every item of the list
 * placed beside it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for QueryExportSelectionPage.xaml
/// </summary>
public partial class QueryExportSelectionPage : UserControl
{
    public QueryExportSelectionPage()
    {
        InitializeComponent();
    }

    private void SelectAllButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement fe && fe.Parent is Grid parentGrid)
        {
            // Takes the first ListView among the button's Grid siblings; with no ListView, or a
            // parent that is not a Grid, nothing happens.
            var listView = parentGrid.Children.OfType<ListView>().FirstOrDefault();
            listView?.SelectAll();
        }
    }
}

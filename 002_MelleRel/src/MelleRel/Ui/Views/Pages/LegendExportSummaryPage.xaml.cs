using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for LegendExportSummaryPage.xaml
/// </summary>
public partial class LegendExportSummaryPage : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public LegendExportSummaryPage()
    {
        InitializeComponent();
    }
}

using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for ImportExportSummaryPage.xaml
/// </summary>
public partial class ImportExportSummaryPage : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public ImportExportSummaryPage()
    {
        InitializeComponent();
    }
}

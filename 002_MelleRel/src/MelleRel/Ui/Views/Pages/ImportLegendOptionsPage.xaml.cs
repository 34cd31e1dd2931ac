using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for ImportLegendOptionsPage.xaml
/// </summary>
public partial class ImportLegendOptionsPage : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public ImportLegendOptionsPage()
    {
        InitializeComponent();
    }
}

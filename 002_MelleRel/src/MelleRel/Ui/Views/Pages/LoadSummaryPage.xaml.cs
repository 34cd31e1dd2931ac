using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for LoadSummaryPage.xaml
/// </summary>
public partial class LoadSummaryPage : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public LoadSummaryPage()
    {
        InitializeComponent();
    }
}

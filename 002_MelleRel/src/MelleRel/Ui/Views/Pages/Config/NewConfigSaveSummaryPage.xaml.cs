using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages.Config;

/// <summary>
/// Interaction logic for NewConfigSaveSummaryPage.xaml
/// </summary>
public partial class NewConfigSaveSummaryPage : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public NewConfigSaveSummaryPage()
    {
        InitializeComponent();
    }
}

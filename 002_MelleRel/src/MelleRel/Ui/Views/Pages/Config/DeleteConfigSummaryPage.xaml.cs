using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages.Config;

/// <summary>
/// Interaction logic for DeleteConfigSummaryPage.xaml
/// </summary>
public partial class DeleteConfigSummaryPage : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public DeleteConfigSummaryPage()
    {
        InitializeComponent();
    }
}

using System.Windows;

namespace MelleRel.Ui.Views;

/// <summary>
/// Interaction logic for AboutDialogView.xaml
/// </summary>
public partial class AboutDialogView : Window
{
    /// <summary>
    /// Builds the window from its XAML; no DataContext is assigned here.
    /// </summary>
    public AboutDialogView()
    {
        InitializeComponent();
    }
}

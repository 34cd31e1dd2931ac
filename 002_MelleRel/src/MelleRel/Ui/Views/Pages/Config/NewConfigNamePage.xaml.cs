using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages.Config;

/// <summary>
/// Interaction logic for NewConfigNamePage.xaml
/// </summary>
public partial class NewConfigNamePage : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public NewConfigNamePage()
    {
        InitializeComponent();
    }
}

using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages.Config;

/// <summary>
/// Interaction logic for ModifyConfigSelectionPage.xaml
/// </summary>
public partial class ModifyConfigSelectionPage : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public ModifyConfigSelectionPage()
    {
        InitializeComponent();
    }
}

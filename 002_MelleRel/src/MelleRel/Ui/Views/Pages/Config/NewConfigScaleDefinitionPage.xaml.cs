/*
 * Code-behind for a page declared in XAML; construction just loads the markup and sets no data
 * context.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages.Config;

/// <summary>
/// Interaction logic for NewConfigScaleDefinitionPage.xaml
/// </summary>
public partial class NewConfigScaleDefinitionPage : UserControl
{
    public NewConfigScaleDefinitionPage()
    {
        InitializeComponent();
    }
}

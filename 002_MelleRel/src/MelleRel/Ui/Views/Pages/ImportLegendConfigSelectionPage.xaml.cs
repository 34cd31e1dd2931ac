/*
 * Code-behind for a selection page laid out in XAML; the constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for ImportLegendConfigSelectionPage.xaml
/// </summary>
public partial class ImportLegendConfigSelectionPage : UserControl
{
    public ImportLegendConfigSelectionPage()
    {
        InitializeComponent();
    }
}

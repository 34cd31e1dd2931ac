/*
 * Code-behind for a XAML-defined editor page; the constructor only builds the markup, so its
 * behaviour comes from the XAML and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace MelleRel.Ui.Views.Pages.Config;

/// <summary>
/// Interaction logic for NewConfigLegendEntryEditorPage.xaml
/// </summary>
public partial class NewConfigLegendEntryEditorPage : UserControl
{
    public NewConfigLegendEntryEditorPage()
    {
        InitializeComponent();
    }
}

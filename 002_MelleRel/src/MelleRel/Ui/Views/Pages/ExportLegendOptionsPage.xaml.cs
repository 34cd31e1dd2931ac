/*
 * Code-behind for a XAML options page; it sets no DataContext, so its bindings resolve against the
 * one inherited from its parent element.
 */
using System.Windows;
using System.Windows.Controls;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for ExportLegendOptionsPage.xaml
/// </summary>
public partial class ExportLegendOptionsPage : UserControl
{
    public ExportLegendOptionsPage()
    {
        InitializeComponent();
    }
}

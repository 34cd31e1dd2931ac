/*
 * Code-behind for an editor page declared in XAML; its bindings use the DataContext inherited from
 * the parent element.
 */
using System.Windows;
using System.Windows.Controls;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for VariableEditorPage.xaml
/// </summary>
public partial class VariableEditorPage : UserControl
{
    public VariableEditorPage()
    {
        InitializeComponent();
    }
}

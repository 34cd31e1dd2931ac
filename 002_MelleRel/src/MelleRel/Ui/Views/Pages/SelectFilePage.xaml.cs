/*
 * Code-behind for a file-selection page whose layout is in XAML; it sets no DataContext and only
 * builds the markup tree.
 */
using System.Windows;
using System.Windows.Controls;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for SelectFilePage.xaml
/// </summary>
public partial class SelectFilePage : UserControl
{
    public SelectFilePage()
    {
        InitializeComponent();
    }
}

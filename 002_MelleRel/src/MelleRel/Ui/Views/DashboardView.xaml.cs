/*
 * Code-behind for a UserControl whose layout and bindings live in XAML; construction only loads
 * that markup.
 */
using System.Windows;
using System.Windows.Controls;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace MelleRel.Ui.Views;

/// <summary>
/// Interaction logic for DashboardView.xaml
/// </summary>
public partial class DashboardView : UserControl
{
    public DashboardView()
    {
        InitializeComponent();
    }
}

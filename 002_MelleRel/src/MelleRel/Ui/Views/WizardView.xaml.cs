/*
 * Code-behind for a UserControl defined in XAML; the constructor does nothing beyond loading its
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace MelleRel.Ui.Views;

/// <summary>
/// Interaction logic for WizardView.xaml
/// </summary>
public partial class WizardView : UserControl
{
    public WizardView()
    {
        InitializeComponent();
    }
}

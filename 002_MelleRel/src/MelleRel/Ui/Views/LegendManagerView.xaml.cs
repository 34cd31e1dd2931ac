using System.Windows;
using System.Windows.Controls;
using MelleRel.Ui.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace MelleRel.Ui.Views;

/// <summary>
/// Interaction logic for LegendManagerView.xaml
/// </summary>
public partial class LegendManagerView : Window
{
    /// <summary>
    /// The view model is supplied by the caller; the discarded attribute instance below serves only
    /// to reference the behaviors type.
    /// </summary>
    public LegendManagerView(LegendManagerViewModel viewModel)
    {
        // Ensures the behaviors assembly is loaded before the XAML is parsed
        _ = new Microsoft.Xaml.Behaviors.DefaultTriggerAttribute(typeof(System.Windows.Trigger), typeof(Microsoft.Xaml.Behaviors.TriggerBase), null);

        InitializeComponent();

        // Set after InitializeComponent, so bindings resolve once the element tree exists.
        DataContext = viewModel;
    }
}

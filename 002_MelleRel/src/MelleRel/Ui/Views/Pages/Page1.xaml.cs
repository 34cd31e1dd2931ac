using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages;

/// <summary>
/// Interaction logic for Page1.xaml
/// </summary>
public partial class Page1 : UserControl
{
    /// <summary>
    /// Loads the XAML; DataContext is inherited from the hosting element.
    /// </summary>
    public Page1()
    {
        InitializeComponent();
    }
}

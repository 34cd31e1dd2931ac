/*
 * Code-behind for a UserControl page declared in XAML; it adds no behaviour of its own beyond
 * building the markup tree at construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.Views.Pages.Config
{
    /// <summary>
    /// Interaction logic for NewConfigLegalStatePresentationDefinitionPage.xaml
    /// </summary>
    public partial class NewConfigLegalStatePresentationDefinitionPage : UserControl
    {
        public NewConfigLegalStatePresentationDefinitionPage()
        {
            InitializeComponent();
        }
    }
}

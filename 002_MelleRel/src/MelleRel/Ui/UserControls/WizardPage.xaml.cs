using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.UserControls
{
    /// <summary>
    /// Interaction logic for WizardPage.xaml
    /// </summary>
    public partial class WizardPage : UserControl
    {
        /// <summary>
        /// Header and WarningText default to an empty string instead of null, so bindings receive
        /// "" when nothing is set.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(WizardPage), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty WarningTextProperty = DependencyProperty.Register("WarningText", typeof(string), typeof(WizardPage), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Defaults to null. A UIElement can have only one visual parent, so one element cannot be
        /// the content of two pages at once.
        /// </summary>
        public static readonly DependencyProperty PageContentProperty = DependencyProperty.Register("PageContent", typeof(UIElement), typeof(WizardPage));

        /// <summary>
        /// The placeholder for the document header-field
        /// </summary>
        public string Header
        {
            set => SetValue(HeaderProperty, value);
            get => (string)GetValue(HeaderProperty);
        }


        /// <summary>
        /// The placeholder for the content to display
        /// </summary>
        public UIElement PageContent
        {
            set => SetValue(PageContentProperty, value);
            get => (UIElement)GetValue(PageContentProperty);
        }

        /// <summary>
        /// Text to display at the bottom explaining what is going to happen
        /// </summary>
        public string WarningText
        {
            // XAML and bindings write through SetValue and skip this setter.
            set => SetValue(WarningTextProperty, value);
            get => (string)GetValue(WarningTextProperty);
        }

        public WizardPage()
        {
            InitializeComponent();
        }


    }
}

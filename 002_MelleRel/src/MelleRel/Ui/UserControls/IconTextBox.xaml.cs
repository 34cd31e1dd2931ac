/*
 * Code-behind for a user control whose icon, info text, info border thickness and background
 * switch are dependency properties, so each can be set or bound in XAML. The constructor only
 * loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MelleRel.Ui.UserControls
{
    /// <summary>
    /// Interaction logic for IconTextBox.xaml
    /// </summary>
    public partial class IconTextBox : UserControl
    {
        /// <summary>
        /// Icon has no default metadata, so it stays null until it is set.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(DrawingImage), typeof(IconTextBox));
        public static readonly DependencyProperty InfoTextProperty = DependencyProperty.Register("InfoText", typeof(string), typeof(IconTextBox));
        /// <summary>
        /// Defaults to a uniform thickness of 2 on every side, which each instance gets without
        /// setting it.
        /// </summary>
        public static readonly DependencyProperty InfoBorderThicknessProperty = DependencyProperty.Register("InfoBorderThickness", typeof(Thickness), typeof(IconTextBox), new PropertyMetadata(new Thickness(2)));
        /// <summary>
        /// The background is shown unless a user of the control sets this to false.
        /// </summary>
        public static readonly DependencyProperty ShowBackgroundProperty = DependencyProperty.Register("ShowBackground", typeof(bool), typeof(IconTextBox), new PropertyMetadata(true));

        /// <summary>
        /// These wrappers only call SetValue and GetValue. Bindings set the dependency property
        /// directly, so logic added to a setter would not run for bound values.
        /// </summary>
        public DrawingImage Icon
        {
            set => SetValue(IconProperty, value);
            get => (DrawingImage)GetValue(IconProperty);
        }

        /// <summary>
        /// The string information to show to the user
        /// </summary>
        public string InfoText
        {
            set => SetValue(InfoTextProperty, value);
            get => (string)GetValue(InfoTextProperty);
        }

        /// <summary>
        /// Thickness of the border around the info popup
        /// </summary>
        public Thickness InfoBorderThickness
        {
            set => SetValue(InfoBorderThicknessProperty, value);
            get => (Thickness)GetValue(InfoBorderThicknessProperty);
        }


        /// <summary>
        /// Set the border to the parent colors
        /// </summary>
        public bool ShowBackground
        {
            set => SetValue(ShowBackgroundProperty, value);
            get => (bool)GetValue(ShowBackgroundProperty);
        }

        public IconTextBox()
        {
            InitializeComponent();
        }
    }
}

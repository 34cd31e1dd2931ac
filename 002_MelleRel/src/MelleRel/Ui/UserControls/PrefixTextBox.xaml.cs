using System.Windows;
using System.Windows.Controls;

namespace MelleRel.Ui.UserControls
{
    /// <summary>
    /// Interaktionslogik für PrefixTextBox.xaml
    /// </summary>
    public partial class PrefixTextBox : UserControl
    {

         public static readonly DependencyProperty PrefixProperty = DependencyProperty.Register(
            "Prefix",
            typeof(string),
            typeof(PrefixTextBox));

        public string Prefix
        {
            get { return (string)GetValue(PrefixProperty); }
            set { SetValue(PrefixProperty, value); }
        }

        public static readonly DependencyProperty ValueTextProperty = DependencyProperty.Register(
            "ValueText",
            typeof(string),
            typeof(PrefixTextBox));

        public string ValueText
        {
            get { return (string)GetValue(ValueTextProperty); }
            set { SetValue(ValueTextProperty, value); }
        }

        public PrefixTextBox()
        {            
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MelleRel.Ui.UserControls
{
    /// <summary>
    /// Interaction logic for FileChooser.xaml
    /// </summary>
    public partial class FileChooser : UserControl
    {
        /// <summary>
        /// Registered without metadata, so values default to null. Bindings default to one-way, so
        /// a binding must request TwoWay for edits to flow back to its source.
        /// </summary>
        public static readonly DependencyProperty PathTextProperty = DependencyProperty.Register("PathText", typeof(string), typeof(FileChooser));
        public static readonly  DependencyProperty ButtonTextProperty = DependencyProperty.Register("ButtonText", typeof(string), typeof(FileChooser));
        /// <summary>
        /// Null until something sets or binds the command.
        /// </summary>
        public static readonly DependencyProperty BrowseCommandProperty = DependencyProperty.Register("BrowseCommand", typeof(ICommand), typeof(FileChooser));

        /// <summary>
        /// The path to the file to open
        /// </summary>
        public string PathText
        {
            // XAML and bindings call SetValue directly and bypass these wrappers. Logic placed
            // here would not run for them.
            set => SetValue(PathTextProperty, value);
            get => (string)GetValue(PathTextProperty);
        }

        /// <summary>
        /// Button text
        /// </summary>
        public string ButtonText
        {
            set => SetValue(ButtonTextProperty, value);
            get => (string)GetValue(ButtonTextProperty);
        }

        /// <summary>
        /// Command invoked when the user hits the browse button
        /// </summary>
        public ICommand BrowseCommand
        {
            set => SetValue(BrowseCommandProperty, value);
            get => (ICommand)GetValue(BrowseCommandProperty);
        }

        public FileChooser()
        {
            InitializeComponent();
        }
    }
}

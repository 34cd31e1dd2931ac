using System.Windows;
using System.Windows.Media;

namespace MelleRel.Ui.Extensions
{
    /// <summary>
    /// Attached dependency properties to configure dash board buttons.
    /// </summary>
    public class ButtonExtensions : DependencyObject
    {
        #region DashboardButtonBorderSquareSize

        /// <summary>
        /// Provides a way to dynamically change the size of the underlying border of the dashboard buttons.
        /// Defaults to 100 pixels square border.
        /// </summary>
        public static readonly DependencyProperty DashboardButtonBorderSquareSizeProperty =
                 DependencyProperty.RegisterAttached("DashboardButtonBorderSquareSize",
                 typeof(double),
                 typeof(ButtonExtensions),
                 new PropertyMetadata(100d));

        

        /// <summary>
        /// Setter for the DashboardButtonBorderSquareSize size.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetDashboardButtonBorderSquareSize(UIElement element, double value)
        {
            // XAML finds attached properties through Set/Get methods whose names match the
            // registered name. Renaming either side breaks XAML usage.
            element.SetValue(DashboardButtonBorderSquareSizeProperty, value);
        }

        /// <summary>
        /// Getter for the DashboardButtonBorderSquareSize size.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static double GetDashboardButtonBorderSquareSize(UIElement element)
        {
            // The unboxing cast relies on the property being registered as double. Elements that
            // never set it return the 100 default.
            return (double)element.GetValue(DashboardButtonBorderSquareSizeProperty);
        }

        #endregion DashboardButtonBorderSquareSize

        #region DashboardButtonIcon

        /// <summary>
        /// Provides a way to set the icon used in the button as a <see cref="DrawingImage"/>.
        /// </summary>
        public static readonly DependencyProperty DashboardButtonIconProperty = DependencyProperty.RegisterAttached("DashboardButtonIcon", typeof(DrawingImage), typeof(ButtonExtensions));

        /// <summary>
        /// Setter for the <see cref="DrawingImage"/> used as the icon in the dash board button.
        /// </summary>
        /// <param name="element">Element recieveing this operation.</param>
        /// <param name="value">The drawing image to use.</param>
        public static void SetDashboardButtonIcon(UIElement element, DrawingImage value)
        {
            // The icon is registered without metadata, so it has no default value.
            element.SetValue(DashboardButtonIconProperty, value);
        }

        /// <summary>
        /// Getter for the <see cref="DrawingImage"/> used as the icon in the dash board button.
        /// </summary>
        /// <param name="element">Element recieveing this operation.</param>
        /// <returns>The drawing image to use.</returns>
        public static DrawingImage GetDashboardButtonIcon(UIElement element)
        {
            // Returns null for elements whose icon was never set.
            return (DrawingImage)element.GetValue(DashboardButtonIconProperty);
        }

        #endregion DashboardButtonIcon
    }
}

/*
 * Adds nothing to Button except a default style lookup keyed by this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenForward : Button
    {
        static ButtonGreenForward()
        {
            // If this is removed, the theme style for this type is ignored.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenForward), new FrameworkPropertyMetadata(typeof(ButtonGreenForward)));
        }
    }
}

/*
 * A Button subclass whose default style is found under its own type instead of under Button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenPrint : Button
    {
        static ButtonGreenPrint()
        {
            // This runs a single time, so styling for one instance must be set elsewhere.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenPrint), new FrameworkPropertyMetadata(typeof(ButtonGreenPrint)));
        }
    }
}

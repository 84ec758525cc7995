/*
 * A Button subclass whose only code lets the theme give it a distinct default style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonEditSmall : Button
    {
        static ButtonEditSmall()
        {
            // The style is keyed by type, so renaming the class means renaming the style target
            // too.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonEditSmall), new FrameworkPropertyMetadata(typeof(ButtonEditSmall)));
        }
    }
}

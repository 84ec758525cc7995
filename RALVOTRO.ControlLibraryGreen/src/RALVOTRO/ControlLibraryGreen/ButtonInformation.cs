/*
 * A Button subclass that adds only a default style keyed by its type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonInformation : Button
    {
        static ButtonInformation()
        {
            // Subclasses inherit this key unless they override it themselves.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonInformation), new FrameworkPropertyMetadata(typeof(ButtonInformation)));
        }
    }
}

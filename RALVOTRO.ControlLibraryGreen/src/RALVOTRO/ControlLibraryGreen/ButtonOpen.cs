/*
 * A Button subclass whose static constructor sends default style lookup to this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonOpen : Button
    {
        static ButtonOpen()
        {
            // Without this, the standard Button template is used.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonOpen), new FrameworkPropertyMetadata(typeof(ButtonOpen)));
        }
    }
}

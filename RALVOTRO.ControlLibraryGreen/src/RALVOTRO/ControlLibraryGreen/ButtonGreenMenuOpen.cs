/*
 * A Button subclass whose code only installs its own type as the key for its default style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenMenuOpen : Button
    {
        static ButtonGreenMenuOpen()
        {
            // Because the key is set in the static constructor, it applies to every instance.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenMenuOpen), new FrameworkPropertyMetadata(typeof(ButtonGreenMenuOpen)));
        }
    }
}

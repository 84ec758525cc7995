/*
 * A ToggleButton subclass with no members of its own; its look depends on a style keyed by its
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ToggleButtonGreenSmallMenuOpen : ToggleButton
    {
        static ToggleButtonGreenSmallMenuOpen()
        {
            // If this is removed, the control falls back to the ToggleButton default style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonGreenSmallMenuOpen), new FrameworkPropertyMetadata(typeof(ToggleButtonGreenSmallMenuOpen)));
        }
    }
}

/*
 * Keeps all ToggleButton checking behaviour and only changes the key used to find its default
 * style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ToggleButtonGreenMenuOnChild : ToggleButton
    {
        static ToggleButtonGreenMenuOnChild()
        {
            // The key is this Type object, so a theme style must target it.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonGreenMenuOnChild), new FrameworkPropertyMetadata(typeof(ToggleButtonGreenMenuOnChild)));
        }
    }
}

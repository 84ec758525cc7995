/*
 * Inherits IsChecked handling from ToggleButton and adds only a default style keyed by this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ToggleButtonGreenMenuOnSponse : ToggleButton
    {
        static ToggleButtonGreenMenuOnSponse()
        {
            // This also applies to subclasses unless they set their own key.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonGreenMenuOnSponse), new FrameworkPropertyMetadata(typeof(ToggleButtonGreenMenuOnSponse)));
        }
    }
}

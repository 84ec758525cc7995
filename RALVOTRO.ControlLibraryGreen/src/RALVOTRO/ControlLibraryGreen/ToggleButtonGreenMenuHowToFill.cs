/*
 * A ToggleButton subclass with no added behaviour; checked-state logic is inherited and its look
 * comes from a type-keyed style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ToggleButtonGreenMenuHowToFill : ToggleButton
    {
        static ToggleButtonGreenMenuHowToFill()
        {
            // Without this, the standard ToggleButton style applies.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonGreenMenuHowToFill), new FrameworkPropertyMetadata(typeof(ToggleButtonGreenMenuHowToFill)));
        }
    }
}

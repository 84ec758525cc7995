/*
 * Behaves exactly like Button; the only difference is a default style keyed by this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenMenuOnSponse : Button
    {
        static ButtonGreenMenuOnSponse()
        {
            // If no style is keyed by this type, the control has no template and shows nothing.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenMenuOnSponse), new FrameworkPropertyMetadata(typeof(ButtonGreenMenuOnSponse)));
        }
    }
}

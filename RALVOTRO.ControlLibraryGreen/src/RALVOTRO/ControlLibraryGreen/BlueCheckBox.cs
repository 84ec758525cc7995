/*
 * A ToggleButton subclass that adds no behaviour of its own and only has WPF look up its default
 * style by its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class BlueCheckBox : ToggleButton
    {
        static BlueCheckBox()
        {
            // This runs once per type; without it the control falls back to the ToggleButton
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BlueCheckBox), new FrameworkPropertyMetadata(typeof(BlueCheckBox)));
        }
    }
}

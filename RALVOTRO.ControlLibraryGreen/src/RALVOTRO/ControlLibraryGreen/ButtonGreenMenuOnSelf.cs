/*
 * A Button subclass with no state or logic beyond pointing its default style lookup at its own
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenMenuOnSelf : Button
    {
        static ButtonGreenMenuOnSelf()
        {
            // Both type arguments name this class: the first is the owner, the second is the key
            // value.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenMenuOnSelf), new FrameworkPropertyMetadata(typeof(ButtonGreenMenuOnSelf)));
        }
    }
}

/*
 * Adds nothing to Button besides a default style looked up under this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonSimple : Button
    {
        static ButtonSimple()
        {
            // If no style exists for this key, the control has no template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonSimple), new FrameworkPropertyMetadata(typeof(ButtonSimple)));
        }
    }
}

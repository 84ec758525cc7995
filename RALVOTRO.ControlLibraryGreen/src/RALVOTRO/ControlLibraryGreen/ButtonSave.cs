/*
 * A Button subclass whose only code assigns its type as the default style key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonSave : Button
    {
        static ButtonSave()
        {
            // This runs before the first instance; without it the Button style applies.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonSave), new FrameworkPropertyMetadata(typeof(ButtonSave)));
        }
    }
}

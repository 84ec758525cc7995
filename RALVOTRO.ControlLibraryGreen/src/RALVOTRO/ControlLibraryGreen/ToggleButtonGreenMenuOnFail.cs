/*
 * A ToggleButton subclass whose only code makes its own type the default style key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ToggleButtonGreenMenuOnFail : ToggleButton
    {
        static ToggleButtonGreenMenuOnFail()
        {
            // This is in the static constructor, so the override happens once for all instances.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonGreenMenuOnFail), new FrameworkPropertyMetadata(typeof(ToggleButtonGreenMenuOnFail)));
        }
    }
}

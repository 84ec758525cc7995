/*
 * A Button subclass whose single piece of code registers its own type as the default style key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonExport : Button
    {
        static ButtonExport()
        {
            // Without this, instances fall back to the standard Button style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonExport), new FrameworkPropertyMetadata(typeof(ButtonExport)));
        }
    }
}

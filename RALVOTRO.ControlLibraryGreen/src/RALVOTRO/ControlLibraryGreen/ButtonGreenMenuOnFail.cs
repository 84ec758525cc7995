/*
 * A Button subclass the theme can target separately; its only code sets its default style key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenMenuOnFail : Button
    {
        static ButtonGreenMenuOnFail()
        {
            // A Style set directly on an instance still overrides this default.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenMenuOnFail), new FrameworkPropertyMetadata(typeof(ButtonGreenMenuOnFail)));
        }
    }
}

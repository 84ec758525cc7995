/*
 * A plain Button subclass; its static constructor gives it a default style keyed by its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenBack : Button
    {
        static ButtonGreenBack()
        {
            // This runs once, before the type is first used.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenBack), new FrameworkPropertyMetadata(typeof(ButtonGreenBack)));
        }
    }
}

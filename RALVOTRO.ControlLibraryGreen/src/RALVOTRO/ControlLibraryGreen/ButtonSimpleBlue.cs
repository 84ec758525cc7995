/*
 * A Button subclass whose only purpose in code is letting its default style be resolved by its own
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonSimpleBlue : Button
    {
        static ButtonSimpleBlue()
        {
            // All behaviour comes from Button.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonSimpleBlue), new FrameworkPropertyMetadata(typeof(ButtonSimpleBlue)));
        }
    }
}

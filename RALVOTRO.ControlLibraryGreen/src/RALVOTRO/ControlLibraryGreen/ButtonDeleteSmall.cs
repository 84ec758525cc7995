/*
 * Adds no members to Button; its own type becomes the key for its default style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonDeleteSmall : Button
    {
        static ButtonDeleteSmall()
        {
            // The key is the Type object itself, so a matching theme style must target this type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonDeleteSmall), new FrameworkPropertyMetadata(typeof(ButtonDeleteSmall)));
        }
    }
}

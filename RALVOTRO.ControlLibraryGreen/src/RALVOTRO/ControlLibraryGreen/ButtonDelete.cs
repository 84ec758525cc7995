/*
 * A Button subclass that only redirects its default style lookup to a style keyed by its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonDelete : Button
    {
        static ButtonDelete()
        {
            // This runs once, before the first instance is created.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonDelete), new FrameworkPropertyMetadata(typeof(ButtonDelete)));
        }
    }
}

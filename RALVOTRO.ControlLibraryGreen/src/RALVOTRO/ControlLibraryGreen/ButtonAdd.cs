/*
 * A Button subclass with no added behaviour, whose look comes entirely from a style keyed by its
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonAdd : Button
    {
        static ButtonAdd()
        {
            // This runs once, before first use of the type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonAdd), new FrameworkPropertyMetadata(typeof(ButtonAdd)));
        }
    }
}

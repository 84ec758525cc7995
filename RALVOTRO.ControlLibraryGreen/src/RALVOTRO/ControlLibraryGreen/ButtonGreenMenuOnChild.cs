/*
 * A Button whose default style is looked up under this class rather than under Button; it adds
 * nothing else.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenMenuOnChild : Button
    {
        static ButtonGreenMenuOnChild()
        {
            // The static constructor makes sure this runs before any instance exists.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenMenuOnChild), new FrameworkPropertyMetadata(typeof(ButtonGreenMenuOnChild)));
        }
    }
}

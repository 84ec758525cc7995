/*
 * A Button subclass with no behaviour of its own; its appearance depends on a style keyed by this
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenMenuHowToFill : Button
    {
        static ButtonGreenMenuHowToFill()
        {
            // Clicks and commands still work through the inherited Button logic.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenMenuHowToFill), new FrameworkPropertyMetadata(typeof(ButtonGreenMenuHowToFill)));
        }
    }
}

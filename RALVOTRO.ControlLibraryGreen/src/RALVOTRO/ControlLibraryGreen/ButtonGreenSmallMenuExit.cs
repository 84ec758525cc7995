/*
 * A Button subclass with no behaviour of its own, styled through a default style keyed by this
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenSmallMenuExit : Button
    {
        static ButtonGreenSmallMenuExit()
        {
            // Overriding metadata here affects this type and its subclasses, not Button itself.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenSmallMenuExit), new FrameworkPropertyMetadata(typeof(ButtonGreenSmallMenuExit)));
        }
    }
}

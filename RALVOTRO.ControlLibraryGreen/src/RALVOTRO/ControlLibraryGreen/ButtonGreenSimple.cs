/*
 * Inherits all Button behaviour and only changes where its default style is looked up.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenSimple : Button
    {
        static ButtonGreenSimple()
        {
            // Without a matching style for this key, the control renders empty.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenSimple), new FrameworkPropertyMetadata(typeof(ButtonGreenSimple)));
        }
    }
}

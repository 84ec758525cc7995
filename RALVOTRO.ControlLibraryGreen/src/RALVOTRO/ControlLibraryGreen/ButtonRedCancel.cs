/*
 * Carries no logic; it is a Button whose default style is resolved by this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonRedCancel : Button
    {
        static ButtonRedCancel()
        {
            // This is done once, statically, because style keys belong to a type, not an instance.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonRedCancel), new FrameworkPropertyMetadata(typeof(ButtonRedCancel)));
        }
    }
}

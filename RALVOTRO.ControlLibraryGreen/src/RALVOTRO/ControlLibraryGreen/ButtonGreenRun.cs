/*
 * A Button subclass with no added members, styled separately through its type key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonGreenRun : Button
    {
        static ButtonGreenRun()
        {
            // Style lookup uses this Type object as the resource key.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGreenRun), new FrameworkPropertyMetadata(typeof(ButtonGreenRun)));
        }
    }
}

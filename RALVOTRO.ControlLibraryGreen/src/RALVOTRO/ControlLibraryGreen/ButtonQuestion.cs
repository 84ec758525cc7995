/*
 * A thin Button subclass with no properties or handlers, only its own default style key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonQuestion : Button
    {
        static ButtonQuestion()
        {
            // The key is the Type object, so the theme style must target this exact class.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonQuestion), new FrameworkPropertyMetadata(typeof(ButtonQuestion)));
        }
    }
}

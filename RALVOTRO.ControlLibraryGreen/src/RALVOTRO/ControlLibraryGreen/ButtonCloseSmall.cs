/*
 * A Button subclass used only for styling: nothing changes except the default style key, which
 * points at this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonCloseSmall : Button
    {
        static ButtonCloseSmall()
        {
            // Without this, the control renders with plain Button styling.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonCloseSmall), new FrameworkPropertyMetadata(typeof(ButtonCloseSmall)));
        }
    }
}

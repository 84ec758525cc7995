/*
 * A ToggleButton subclass, unchanged in behaviour, styled through a default style found under this
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ToggleButtonGreenMenuOnSelf : ToggleButton
    {
        static ToggleButtonGreenMenuOnSelf()
        {
            // If no style exists for this key, instances show no template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonGreenMenuOnSelf), new FrameworkPropertyMetadata(typeof(ToggleButtonGreenMenuOnSelf)));
        }
    }
}

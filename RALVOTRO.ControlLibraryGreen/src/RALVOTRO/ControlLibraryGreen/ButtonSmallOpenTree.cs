/*
 * A Button subclass that exposes two corner radius values for its template. It takes its default
 * style from a key equal to its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ButtonSmallOpenTree : Button
    {
        /// <summary>
        /// Defaults to zero radius. It is registered with plain PropertyMetadata, so a change
        /// triggers no layout or render pass by itself and takes effect only where the template or
        /// a style uses it.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusBackgroundProperty = DependencyProperty.Register("CornerRadiusBackground", typeof(CornerRadius), typeof(ButtonSmallOpenTree), new PropertyMetadata(new CornerRadius(0)));
        public CornerRadius CornerRadiusBackground { get { return (CornerRadius)GetValue(CornerRadiusBackgroundProperty); } set { SetValue(CornerRadiusBackgroundProperty, value); } }

        /// <summary>
        /// Bindings and XAML bypass this CLR wrapper, so logic added to the setter would not run
        /// for them.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusFrontProperty = DependencyProperty.Register("CornerRadiusFront", typeof(CornerRadius), typeof(ButtonSmallOpenTree), new PropertyMetadata(new CornerRadius(0)));
        public CornerRadius CornerRadiusFront { get { return (CornerRadius)GetValue(CornerRadiusFrontProperty); } set { SetValue(CornerRadiusFrontProperty, value); } }

        static ButtonSmallOpenTree()
        {
            // Without this, the Button style would be used.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonSmallOpenTree), new FrameworkPropertyMetadata(typeof(ButtonSmallOpenTree)));
        }
    }
}

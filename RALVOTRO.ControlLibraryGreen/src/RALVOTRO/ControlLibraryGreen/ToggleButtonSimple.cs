/*
 * A ToggleButton subclass that exposes corner radius and text layout settings as dependency
 * properties for its template, and looks up its default style by its own type. The class only
 * stores these values and reacts to no change, so they take effect only where the template or a
 * style binds them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ToggleButtonSimple : ToggleButton
    {
        /// <summary>
        /// A zero default means square corners until a style or an instance sets a radius.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusBackgroundProperty = DependencyProperty.Register("CornerRadiusBackground", typeof(CornerRadius), typeof(ToggleButtonSimple), new PropertyMetadata(new CornerRadius(0)));
        public CornerRadius CornerRadiusBackground { get { return (CornerRadius)GetValue(CornerRadiusBackgroundProperty); } set { SetValue(CornerRadiusBackgroundProperty, value); } }

        /// <summary>
        /// Plain PropertyMetadata has no AffectsMeasure or AffectsRender flags, so a change causes
        /// no layout pass by itself.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusFrontProperty = DependencyProperty.Register("CornerRadiusFront", typeof(CornerRadius), typeof(ToggleButtonSimple), new PropertyMetadata(new CornerRadius(0)));
        public CornerRadius CornerRadiusFront { get { return (CornerRadius)GetValue(CornerRadiusFrontProperty); } set { SetValue(CornerRadiusFrontProperty, value); } }

        /// <summary>
        /// Defaults to NoWrap; it only has an effect if the template passes it to a text element.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(ToggleButtonSimple), new PropertyMetadata(TextWrapping.NoWrap));
        public TextWrapping TextWrapping { get { return (TextWrapping)GetValue(TextWrappingProperty); } set { SetValue(TextWrappingProperty, value); } }

        /// <summary>
        /// Defaults to None, so no ellipsis is added when the template passes this value to a text
        /// element.
        /// </summary>
        public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register("TextTrimming", typeof(TextTrimming), typeof(ToggleButtonSimple), new PropertyMetadata(TextTrimming.None));
        public TextTrimming TextTrimming { get { return (TextTrimming)GetValue(TextTrimmingProperty); } set { SetValue(TextTrimmingProperty, value); } }

        static ToggleButtonSimple()
        {
            // Without this, the ToggleButton style would be used.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonSimple), new FrameworkPropertyMetadata(typeof(ToggleButtonSimple)));
        }
    }
}

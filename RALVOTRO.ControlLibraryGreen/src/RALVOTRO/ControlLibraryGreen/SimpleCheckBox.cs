/*
 * A CheckBox subclass that adds two corner radius values and a text value for its template, and
 * looks up its default style by its own type. No property has a change callback, so each matters
 * only where the template or a style binds it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RALVOTRO.ControlLibraryGreen
{
    public class SimpleCheckBox : CheckBox
    {
        /// <summary>
        /// Zero by default, which gives square corners unless a style or an instance sets a radius.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusBackgroundProperty = DependencyProperty.Register("CornerRadiusBackground", typeof(CornerRadius), typeof(SimpleCheckBox), new PropertyMetadata(new CornerRadius(0)));
        public CornerRadius CornerRadiusBackground { get { return (CornerRadius)GetValue(CornerRadiusBackgroundProperty); } set { SetValue(CornerRadiusBackgroundProperty, value); } }

        public static readonly DependencyProperty CornerRadiusFrontProperty = DependencyProperty.Register("CornerRadiusFront", typeof(CornerRadius), typeof(SimpleCheckBox), new PropertyMetadata(new CornerRadius(0)));
        public CornerRadius CornerRadiusFront { get { return (CornerRadius)GetValue(CornerRadiusFrontProperty); } set { SetValue(CornerRadiusFrontProperty, value); } }

        /// <summary>
        /// This is separate from the inherited Content property. Bindings skip this wrapper, so
        /// keep it a plain pass-through.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string, not null, so reading an unset value gives an empty string.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(SimpleCheckBox), new PropertyMetadata(string.Empty));

        static SimpleCheckBox()
        {
            // Points at a style keyed by this type instead of the CheckBox style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SimpleCheckBox), new FrameworkPropertyMetadata(typeof(SimpleCheckBox)));
        }
    }
}

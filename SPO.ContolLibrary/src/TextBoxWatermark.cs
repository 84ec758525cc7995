/*
 * A TextBox with a Watermark value and a WatermarkTemplate, both null by default, for its style to
 * display; the control adds no logic of its own.
 */
namespace SPO.ContolLibrary
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class TextBoxWatermark : TextBox
    {
        public static DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(Object), typeof(TextBoxWatermark), new UIPropertyMetadata(null));
        public static DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(TextBoxWatermark), new UIPropertyMetadata(null));

        static TextBoxWatermark()
        {
            // Makes WPF look up the style keyed by this type, which supplies the watermark
            // display.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxWatermark), new FrameworkPropertyMetadata(typeof(TextBoxWatermark)));
        }

        public Object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }
    }
}

/*
 * A DatePicker with a watermark, corner radius and display format. When focus leaves its inner
 * TextBoxWatermark, the typed text is copied into Text and parsed before the base handling runs. A
 * valid date is remembered. Invalid text is replaced by the last valid date, or by today,
 * formatted with DateFormatView. Empty text clears the selection.
 */
namespace SPO.ContolLibrary
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class DataPickerWatermark : DatePicker
    {
        public static DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(Object), typeof(DataPickerWatermark), new PropertyMetadata(null));
        public static DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(DataPickerWatermark), new PropertyMetadata(null));
        public static DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(DataPickerWatermark), new PropertyMetadata(new CornerRadius(0)));
        /// <summary>
        /// Default format writes a date as two-digit day, two-digit month and four-digit year,
        /// separated by dots.
        /// </summary>
        public static DependencyProperty DateFormatViewProperty = DependencyProperty.Register("DateFormatView", typeof(string), typeof(DataPickerWatermark), new PropertyMetadata("dd.MM.yyyy"));

        static DataPickerWatermark()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DataPickerWatermark), new FrameworkPropertyMetadata(typeof(DataPickerWatermark)));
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

        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)this.GetValue(CornerRadiusProperty);
            }

            set
            {
                this.SetValue(CornerRadiusProperty, value);
            }
        }

        public string DateFormatView
        {
            get
            {
                return (string)this.GetValue(DateFormatViewProperty);
            }

            set
            {
                this.SetValue(DateFormatViewProperty, value);
            }
        }

        private string inputText { get; set; }

        /// <summary>
        /// Last date that parsed successfully; used as the fallback for invalid input.
        /// </summary>
        private DateTime? previewDate { get; set; }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Parsing runs only when the element losing focus is a TextBoxWatermark; other focus
            // changes go straight to the base handling.
            TextBoxWatermark txt = e.OldFocus as TextBoxWatermark;
            if (txt != null)
            {
                this.inputText = txt.Text;
                this.Text = this.inputText;
                this.ParseDateInText();
            }

            // Base handling runs after the correction, so the picker works on the fixed Text.
            base.OnLostKeyboardFocus(e);
        }

        private bool ParseDateInText()
        {
            DateTime ValidDt;
            var ifParseError = false;
            if (!string.IsNullOrEmpty(this.inputText))
            {
                // TryParse uses the current culture, not DateFormatView, so a format other than
                // the display format can still be accepted.
                ifParseError = !DateTime.TryParse(this.inputText, out ValidDt);
                if (ifParseError)
                {
                    if (this.previewDate != null)
                    {
                        this.Text = this.previewDate.Value.ToString(this.DateFormatView);
                    }
                    else
                    {
                        this.Text = DateTime.Now.ToString(this.DateFormatView);
                    }
                }
                else
                {
                    this.previewDate = ValidDt;
                }
            }
            else
            {
                // Если строка парсинга пустая тогда очищаем выбор без ошибок
                if (string.IsNullOrEmpty(this.Text))
                {
                    this.SelectedDate = null;
                    this.DisplayDate = DateTime.Now;
                    this.previewDate = null;
                }
            }

            // True only when non-empty text failed to parse.
            return ifParseError;
        }
    }
}

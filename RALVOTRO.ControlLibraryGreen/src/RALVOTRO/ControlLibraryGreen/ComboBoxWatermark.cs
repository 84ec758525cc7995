/*
 * ComboBox with its own default style key and dependency properties for a watermark, colours,
 * error display, input limits and not-found text. Its code only stores these values and copies
 * ShowErrorTooltip into ToolTip when that property changes, so any further effect depends on
 * whatever reads them.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ComboBoxWatermark : ComboBox
    {
        #region Public Properties

        /// <summary>
        /// None of the brush properties below is read by this class's code; each defaults to null.
        /// </summary>
        public static readonly DependencyProperty ColorToggleButtonProperty =
            DependencyProperty.Register("ColorToggleButton", typeof(Brush), typeof(ComboBoxWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty OpacityToggleButtonProperty =
            DependencyProperty.Register("OpacityToggleButton", typeof(Brush), typeof(ComboBoxWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty BorderBrushEditTextProperty =
            DependencyProperty.Register("BorderBrushEditText", typeof(Brush), typeof(ComboBoxWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty ColorFrontEditTextProperty =
            DependencyProperty.Register("ColorFrontEditText", typeof(Brush), typeof(ComboBoxWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty ColorOpacityEditTextProperty =
            DependencyProperty.Register("ColorOpacityEditText", typeof(Brush), typeof(ComboBoxWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty IsShowErrorProperty =
            DependencyProperty.Register("IsShowError", typeof(bool), typeof(ComboBoxWatermark), new PropertyMetadata(false, IsShowErrorChanged));
        private static void IsShowErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }
        public bool IsShowError
        {
            get { return (bool)GetValue(IsShowErrorProperty); }
            set { SetValue(IsShowErrorProperty, value); }
        }
        /// <summary>
        /// The default is a fixed Russian message saying the field must not be empty; the callback
        /// runs only on a change, so ToolTip gets nothing until this property is set.
        /// </summary>
        public static readonly DependencyProperty ShowErrorTooltipProperty =
            DependencyProperty.Register("ShowErrorTooltip", typeof(object), typeof(ComboBoxWatermark), new UIPropertyMetadata("Поле не должно быть пустым", OnChangeTooltip));
        private static void OnChangeTooltip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var watermark = d as ComboBoxWatermark;
            // The as cast would give null, and the next line would throw, if the property were
            // set on another type.
            watermark.ToolTip = watermark.ShowErrorTooltip;
        }
        public object ShowErrorTooltip
        {
            get { return GetValue(ShowErrorTooltipProperty); }
            set { SetValue(ShowErrorTooltipProperty, value); }
        }
        public static readonly DependencyProperty CheckTextIsEmptyProperty =
           DependencyProperty.Register("CheckTextIsEmpty", typeof(bool), typeof(ComboBoxWatermark), new PropertyMetadata(false));
        public bool CheckTextIsEmpty
        {
            get { return (bool)GetValue(CheckTextIsEmptyProperty); }
            set { SetValue(CheckTextIsEmptyProperty, value); }
        }
        public static readonly DependencyProperty LimitPatternProperty =
                DependencyProperty.Register("LimitPattern", typeof(TextBoxValidPattern), typeof(ComboBoxWatermark), new PropertyMetadata(TextBoxValidPattern.None));
        public TextBoxValidPattern LimitPattern
        {
            get { return (TextBoxValidPattern)GetValue(LimitPatternProperty); }
            set { SetValue(LimitPatternProperty, value); }
        }
        public static readonly DependencyProperty IsFirstSymbolUpperProperty =
            DependencyProperty.Register("IsFirstSymbolUpper", typeof(bool), typeof(ComboBoxWatermark), new FrameworkPropertyMetadata(false));
        public bool IsFirstSymbolUpper
        {
            get { return (bool)GetValue(IsFirstSymbolUpperProperty); }
            set { SetValue(IsFirstSymbolUpperProperty, value); }
        }
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(object), typeof(ComboBoxWatermark), new UIPropertyMetadata(null));
        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }
        public static readonly DependencyProperty WatermarkTemplateProperty =
            DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(ComboBoxWatermark), new UIPropertyMetadata(null));
        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }
        /// <summary>
        /// The default is read from the library's resource string once, when the static field is
        /// initialised.
        /// </summary>
        public static readonly DependencyProperty NotFindResultTextProperty =
            DependencyProperty.Register("NotFindResultText", typeof(string), typeof(ComboBoxWatermark), new PropertyMetadata(ControlLibraryGreen.Properties.Resources.NotFindResultSearch));
        public string NotFindResultText
        {
            get { return (string)GetValue(NotFindResultTextProperty); }
            set { SetValue(NotFindResultTextProperty, value); }
        }
        /// <summary>
        /// Defaults to one below Int32.MaxValue, that is 2147483646; nothing in this class trims or
        /// rejects text by this value.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
           DependencyProperty.Register("MaxLength", typeof(int), typeof(ComboBoxWatermark), new FrameworkPropertyMetadata(Int32.MaxValue - 1));
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        /// <summary>
        /// This flag is separate from IsShowError, and like it, is only stored here.
        /// </summary>
        public static readonly DependencyProperty IsShowValidErrorProperty =
            DependencyProperty.Register("IsShowValidError", typeof(bool), typeof(ComboBoxWatermark), new FrameworkPropertyMetadata(false));
        public bool IsShowValidError
        {
            get { return (bool)GetValue(IsShowValidErrorProperty); }
            set { SetValue(IsShowValidErrorProperty, value); }
        }
        #endregion

        /// <summary>
        /// Makes WPF look up a style keyed by this type instead of the ComboBox style; without such
        /// a style the control has no template.
        /// </summary>
        static ComboBoxWatermark()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxWatermark), new FrameworkPropertyMetadata(typeof(ComboBoxWatermark)));
        }
    }
}

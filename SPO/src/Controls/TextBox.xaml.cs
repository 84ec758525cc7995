/*
 * A user control around an inner text box (TB_input) that reports whether its Text is non-blank.
 * The constructor binds IsValid to Text through RequiredTextConverter. Coercion links IsValid,
 * IsValidate and IsEnabled: validation is off while the control is disabled, and IsValid is forced
 * to true whenever validation is off. OnPropertyChanged re-runs these coercions when one of the
 * three changes. Text changes are passed on to the onTextChanged event and, when IsFirstCharUpper
 * is set, the first character is upper-cased with the caret kept in place.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace SPO.Controls
{
    public partial class textBox : UserControl
    {
        #region Check
        private class RequiredTextConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // A non-string source makes this cast throw; null passes the cast and counts as
                // blank.
                string text = (string)value;
                return !string.IsNullOrWhiteSpace(text);
            }
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Defaults to true, but the coerce callback turns it false while the control is disabled.
        /// </summary>
        public static readonly DependencyProperty IsValidateProperty = DependencyProperty.Register("IsValidate", typeof(Boolean), typeof(textBox), new PropertyMetadata(true, null, OnIsValidateCoersing));
        /// <summary>
        /// The base value comes from the Text binding set up in the constructor; the coerce
        /// callback may replace it with true.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(Boolean), typeof(textBox), new PropertyMetadata(false, null, OnIsValidCoersing));
        private static CultureInfo cultureInfo;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsValidProperty)
            {
                this.CoerceValue(IsValidateProperty);
                return;
            }
            if (e.Property == IsValidateProperty)
            {
                this.CoerceValue(IsValidProperty);
                return;
            }
            // Disabling the control triggers a chain: IsValidate is coerced to false, its change
            // then re-coerces IsValid, and IsValid ends up true.
            if (e.Property == IsEnabledProperty)
            {
                this.CoerceValue(IsValidateProperty);
            }
        }
        private static object OnIsValidateCoersing(DependencyObject d, object baseValue)
        {
            Boolean flag = (Boolean)baseValue;
            // The base value is kept, so re-enabling restores it. Example: IsValidate set true on
            // a disabled control reads false, and reads true again once the control is enabled.
            return flag && (Boolean)d.GetValue(IsEnabledProperty);
        }
        private static object OnIsValidCoersing(DependencyObject d, object baseValue)
        {
            textBox u = (textBox)d;
            // Reads the already-coerced IsValidate, so IsValid is true whenever the control is
            // disabled or checking is switched off.
            if (u.IsValidate)
            {
                return baseValue;
            }
            return true;
        }
        /// <summary>
        ///     признак того, что нужно осуществлять проверку данных
        /// </summary>
        public Boolean IsValidate
        {
            get { return (Boolean)GetValue(IsValidateProperty); }
            set { SetValue(IsValidateProperty, value); }
        }
        public Boolean IsValid
        {
            get { return (Boolean)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
        #endregion
        public event EventHandler<TextChangedEventArgs> onTextChanged;

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            if (onTextChanged != null)
            {
                onTextChanged(this, e);
            }
            // Runs after subscribers have been notified, so they receive the change before any
            // case correction.
            if (IsFirstCharUpper)
            {
                SetFirstCharUpper();
            }

        }
        public event TextCompositionEventHandler onPreviewTextInput;

        public static DependencyProperty NumberFormatViewProperty = DependencyProperty.Register("NumberFormatView", typeof(NumberFormat),
            typeof(textBox), new PropertyMetadata(NumberFormat.None));
        public NumberFormat NumberFormatView
        {
            get { return (NumberFormat)GetValue(NumberFormatViewProperty); }
            set { SetValue(NumberFormatViewProperty, value); }
        }

        public new static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(textBox), new PropertyMetadata(null));

        public new string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        public static DependencyProperty IsFirstCharUpperProperty = DependencyProperty.Register("IsFirstCharUpper", typeof(bool),
            typeof(textBox), new PropertyMetadata(false));

        public bool IsFirstCharUpper
        {
            get { return (bool)GetValue(IsFirstCharUpperProperty); }
            set { SetValue(IsFirstCharUpperProperty, value); }
        }

        public textBox()
        {
            this.InitializeComponent();
            // Bindings in the control's markup resolve against the control's own properties, such
            // as Text.
            this.DataContext = this;
            // The field is static, so each new instance overwrites the one shared culture.
            cultureInfo = CultureInfo.CreateSpecificCulture("ru-RU");
            // A one-way binding from this control's Text supplies IsValid's base value,
            // re-evaluated on every Text change.
            this.SetBinding(
                IsValidProperty,
                new Binding()
                {
                    Converter = new RequiredTextConverter(),
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Path = new PropertyPath("Text"),
                    Source = this
                });

        }

        public Boolean IsReadOnly
        {
            get
            {
                return TB_input.IsReadOnly;
            }
            set
            {
                TB_input.IsReadOnly = value;
            }
        }

        /// <summary>
        /// An inverted view of IsValidate; setting it writes the base value, which coercion can
        /// still force to false while the control is disabled.
        /// </summary>
        public Boolean CheckOff { get { return (!IsValidate); }   set { IsValidate = !(value); } } 
                          
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {            
            if (onPreviewTextInput != null)
            {
                onPreviewTextInput(sender, e);
            }

        }


        public int MaxLength
        {
            get
            {
                return TB_input.MaxLength;
            }
            set
            {
                TB_input.MaxLength = value;
            }
        }     
        /// <summary>
        /// Uses IsNullOrEmpty, so whitespace-only text gives false here, while the converter behind
        /// IsValid counts such text as blank.
        /// </summary>
        public Boolean IsShowError { get { return !CheckOff && this.IsEnabled && (string.IsNullOrEmpty(Text)); } }


        private void SetFirstCharUpper()
        {
            // Text is only rewritten when the first character is not already upper case; the caret
            // index is saved and put back because assigning Text would otherwise reset it.
            if (!string.IsNullOrEmpty(TB_input.Text))
                if (TB_input.Text[0] != char.ToUpper(TB_input.Text[0]))
                {
                    var caretIndex = TB_input.CaretIndex;
                    TB_input.Text = StringHelper.GetFirstSymbolUpper(TB_input.Text);
                    TB_input.CaretIndex = caretIndex;
                }
        }
    }
}

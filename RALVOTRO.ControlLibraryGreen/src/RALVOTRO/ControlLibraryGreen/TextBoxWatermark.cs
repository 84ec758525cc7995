/*
 * A TextBox that limits what can be typed or pasted according to LimitPattern, can force its text
 * through a MaskedTextProvider mask, and can group the digits of numbers with non-breaking spaces.
 * Typed text goes through OnPreviewTextInput either to the OnCheck helpers, where true means
 * reject, or to ReplaceSimbolMasked and CustomInput, which rebuild Text themselves and mark the
 * input handled. Pastes get the same checks in OnPasteHandler, and deletions under a mask are done
 * in OnPreviewKeyDown. Every Text value passes through CoerceText. CustomInput hands formatted
 * text to CoerceText through StringFormatTemp and the one-shot StringFormateInput flag. Mask
 * providers are rebuilt from the current Text on each use, and none is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Windows.Markup;
using System.ComponentModel;

namespace RALVOTRO.ControlLibraryGreen
{
    public class TextBoxWatermark : TextBox
    {
        /// <summary>
        /// The whole-string patterns are anchored with ^ and $ and repeat with *, so they also
        /// match an empty string. Their helpers negate the match, so a true result means the input
        /// is rejected.
        /// </summary>
        private static string patternOnlyRusChar = @"^([а-я]|[А-Я]|Ё|ё|-|\\|\/)*$";
        private static string patternOnlyRusCharDigit = @"^([0-9]|[а-я]|[А-Я]|Ё|ё||-|\.|\,|\\|\/|\s)*$";
        private static string patternOnlyRusEngChar = @"^([а-я]|[А-Я]|[a-z]|[A-Z]|Ё|ё||-|\\|\/)*$";
        private static string patternOnlyRusEngCharDigit = @"^([0-9]|[а-я]|[А-Я]|[a-z]|[A-Z]|Ё|ё||-|\\|\/|\s)*$";
        /// <summary>
        /// This pattern has no anchors, so it matches when the input holds at least one digit
        /// anywhere. OnCheckIsNumOnly adds long.TryParse to check the whole string.
        /// </summary>
        private static string patternOnlyNum = @"([0-9])";
        private static string patternOnlyFraction = @"^([0-9]|\/|\,|\.)*$";
        private static string patternOnlyFloat = @"^([0-9]|\,|\.)*$";
        private static string patternOnlyDate = @"^([0-9]|\.)*$";
        private static string patternSNILS = @"^\d{3}-\d{3}-\d{3}-\d{2}$";
        private static string patternOnlyDoubleAndSymbol = @"^([0-9]|\,|\.|\/|\%|\\)*$";
        /// <summary>
        /// Setting Mask runs MaskChanged, which re-coerces Text so the current text is laid out
        /// again under the new mask.
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(string), typeof(TextBoxWatermark),
            new FrameworkPropertyMetadata(MaskChanged));

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(Object), typeof(TextBoxWatermark), new UIPropertyMetadata(null));

        public static readonly DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register(
            "WatermarkTemplate", typeof(DataTemplate), typeof(TextBoxWatermark), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ColorOpacityProperty = DependencyProperty.Register(
             "ColorOpacity", typeof(Brush), typeof(TextBoxWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty PaddingWatermarkProperty = DependencyProperty.Register(
            "PaddingWatermark", typeof(Thickness), typeof(TextBoxWatermark), new PropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty IsShowErrorProperty = DependencyProperty.Register("IsShowError", typeof(bool), typeof(TextBoxWatermark),
            new PropertyMetadata(false, IsShowErrorChanged));

        public static readonly DependencyProperty IsShowValidErrorProperty = DependencyProperty.Register("IsShowValidError", typeof(bool), typeof(TextBoxWatermark),
            new PropertyMetadata(false, IsShowValidErrorChanged));

        /// <summary>
        /// A property-changed callback does not run for the default message. ToolTip is therefore
        /// only set once ShowErrorTooltip is assigned a value.
        /// </summary>
        public static readonly DependencyProperty ShowErrorTooltipProperty = DependencyProperty.Register(
            "ShowErrorTooltip", typeof(Object), typeof(TextBoxWatermark), new UIPropertyMetadata("Поле не должно быть пустым", OnChangeTooltip));

        public static readonly DependencyProperty CheckTextIsEmptyProperty = DependencyProperty.Register("CheckTextIsEmpty", typeof(bool), typeof(TextBoxWatermark),
            new PropertyMetadata(false));

        public static readonly DependencyProperty LimitPatternProperty = DependencyProperty.Register("LimitPattern", typeof(TextBoxValidPattern), typeof(TextBoxWatermark),
            new PropertyMetadata(TextBoxValidPattern.None));

        public static readonly DependencyProperty IsFirstSymbolUpperProperty = DependencyProperty.Register("IsFirstSymbolUpper", typeof(bool), typeof(TextBoxWatermark),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Looks up the template part on each access. The result is null until a template is
        /// applied, or if the template has no ScrollViewer named PART_ContentHost.
        /// </summary>
        private ScrollViewer content
        {
            get { return this.GetTemplateChild("PART_ContentHost") as ScrollViewer; }
        }
        /// <summary>
        /// Hooks paste filtering for this instance. StringFormatTemp is seeded with "0,0" so the
        /// formatting handoff starts from a valid number if it is ever read before CustomInput sets
        /// it.
        /// </summary>
        public TextBoxWatermark()
        {
            DataObject.AddPastingHandler(this, OnPasteHandler);

            StringFormateInput = false;
            StringFormatTemp = "0,0";
        }

        /// <summary>
        /// Checks pasted text with the same helper that LimitPattern selects for typing. A true
        /// result cancels the whole paste, so rejected text is never pasted in part.
        /// </summary>
        private void OnPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            bool flag = false;
            string text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            // Clipboard data that is not text gives null here. Null or whitespace-only text lets
            // the paste go through without a check.
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            switch (LimitPattern)
            {
                case TextBoxValidPattern.OnlyRusChar:
                    flag = OnCheckIsRusCharOnly(text);
                    break;
                case TextBoxValidPattern.OnlyRusCharDigit:
                    flag = OnCheckIsRusCharDigitOnly(text);
                    break;
                case TextBoxValidPattern.OnlyRusEngChar:
                    flag = OnCheckIsRusEngCharOnly(text);
                    break;
                case TextBoxValidPattern.OnlyRusEngCharDigit:
                    flag = OnCheckIsRusEngCharDigitOnly(text);
                    break;
                case TextBoxValidPattern.OnlyNum:
                    flag = OnCheckIsNumOnly(text);
                    break;
                // OnlyNumWoSpace uses the same numeric check as OnlyNum. Its extra rule, blocking
                // the Space key, is in OnPreviewKeyDown.
                case TextBoxValidPattern.OnlyNumWoSpace:
                    flag = OnCheckIsNumOnly(text);
                    break;
                case TextBoxValidPattern.OnlyDouble:
                    flag = OnCheckIsDoubleOnly(text);
                    break;
                case TextBoxValidPattern.OnlyDecimal:
                    flag = OnCheckIsDecimalOnly(text);
                    break;
                case TextBoxValidPattern.OnlyFraction:
                    flag = OnCheckIsFractionOnly(text);
                    break;
                case TextBoxValidPattern.OnlyDate:
                    flag = OnCheckDateOnly(text);
                    break;
                case TextBoxValidPattern.OnlySNILS:
                    flag = OnCheckOnlySNILS(text);
                    // SNILS text that fails the mask check is not dropped when a mask exists. It
                    // is fed into a fresh provider, written to Text with the caret kept, and the
                    // paste is still cancelled because the text is already in place.
                    if (!flag && !string.IsNullOrWhiteSpace(Mask))
                    {
                        MaskedTextProvider mProvider = new MaskedTextProvider(Mask);
                        mProvider.Set(text);
                        RefreshText(mProvider, CaretIndex);
                        flag = true;
                    }
                    break;
                case TextBoxValidPattern.OnlyDoubleAndSymbol:
                    flag = OnCheckOnlyOnlyDoubleAndSymbol(text);
                    break;
                case TextBoxValidPattern.None:                    
                    break;
                default:
                    break;
            }

            if (flag)
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Points the default style key at this type so the control picks up its own theme style.
        /// It also replaces Text metadata so every assigned Text value runs through CoerceText.
        /// </summary>
        static TextBoxWatermark()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxWatermark), new FrameworkPropertyMetadata(typeof(TextBoxWatermark)));
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata();
            metadata.CoerceValueCallback = CoerceText;
            TextProperty.OverrideMetadata(typeof(TextBoxWatermark), metadata);
        }

        /// <summary>
        /// The rules are tried in a fixed order: a non-blank Mask wins, then IsFirstSymbolUpper,
        /// then a pending CustomInput result. Otherwise the value passes through unchanged.
        /// </summary>
        private static object CoerceText(DependencyObject d, object baseValue)
        {
            TextBoxWatermark control = (TextBoxWatermark)d;
            if (!string.IsNullOrWhiteSpace(control.Mask))
            {
                var maskProvider = new MaskedTextProvider(control.Mask);
                // A null base value is set into the mask as an empty string. The display string
                // then shows only literals and prompt characters.
                maskProvider.Set((string)baseValue ?? string.Empty);
                return maskProvider.ToDisplayString();
            }
            else if (control.IsFirstSymbolUpper)
            {
                return FirstSymbolUpper((string)baseValue);
            }
            else if(control.StringFormateInput)
            {
                // The flag is cleared before returning. Only the single coercion triggered by
                // CustomInput takes StringFormatTemp, and later coercions see baseValue again.
                control.StringFormateInput = false;
                return control.StringFormatTemp;
            }

            return baseValue;
        }

        /// <summary>
        /// Capitalises the first character and lowercases the rest using the current culture, so
        /// "иВАНОВ" becomes "Иванов". Null or empty input returns an empty string.
        /// </summary>
        public static string FirstSymbolUpper(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            return char.ToUpper(text[0]) + text.Substring(1).ToLower();
        }

        private static void MaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(TextProperty);
        }

        /// <summary>
        /// Each call builds a new provider from Mask and the current Text. Edits made on it only
        /// reach the box through RefreshText.
        /// </summary>
        private MaskedTextProvider GetMaskProvider()
        {
            //Задаешь маску
            MaskedTextProvider mProvider = new MaskedTextProvider(Mask);
            mProvider.Set(Text);
            return mProvider;
        }

        /// <summary>
        /// Text is assigned first because replacing it moves the caret. The remembered position is
        /// restored afterwards.
        /// </summary>
        private void RefreshText(MaskedTextProvider mProvider, int pos)
        {
            //Заполняешь данными по маске Text
            Text = mProvider.ToDisplayString();
            //Коретку перемещаешь позицию которую запомнил до вызова метода
            SelectionStart = pos;
        }

        /// <summary>
        /// Возвращает значение показывающее полностью ли заполнена маска ввода
        /// </summary>
        public bool MaskCompleted
        {
            // Builds a provider from the current Text on every read. The answer therefore always
            // reflects what is displayed now.
            get
            {
                MaskedTextProvider rm = GetMaskProvider();
                return rm.MaskCompleted;
            }
        }

        /// <summary>
        /// Отправляемя в искомую позицию
        /// </summary>
        private int SkipToEditableCharacter(int startPos)
        {
            // FindEditPositionFrom with true searches forward for the first editable slot at or
            // after startPos. With mask "00.00.0000" and startPos 2 (the dot), it returns 3.
            MaskedTextProvider rm = GetMaskProvider();
            //Метод ищем позицию начиная с искомой
            int i = rm.FindEditPositionFrom(startPos, true);

            // When no editable slot follows, the search gives -1 and the caret stays at startPos.
            if (i == -1)
                return startPos;
            else
                return i;
        }

        /// <summary>
        /// Gets/sets a mask to be used by the control.
        /// </summary>
        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        /// <summary>
        /// Gets/sets watermark
        /// </summary>        
        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Gets/sets watermark datatemplate
        /// </summary>
        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }

        /// <summary>
        /// Цвет непрозрачности
        /// </summary>
        public Brush ColorOpacity
        {
            get { return (Brush)GetValue(ColorOpacityProperty); }
            set { SetValue(ColorOpacityProperty, value); }
        }

        /// <summary>
        /// Размер отступа внутриконтрола
        /// </summary>
        public Thickness PaddingWatermark
        {
            get { return (Thickness)GetValue(PaddingWatermarkProperty); }
            set { SetValue(PaddingWatermarkProperty, value); }
        }

        /// <summary>
        /// Показывать ли ошибку
        /// </summary>
        private static void IsShowErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Показывать ли ошибку
        /// </summary>
        public bool IsShowError
        {
            get { return (bool)GetValue(IsShowErrorProperty); }
            set { SetValue(IsShowErrorProperty, value); }
        }

        /// <summary>
        /// Показывать ли ошибку
        /// </summary>
        private static void IsShowValidErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Показывать ли ошибку
        /// </summary>
        public bool IsShowValidError
        {
            get { return (bool)GetValue(IsShowValidErrorProperty); }
            set { SetValue(IsShowValidErrorProperty, value); }
        }

        /// <summary>
        /// Валидация на тулчтип для подсказок
        /// </summary>   
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnChangeTooltip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Copies the error message into ToolTip, then enables or disables the tooltip service
            // to match.
            var textSearch = d as TextBoxWatermark;
            textSearch.ToolTip = textSearch.ShowErrorTooltip;
            textSearch.CheckToolTip();
        }

        /// <summary>
        /// Валидация на тулчтип для подсказок
        /// </summary>        
        public void CheckToolTip()
        {
            // Only a string ToolTip counts. A blank string, or a ToolTip of any other type, turns
            // tooltips off.
            var message = ToolTip as string;
            if (string.IsNullOrWhiteSpace(message))
            {
                ToolTipService.SetIsEnabled(this, false);
            }
            else
            {
                ToolTipService.SetIsEnabled(this, true);
            }
        }

        /// <summary>
        /// Текст подсказки об ошибке
        /// </summary>
        public object ShowErrorTooltip
        {
            get { return GetValue(ShowErrorTooltipProperty); }
            set { SetValue(ShowErrorTooltipProperty, value); }
        }

        /// <summary>
        /// Не заполнено ли поле
        /// </summary>
        public bool CheckTextIsEmpty
        {
            get { return (bool)GetValue(CheckTextIsEmptyProperty); }
            set { SetValue(CheckTextIsEmptyProperty, value); }
        }

        /// <summary>
        /// Ограничиватель ввода
        /// </summary>
        public TextBoxValidPattern LimitPattern
        {
            get { return (TextBoxValidPattern)GetValue(LimitPatternProperty); }
            set { SetValue(LimitPatternProperty, value); }
        }


        /// <summary>
        /// Первая буква заглавная
        /// </summary>
        public bool IsFirstSymbolUpper
        {
            get { return (bool)this.GetValue(IsFirstSymbolUpperProperty); }
            set { this.SetValue(IsFirstSymbolUpperProperty, value); }
        }

        /// <summary>
        /// Holds the formatted number that CustomInput prepares for CoerceText to return.
        /// </summary>
        internal string StringFormatTemp
        {
            get; set;
        }

        /// <summary>
        /// A one-shot flag. CustomInput sets it before calling CoerceValue, and CoerceText clears
        /// it after returning StringFormatTemp.
        /// </summary>
        internal bool StringFormateInput
        {
            get; set;
        }

        /// <summary>
		/// Реализется исключение вводимых символов
		/// </summary>		
		/// <param name="e"></param>
		protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Setting e.Handled to true stops the TextBox from inserting the typed text. For the
            // plain-check patterns, that happens exactly when the helper rejects the text.
            switch (LimitPattern)
            {
                case TextBoxValidPattern.OnlyRusChar:
                    e.Handled = OnCheckIsRusCharOnly(e.Text);
                    break;
                case TextBoxValidPattern.OnlyRusCharDigit:
                    e.Handled = OnCheckIsRusCharDigitOnly(e.Text);
                    break;
                case TextBoxValidPattern.OnlyRusEngChar:
                    e.Handled = OnCheckIsRusEngCharOnly(e.Text);
                    break;
                case TextBoxValidPattern.OnlyRusEngCharDigit:
                    e.Handled = OnCheckIsRusEngCharDigitOnly(e.Text);
                    break;
                case TextBoxValidPattern.OnlyNum:
                    e.Handled = OnCheckIsNumOnly(e.Text);
                    break;
                case TextBoxValidPattern.OnlyNumWoSpace:
                    e.Handled = OnCheckIsNumOnly(e.Text);
                    break;
                // For single typed characters only digits pass here, since a lone ',' or '.' does
                // not parse as a number. An accepted digit is placed by CustomInput, which keeps
                // the digit grouping.
                case TextBoxValidPattern.OnlyDouble:
                    e.Handled = OnCheckIsDecimalOnly(e.Text);
                    if (!e.Handled)
                    {
                        CustomInput(e);

                        // CustomInput has already changed Text, so the input is marked handled to
                        // stop the TextBox from inserting the character a second time.
                        e.Handled = true;
                    }
                    break;
                case TextBoxValidPattern.OnlyDecimal:
                    e.Handled = OnCheckIsDecimalOnly(e.Text);
                    if (!e.Handled)
                    {
                        CustomInput(e);

                        e.Handled = true;
                    }
                    break;
                case TextBoxValidPattern.OnlyFraction:
                    e.Handled = OnCheckIsFractionOnly(e.Text);
                    break;
                case TextBoxValidPattern.OnlyDate:
                    // With no Mask set, ReplaceSimbolMasked does nothing and date or SNILS input
                    // is passed on unchecked.
                    ReplaceSimbolMasked(e);
                    break;

                case TextBoxValidPattern.OnlySNILS:
                    ReplaceSimbolMasked(e);
                    break;
                case TextBoxValidPattern.OnlyDoubleAndSymbol:
                    e.Handled = OnCheckOnlyOnlyDoubleAndSymbol(e.Text);
                    break;
                case TextBoxValidPattern.None:
                    break;
                default:
                    break;
            }
            // The base handler still runs, but any Handled flag set above keeps the TextBox from
            // inserting the text itself.
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Places one typed character into the mask at the caret and redraws the text. The input is
        /// then marked handled, so the TextBox never inserts it directly.
        /// </summary>
        private void ReplaceSimbolMasked(TextCompositionEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Mask))
            {
                //Задаешь маску
                MaskedTextProvider mProvider = GetMaskProvider();

                //Запоминаешь текущую позицию
                int pos = SelectionStart;

                // With the caret at or past the end of the text, nothing is inserted. The text is
                // still redrawn and the input is swallowed.
                if (pos < Text.Length)
                {
                    //Отправляешь коретку к первому редактируемому символу
                    pos = SkipToEditableCharacter(pos);
                    //Если хочешь вернуть нажатие INSERT
                    if (Keyboard.IsKeyToggled(Key.Insert))
                    {
                        if (mProvider.Replace(e.Text, pos))
                        {
                            pos++;
                        }
                    }
                    else
                    {
                        if (mProvider.InsertAt(e.Text, pos))
                            pos++;
                    }

                    //И не забудь все сместить на следующий редактируемый символ
                    pos = SkipToEditableCharacter(pos);
                }

                RefreshText(mProvider, pos);
                //Предотвращаешь дальнейшую обработку двойного нажатия
                e.Handled = true;
            }
        }

        /// <summary>
        /// Inserts a digit into a number shown with digit grouping. Nothing is inserted unless the
        /// result fits MaxLength; a MaxLength of 0 means no limit.
        /// </summary>
        private void CustomInput(TextCompositionEventArgs e)
        {
            // MaxLength counts the separator and any grouping spaces already in Text. A MaxLength
            // of 0 means no limit.
            if (MaxLength == 0 || this.Text.Length + e.Text.Length <= MaxLength)
            {
                // The separator is a ',' that is not at position 0, or else a '.'. With neither,
                // index is -1 and only the last two branches can apply.
                int index = this.Text.IndexOf(',') > 0 ? this.Text.IndexOf(',') : this.Text.IndexOf('.');
                var selectionStart = this.SelectionStart;

                if (SelectionStart < index)
                {
                    // A "0" typed at position 0 of the integer part is ignored. Since the caller
                    // still marks the input handled, no leading zero appears.
                    if (e.Text != "0" || selectionStart != 0)
                    {
                        // An integer part that is just "0" is dropped before the new digit goes
                        // in: "0,5" with the caret at 0 and a typed 7 gives "7,5".
                        if (index == 1 && this.Text[0] == '0')
                        {
                            StringFormatTemp = this.Text.Substring(1).Insert(this.SelectionStart, e.Text);
                        }
                        else
                        {
                            StringFormatTemp = this.Text.Insert(this.SelectionStart, e.Text);
                        }
                        
                        // The length before grouping is kept so the caret can be moved by the
                        // number of grouping spaces added or removed.
                        var temp = StringFormatTemp.Length;
                        StringFormatTemp = FormatStringNumber(StringFormatTemp);
                        StringFormateInput = true;
                        // The flag must be set before this call. CoerceText then returns
                        // StringFormatTemp instead of the current Text.
                        this.CoerceValue(TextProperty);
                        selectionStart = selectionStart + 1;
                        // Example: "123,0" with the caret at 1 and a typed 4 gives "1423,0" (6
                        // characters), formatted as "1 423,0" (7). The caret becomes 1+1+1 = 3,
                        // right after the 4. A negative result is clamped to 0.
                        selectionStart = selectionStart + (StringFormatTemp.Length - temp) > 0 ? selectionStart + (StringFormatTemp.Length - temp) : 0;
                    }
                }
                else if (this.SelectionStart == index)
                {
                    // With the caret on the separator of "0,5" and a typed 7, the insert gives
                    // "07,5". Dropping the leading zero leaves "7,5", and the caret ends at 1,
                    // just after the 7.
                    if (index == 1 && this.Text[0] == '0')
                    {
                        StringFormatTemp = this.Text.Insert(this.SelectionStart, e.Text).Substring(1);
                        selectionStart = selectionStart - 1;
                    }
                    else
                    {
                        StringFormatTemp = this.Text.Insert(this.SelectionStart, e.Text);
                    }

                    var temp = StringFormatTemp.Length;

                    StringFormatTemp = FormatStringNumber(StringFormatTemp);
                    StringFormateInput = true;
                    this.CoerceValue(TextProperty);
                    selectionStart = selectionStart + 1;
                    selectionStart = selectionStart + (StringFormatTemp.Length - temp) > 0 ? selectionStart + (StringFormatTemp.Length - temp) : 0;
                }
                else if (SelectionStart < this.Text.Length)
                {
                    // With exactly one fractional digit and the caret on a '0', the new digit
                    // replaces that zero. The string is cut back to its old length: "12,0" with
                    // the caret at 3 and a typed 5 gives "12,50", then "12,5".
                    if (index == this.Text.Length - 2 && this.Text[selectionStart] == '0')
                    {
                        this.Text = this.Text.Insert(this.SelectionStart, e.Text).Remove(this.Text.Length);
                    }
                    else
                    {
                        this.Text = this.Text.Insert(this.SelectionStart, e.Text);
                    }

                    selectionStart = selectionStart + 1;
                }
                else if(this.SelectionStart == this.Text.Length)
                {
                    // Fractional digits are appended as typed. The grouping is only rebuilt for
                    // changes to the integer part.
                    this.Text = this.Text + e.Text;
                    selectionStart = selectionStart + 1;
                }

                // Assigning Text or re-coercing moves the caret, so the position computed above is
                // written back last.
                this.SelectionStart = selectionStart;
            }
        }

        /// <summary>
        /// Strips existing non-breaking spaces, then regroups the integer part in threes. The
        /// separator is found the same way as in CustomInput, and the input must contain one; with
        /// none, index is -1 and Substring throws.
        /// </summary>
        private string FormatStringNumber(string str)
        {
            str = str.Replace(((char)160).ToString(), "");

            int index = str.IndexOf(',') > 0 ? str.IndexOf(',') : str.IndexOf('.');

            string validStr = str.Substring(index);
            string subStr = str.Substring(0, index);

            // Inserting from the right keeps the earlier offsets valid. For "1234567", i=4 gives
            // "1234 567" and i=1 gives "1 234 567". A three-digit part gets no separator.
            for (int i = subStr.Length - 3; i > 0; i = i - 3)
                subStr = subStr.Insert(i, ((char)160).ToString());

            return subStr + validStr;
        }

        /// <summary>
        /// Обработчик клавишь
        /// </summary>        
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The base handler runs first. Masked Delete and Backspace are then handled here on
            // the text it leaves.
            base.OnPreviewKeyDown(e);

            if (!string.IsNullOrWhiteSpace(Mask))
            {
                //Задаешь маску
                MaskedTextProvider mProvider = GetMaskProvider();

                //Запоминаешь текущую позицию
                int pos = SelectionStart;

                //Ищешь позицию с которой хочешь удалить
                int end = (SelectionLength == 0) ? pos : SelectionLength + pos - 1;

                // Delete is only taken over when the caret is inside the text. At the end it falls
                // through to the TextBox.
                if (e.Key == Key.Delete && pos < Text.Length)
                {
                    if (mProvider.RemoveAt(pos, end))
                    {
                        RefreshText(mProvider, pos);
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    // Backspace with no selection removes the character before the caret and moves
                    // the caret there. With a selection, it removes the selected range instead.
                    if (pos > 0 && pos == end && SelectionLength == 0)
                    {
                        pos -= 1;
                        end = pos;
                        if (mProvider.RemoveAt(pos, end))
                        {
                            RefreshText(mProvider, pos);
                        }
                    }
                    else if (SelectionLength > 0 && pos <= end)
                    {
                        if (mProvider.RemoveAt(pos, end))
                        {
                            RefreshText(mProvider, pos);
                        }
                    }
                    // Backspace is always marked handled under a mask, so the TextBox's own
                    // deletion does not run on top of the masked one, even when nothing was
                    // removed.
                    e.Handled = true;
                }
            }

            // Blocks the Space key itself for OnlyNumWoSpace, in addition to the text-input check.
            if (this.LimitPattern == TextBoxValidPattern.OnlyNumWoSpace && e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private int RemoveSelectedText(int pos, int razdelIndex)
        {
            if (this.SelectionLength == this.Text.Length)
            {
                this.Text = "0,0";
            }
            else
            {

                if (pos + this.SelectionLength <= razdelIndex)
                {
                    if (this.SelectionLength == razdelIndex)
                    {
                        this.Text = "0" + this.Text.Substring(razdelIndex);
                    }
                    else
                    {
                        this.Text = Text.Remove(pos, this.SelectionLength).Replace("  ", " ").Trim();
                    }

                    this.SelectionLength = 0;
                }

                if (pos >= razdelIndex)
                {
                    var selectL = this.SelectionLength;
                    if (pos == razdelIndex)
                    {
                        pos++;
                        selectL--;
                    }

                    if (pos + selectL == this.Text.Length)
                    {
                        if (pos == razdelIndex + 1)
                        {
                            this.Text = this.Text.Substring(0, razdelIndex) + ",0";
                        }
                        else
                        {
                            this.Text = this.Text.Substring(0, pos);
                        }
                    }
                    else
                    {
                        for (int i = pos; i < pos + selectL; i++)
                        {
                            this.Text = this.Text.Remove(i, 1);
                            this.Text = this.Text.Insert(i, "0");
                        }

                        for (int i = Text.Length - 1; i > razdelIndex + 1; i--)
                        {
                            if (this.Text[i] != '0')
                                break;

                            this.Text = this.Text.Remove(i);
                        }
                    }
                }


                if (pos < razdelIndex && pos + this.SelectionLength > razdelIndex)
                {

                    if (pos + this.SelectionLength - 1 == Text.Length)
                    {
                        this.Text = this.Text.Substring(0, pos);
                    }
                    else
                    {
                        string text = Text.Substring(pos + this.SelectionLength);

                        if (pos + this.SelectionLength - 1 - razdelIndex > 0)
                        {
                            for (int i = razdelIndex + 1; i < pos + this.SelectionLength; i++)
                            {
                                text = text.Insert(0, "0");
                            }

                            for (int i = text.Length - 1; i > 0; i--)
                            {
                                if (text[i] != '0')
                                    break;

                                text = text.Remove(i);
                            }
                        }

                        this.Text = (this.Text.Substring(0, pos) != "" ? this.Text.Substring(0, pos) : "0") + (this.Text.Contains('.') ? '.' : ',') + (text.Length > 0 ? text : "0");
                        this.SelectionLength = 0;
                    }
                }
            }
            return pos;
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>
        /// <returns></returns>
        private bool OnCheckIsRusCharOnly(string p)
        {
            // Like every OnCheck helper, this returns true when the input must be rejected.
            return !Regex.Match(p, patternOnlyRusChar).Success;
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckIsNumOnly(string p)
        {
            // Empty or whitespace-only input is rejected outright.
            if (string.IsNullOrWhiteSpace(p))
                return true;

            long number;
            // The input passes only if it contains a digit and the whole string parses as a long
            // with the current culture.
            return !Regex.Match(p, patternOnlyNum).Success || !long.TryParse(p, out number);
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckIsDecimalOnly(string p)
        {
            decimal number;
            // The input must use only digits, ',' and '.', and also parse as a decimal with the
            // current culture.
            return !Regex.Match(p, patternOnlyFloat).Success || !decimal.TryParse(p, out number);
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>
        /// <returns></returns>
        private bool OnCheckIsDoubleOnly(string p)
        {
            double number;
            return !Regex.Match(p, patternOnlyFloat).Success || !double.TryParse(p, out number);
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckIsFractionOnly(string p)
        {
            // Allows only digits, '/', ',' and '.'. The order of these characters is not checked.
            return !Regex.Match(p, patternOnlyFraction).Success;
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckIsRusCharDigitOnly(string p)
        {
            return !Regex.Match(p, patternOnlyRusCharDigit).Success;
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckIsRusEngCharOnly(string p)
        {
            return !Regex.Match(p, patternOnlyRusEngChar).Success;
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckIsRusEngCharDigitOnly(string p)
        {
            return !Regex.Match(p, patternOnlyRusEngCharDigit).Success;
        }

        /// <summary>
        /// Check data input
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckDateOnly(string p)
        {
            // Whitespace-only input is rejected. Without a Mask, any other text is allowed.
            if (string.IsNullOrWhiteSpace(p))
                return true;

            if (!string.IsNullOrWhiteSpace(Mask))
            {
                MaskedTextProvider mProvider = GetMaskProvider();
                // The input must be digits and dots only, and VerifyString must accept it as text
                // that could be set into the mask.
                return !Regex.Match(p, patternOnlyDate).Success || !mProvider.VerifyString(p);
            }
            return false;
        }

        /// <summary>
        /// Scrolls the content host back to its start so the beginning of the text shows once the
        /// box loses focus.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            ScrollViewer scrollview = content;
            if (scrollview != null)
            {
                scrollview.ScrollToLeftEnd();
                scrollview.ScrollToTop();
            }
        }

        /// <summary>
        /// Check data input
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckOnlySNILS(string p)
        {
            // Whitespace-only input is rejected. With a Mask, the input passes only if it could be
            // set into the mask, and without one it is allowed.
            if (string.IsNullOrWhiteSpace(p))
                return true;

            if (!string.IsNullOrWhiteSpace(Mask))
            {
                MaskedTextProvider mProvider = GetMaskProvider();
                return !mProvider.VerifyString(p);
            }
            return false;
        }

        /// <summary>
        /// Запрещён ли ввод данных
        /// </summary>        
        /// <returns></returns>
        private bool OnCheckOnlyOnlyDoubleAndSymbol(string p)
        {
            // Allows only digits and the characters ',', '.', '/', '%' and '\'.
            return !Regex.Match(p, patternOnlyDoubleAndSymbol).Success;
        }
    }
}

/*
 * Shows an integer-only WPF text box and keeps two values in step: the displayed Text, with digits
 * grouped in threes by no-break spaces, and the Int64 Number dependency property. Typing, pasting,
 * Delete and Backspace are intercepted. Each one builds the text as it would look after the edit,
 * lets OnCheckIsNumberOnly reject anything that does not parse as Int64, then rewrites Text
 * through FormatStringNumber and moves the caret by the change in length. Every Text change flows
 * through TextChangedHandler into Number. Every Number change flows back through
 * OnNumberChangedHandler, which rewrites Text only when the two disagree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Globalization;

using System.Text.RegularExpressions;

namespace RALVOTRO.ControlLibraryGreen
{
    /// <summary>
    /// Digits are grouped with U+00A0 no-break spaces, and every parse in this class strips them
    /// first, so the separators never reach Int64.TryParse.
    /// </summary>
    public class NumberBoxWatermark : TextBox
    {
        /// <summary>
        /// Matches one digit anywhere in the string, so it only rejects input with no digit at all,
        /// such as "-" or ","; whether the whole string is a valid number is left to
        /// Int64.TryParse.
        /// </summary>
        private const string patternOnlyNum = @"([0-9])";

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(object), typeof(NumberBoxWatermark), new UIPropertyMetadata(null));

        public static readonly DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(NumberBoxWatermark), new UIPropertyMetadata(null));

        public static readonly DependencyProperty PaddingWatermarkProperty = DependencyProperty.Register("PaddingWatermark", typeof(Thickness), typeof(NumberBoxWatermark), new PropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty IsShowErrorProperty = DependencyProperty.Register("IsShowError", typeof(bool), typeof(NumberBoxWatermark), new PropertyMetadata(false, new PropertyChangedCallback(IsShowErrorChanged)));

        public static readonly DependencyProperty ColorOpacityProperty = DependencyProperty.Register("ColorOpacity", typeof(Brush), typeof(NumberBoxWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowErrorTooltipProperty = DependencyProperty.Register("ShowErrorTooltip", typeof(object), typeof(NumberBoxWatermark), new UIPropertyMetadata("Поле не должно равняться нулю", new PropertyChangedCallback(OnChangeTooltip)));

        public static readonly DependencyProperty CheckTextIsEmptyProperty = DependencyProperty.Register("CheckTextIsEmpty", typeof(bool), typeof(NumberBoxWatermark), new PropertyMetadata(false));

        /// <summary>
        /// Number is the parsed value of Text, and 0 stands for both an empty box and a literal
        /// zero.
        /// </summary>
        public static readonly DependencyProperty NumberProperty = DependencyProperty.Register("Number", typeof(Int64), typeof(NumberBoxWatermark), new FrameworkPropertyMetadata(default(Int64), OnNumberChangedHandler));     

        public NumberBoxWatermark()
        {
            // Pasting bypasses OnPreviewTextInput, so it gets its own validation in
            // OnPasteHandler.
            DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(OnPasteHandler));
            // Eighteen digits top out at 999 999 999 999 999 999, below Int64.MaxValue with its 19
            // digits, so text that passes the digit-count check in OnPreviewTextInput always fits
            // in Number.
            MaxLength = 18;
        }

        static NumberBoxWatermark()
        {
            // Points the default style lookup at this type, so the control uses a style keyed by
            // NumberBoxWatermark rather than the TextBox one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumberBoxWatermark), new FrameworkPropertyMetadata(typeof(NumberBoxWatermark)));
            var property = new FrameworkPropertyMetadata()
            {
                PropertyChangedCallback = TextChangedHandler
            };
            // Attaches TextChangedHandler to Text for this type, so every Text assignment, whether
            // from the handlers below or from a binding, updates Number.
            TextProperty.OverrideMetadata(typeof(NumberBoxWatermark), property);

        }

        private static void TextChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numberSpace = (NumberBoxWatermark)d;
            // Separators are removed first: "1 234 567" becomes "1234567" and sets Number to
            // 1234567.
            var testText = numberSpace.Text.Replace("\u00A0", ""); 
            Int64 number;
            // Text that does not parse, such as an empty box, leaves Number at its last value;
            // code that clears the box resets Number itself, as RemoveSelectedText does.
            if (Int64.TryParse(testText, out number))
            {
                if (string.IsNullOrWhiteSpace(testText) || testText == ",")
                {
                    numberSpace.Number = 0;
                    return;
                }
                    numberSpace.Number = Int64.Parse(testText);
            }
                           
        }

        /// <summary>
        /// Обработчик вставки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Only plain text from the clipboard is considered; anything else is null and, like
            // blank text, returns before the cancel at the end and is left to the built-in paste.
            string pastingText = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (string.IsNullOrWhiteSpace(pastingText)) return;

            // OnCheckIsNumberOnly returns true for text to reject and tests the paste against the
            // current selection or caret, so only pastes that keep the whole value a valid Int64
            // get past this check.
            if (!OnCheckIsNumberOnly(pastingText))
            {
                // When the box holds only a placeholder or everything is selected, the pasted
                // string replaces the text as it is, without regrouping.
                if (Text == "" || Text == "0" || Text == "0,0" || SelectionLength == Text.Length)
                {
                    Text = pastingText;
                    SelectionLength = 0;
                }
                else if (((Text.Remove(SelectionStart, SelectionLength).Contains(',')) || (Text.Remove(SelectionStart, SelectionLength).Contains('.'))) &&
                         ((pastingText.Contains(',')) || (pastingText.Contains('.')))) { }

                else if (SelectionLength == 0)
                {
                    // With no selection the paste goes in at the caret and the result is
                    // regrouped; for example, "1 234" with the caret at 0 and "56" pasted gives
                    // "561 234".
                    Text = FormatStringNumber(Text.Insert(SelectionStart, pastingText));
                    SelectionLength = 0;
                }
                else
                {
                    // A partial selection is replaced by the paste before regrouping.
                    Text = FormatStringNumber(Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, pastingText));
                    SelectionLength = 0;
                }

            }
            // Past the blank-text return, the built-in paste is always cancelled. Any change has
            // already been made above, or the paste is dropped.
            e.CancelCommand();
        }

        /// <summary>
        /// Текст подсказки
        /// </summary>
        public object Watermark
        {
            get
            {
                return GetValue(WatermarkProperty);
            }
            set
            {
                SetValue(WatermarkProperty, value);
            }
        }

        /// <summary>
        /// Шаблон для подсказки
        /// </summary>
        public DataTemplate WatermarkTemplate
        {
            get
            {
                return (DataTemplate)GetValue(WatermarkTemplateProperty);
            }
            set
            {
                SetValue(WatermarkTemplateProperty, value);
            }
        }

        /// <summary>
        /// Отступ для подсказки
        /// </summary>
        public Thickness PaddingWatermark
        {
            get { return (Thickness)GetValue(PaddingWatermarkProperty); }
            set { SetValue(PaddingWatermarkProperty, value); }
        }

        /// <summary>
        /// Отображать сообщение об ошибке или нет
        /// </summary>
        public bool IsShowError
        {
            get { return (bool)GetValue(IsShowErrorProperty); }
            set
            {
                SetValue(IsShowErrorProperty, value);
            }
        }

        private static void IsShowErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        { }
        
        /// <summary>
        /// Установка прозрачности фона
        /// </summary>
        public Brush ColorOpacity
        {
            get { return (Brush)GetValue(ColorOpacityProperty); }
            set { SetValue(ColorOpacityProperty, value); }
        }

        /// <summary>
        /// Обработчик пересоздания всплывающей подсказки
        /// </summary>
        /// <param name="d">Ссылка на основной элемент</param>
        /// <param name="e">Аргумент</param>
        private static void OnChangeTooltip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Property-changed callbacks do not run for the default value, so ToolTip stays unset
            // until ShowErrorTooltip is given a different value.
            NumberBoxWatermark ins = d as NumberBoxWatermark;
            ins.ToolTip = ins.ShowErrorTooltip;
        }

        /// <summary>
        /// Текст сообщения об ошибке
        /// </summary>
        public object ShowErrorTooltip
        {
            get
            {
                return (GetValue(ShowErrorTooltipProperty));
            }
            set
            {
                SetValue(ShowErrorTooltipProperty, value);
            }
        }

        /// <summary>
        /// Проверять на пустоту или нет
        /// </summary>
        public bool CheckTextIsEmpty
        {
            get { return (bool)GetValue(CheckTextIsEmptyProperty); }
            set { SetValue(CheckTextIsEmptyProperty, value); }
        }

        /// <summary>
        /// Значение в числовом виде
        /// </summary>
        public Int64 Number
        {
            get { return (Int64)GetValue(NumberProperty); }
            set { SetValue(NumberProperty, value); }
        }

        /// <summary>
        /// Событие изменения свойства Number
        /// </summary>
        /// <param name="d">Ссылка на основной элемент</param>
        /// <param name="e">Аргумент</param>
        private static void OnNumberChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numberSpace = (NumberBoxWatermark)d;
            // Runs after Number changes from any source, including TextChangedHandler; for typed
            // text the parsed value already matches, so nothing is rewritten.
            var testText = numberSpace.Text.Replace("\u00A0", "");
            Int64 testNumber;
            if (!Int64.TryParse(testText, out testNumber) || testNumber != numberSpace.Number)
            {
                // This guard stops the Text and Number callbacks from endlessly re-setting each
                // other: text is rewritten only when its parsed value, 0 for text that does not
                // parse, differs from Number.
                if (testNumber != numberSpace.Number)
                {
                    // With this pattern zero formats to an empty string, so it is shown as "0".
                    string val = numberSpace.Number.ToString("#,###.###########################", CultureInfo.CreateSpecificCulture("ru-RU"));
                    if (val == "") val = "0";
                    if (val != "")
                    {
                        if (val[0] == ',') val = "0" + val;
                        // Assigning Text re-enters TextChangedHandler, which either parses the
                        // same value back or leaves Number untouched, so the exchange between the
                        // two callbacks stops here.
                        numberSpace.Text = val;
                    }
                }
            }

        }

        /// <summary>
        /// Событие нажатия нажатия на кнопки в текстовом поле
        /// </summary>
        /// <param name="e">Аргументы</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The caret is captured before any edit, because the edits below replace Text; at the
            // end it is restored, shifted by the change in text length.
            var position = SelectionStart;
            if (e.Key == Key.Delete && (position < Text.Length))
            {
                if (SelectionLength > 0)
                {
                    RemoveSelectedText();
                }
                else
                {
                    // Deleting only a separator would be undone by regrouping, so the separator
                    // and the digit after it go together: "1 234" with the caret at 1 becomes
                    // "134".
                    if (Text[position] == '\u00A0')
                    {
                        Text = Text.Remove(position, 2);
                    }
                    else if (Text.Length == 1 && position == 0)
                    {
                        // A lone digit becomes "0" rather than empty text, so Number follows to 0;
                        // empty text would leave Number unchanged.
                        Text = "0";
                        position++;
                    }
                    else
                    {
                        // Trim also drops a no-break space left at either end, since String.Trim
                        // treats U+00A0 as whitespace.
                        Text = Text.Remove(position, 1).Trim();
                    }
                }
                // Regrouping can add or drop separators, and the caret moves by that change. For
                // example, with "1 234" and the caret at 2, Delete removes "2" to give "1 34"
                // (length 4), which regroups to "134" (length 3), so the caret goes to 2 + 3 - 4 =
                // 1, between "1" and "3".
                var lenght = Text.Length;
                Text = FormatStringNumber(Text);
                position = position + Text.Length - lenght > 0 ? position + Text.Length - lenght : 0;
                SelectionStart = position > 0 ? position : 0;
                e.Handled = true;
            }

            // Backspace mirrors Delete but acts on the character before the caret; with the caret
            // at 0 and no selection nothing is removed, yet the key is still marked handled.
            if (e.Key == Key.Back)
            {
                if (SelectionLength > 0)
                {
                    RemoveSelectedText();
                }
                else
                {
                    if (position > 0)
                    {
                        // A separator before the caret is removed together with the digit in front
                        // of it, so "1 234" with the caret at 2 becomes "234" with the caret at 0;
                        // the position > 1 check keeps position - 2 from going negative.
                        if (Text[position - 1] == '\u00A0' && position > 1)
                        {
                            Text = Text.Remove(position - 2, 2);
                            position -= 2;
                        }
                        else if (Text.Length == 1 && position == 1)
                        {
                            // A single digit becomes "0" as with Delete, and the caret stays at 1,
                            // after it.
                            Text = "0";
                        }
                        else
                        {
                            Text = Text.Remove(position - 1, 1).Trim();
                            position--;
                        }
                    }
                }
                var lenght = Text.Length;
                Text = FormatStringNumber(Text);
                position = position + Text.Length - lenght > 0 ? position + Text.Length - lenght : 0;
                SelectionStart = position > 0 ? position : 0;
                e.Handled = true;
            }

            // Space is blocked at key-down; OnPreviewTextInput would reject it anyway, because it
            // holds no digit.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Удалие выделенного текста
        /// </summary>
        private void RemoveSelectedText()
        {
            // Clearing everything leaves empty text, which does not parse, so Number is reset to
            // 0 here.
            if (SelectionLength == Text.Length)
            {
                Text = "";
                Number = 0;
                return;
            }

            // Replacing double spaces affects ordinary spaces only, while Trim removes a separator
            // left at either edge; both callers regroup the result afterwards.
            Text = Text.Remove(SelectionStart, SelectionLength).Replace("  ", " ").Trim();

            SelectionLength = 0;
        }

        /// <summary>
        /// Событие ввода текста в поле
        /// </summary>
        /// <param name="e">Агумент</param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // A read-only box skips all handling, including the base call.
            if (!IsReadOnly)
            {
                // A true result marks the input as rejected, and Handled stops the TextBox from
                // inserting it.
                e.Handled = OnCheckIsNumberOnly(e.Text);
                if (!e.Handled)
                {
                    // Any selection is deleted first and the caret is put back at its start, so
                    // the typed text lands where the selection began.
                    var position = SelectionStart;
                    if (SelectionLength > 0)
                    {
                        Text = Text.Remove(SelectionStart, SelectionLength);
                    }
                    SelectionStart = position;
                    // Only digits count toward MaxLength, because separators are stripped before
                    // the lengths are compared.
                    if (Text.Replace("\u00A0", "").Length + e.Text.Length <= MaxLength)
                    {
                        var length = Text.Length;
                        if (SelectionStart < Text.Length)
                        {
                            // A "0" typed at the very start is ignored, which keeps leading zeros
                            // out.
                            if (!(e.Text == "0" && position == 0))
                            {
                                // A lone "0" is a placeholder, so the typed digit replaces it
                                // instead of being added to it.
                                if (Text.Length == 1 && Text[0] == '0')
                                {
                                    Text = e.Text;
                                }
                                else
                                {
                                    Text = Text.Insert(SelectionStart, e.Text);
                                }
                                Text = FormatStringNumber(Text);
                                // For example, "123" with the caret at 1 and "9" typed gives
                                // "1923", which regroups to "1 923"; the length goes from 3 to 5,
                                // so the caret moves to 1 + 5 - 3 = 3, just after the "9".
                                position = position + Text.Length - length > 0 ? position + Text.Length - length : 0;
                            }
                        }
                        else if (SelectionStart == Text.Length)
                        {
                            // At the end of the text, a lone "0" is replaced by the typed digit,
                            // and the caret, already at 1, stays after it.
                            if (Text.Length == 1 && Text[0] == '0')
                            {
                                Text = e.Text;
                            }
                            else
                            {
                                Text = Text + e.Text;
                                position++;
                                Text = FormatStringNumber(Text);
                                position = position + Text.Length - length > 0 ? position + Text.Length - length : 0;
                            }
                        }
                        SelectionStart = position;
                    }
                    // The text was written directly above, so the input is marked handled even
                    // when the MaxLength check added nothing.
                    e.Handled = true;
                }
                base.OnPreviewTextInput(e);
            }
        }

        /// <summary>
        /// Форматирует строку числа путём добавления пробелов
        /// </summary>
        /// <param name="str">Строка числа</param>
        /// <returns>Форматированнная строка</returns>
        private string FormatStringNumber(string str)
        {
            // Old separators are removed first so the text is regrouped from scratch. Positions
            // count from the right in steps of three, and inserting at i leaves every lower index
            // in place: "1234567" gets a separator at 4 ("1234 567") and then at 1 ("1 234 567").
            // The loop stops before i reaches 0, so no separator goes in front of the first digit.
            str = str.Replace("\u00A0", "");
            for (var i = str.Length - 3; i > 0; i -= 3)
            {
                str = str.Insert(i, '\u00A0'.ToString());
            }
            return str;
        }

        /// <summary>
        /// Проверяет текст на число
        /// </summary>
        /// <param name="text">Проверяемый текст</param>
        /// <returns>true - нечисло; false - число</returns>
        private bool OnCheckIsNumberOnly(string text)
        {
            // Returns true to reject. The check builds the text as it would be after the edit and
            // rejects it unless it parses as Int64, which with default styles allows a sign and
            // surrounding whitespace but no group separators, decimal point or overflow.
            text = text.Replace("\u00A0", "");
            if (text == "") return true;
            if (!Regex.Match(text, patternOnlyNum).Success) return true;

            Int64 n;
            // When everything is selected the input replaces it all, so only the input itself is
            // checked.
            if (SelectionLength == Text.Length)
            {
                return !Int64.TryParse(text, out n);
            }
            if (SelectionLength > 0)
            {
                return !Int64.TryParse(Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, text).Replace("\u00A0", ""), out n);
            }
            // With the caret at the end the input is appended; for example, "9 223 372 036 854 775
            // 807" (Int64.MaxValue) with "0" appended overflows and is rejected.
            if (SelectionStart >= Text.Length)
            {
                return !Int64.TryParse(Text.Replace("\u00A0", "") + text, out n);
            }
            // Insert uses the caret index in the grouped text, so the separators are stripped only
            // after inserting.
            return !Int64.TryParse(Text.Insert(SelectionStart, text).Replace("\u00A0", "") , out n);
        }
    }
}

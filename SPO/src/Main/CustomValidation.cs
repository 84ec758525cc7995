namespace SPO.Main
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Input;
    using SPO.Controls;
    using System.Text.RegularExpressions;
    using System.ComponentModel;

    /// <summary>
    /// Attaches input filters to WPF elements. Each item gets a paste handler plus a typing handler
    /// (or, for FloatMoreZero, a focus-loss check), and nothing is ever detached, so calling
    /// InitItems twice doubles every handler.
    /// </summary>
    public class CustomValidation
    {
        /// <summary>
        /// маска даты
        /// </summary>
        private MaskedTextProvider _mprovider;

        #region свойства
        
        /// <summary>
        /// кастомные проверки
        /// </summary>
        public List<CustomValidationItem> Items { get; set; }

#endregion

        #region конструкторы

        /// <summary>
        /// констурктор
        /// </summary>
        public CustomValidation()
        {
            
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="AItems">кастомные проверки</param>
        public CustomValidation(List<CustomValidationItem> AItems)
        {
            Items = AItems;
        }

        #endregion

        #region public

        /// <summary>
        /// инициализация кастомных проверок
        /// </summary>
        public void InitItems()
        {
            // A null list is a no-op. Types not listed in the switch are silently skipped.
            if (Items == null) return;
            foreach (var c in Items)
            {
                // Each case wires handlers onto c.obj. The item list is only read here, so later
                // changes to Items have no effect until InitItems runs again.
                switch (c.type)
                {
                    case CustomValidationType.Float:
                        FloatCheck(c);
                        break;
                    case CustomValidationType.OnlyChar:
                        OnlyCharCheck(c);
                        break;
                    case CustomValidationType.OnlyCharAndEng:
                        OnlyCharAndEngCheck(c);
                        break;
                    case CustomValidationType.OnlyDate:
                        OnlyDateCheck(c);
                        break;
                    case CustomValidationType.OnlyFraction:
                        OnlyFractionCheck(c);
                        break;
                    case CustomValidationType.OnlyNum:
                        OnlyNumCheck(c);
                        break;
                    case CustomValidationType.FloatMax100:
                        FloatCheckMax100(c);
                        break;
                    case CustomValidationType.FloatMoreZero:
                        FloatCheckMoreZero(c);
                        break;
                    case CustomValidationType.OnlyCharEngDigit:
                        OnlyCharEngDigitCheck(c);
                        break;
                }
            }
        }

        #endregion

        #region OnlyCharEngDigit

        /// <summary>
        /// OnlyCharEngDigit
        /// </summary>
        /// <param name="Item"></param>
        private void OnlyCharEngDigitCheck(CustomValidationItem Item)
        {
            DataObject.AddPastingHandler(Item.obj, OnlyCharEngDigitPasteHandler);
            Item.obj.PreviewTextInput += OnlyCharEngDigitPreviewTextInput;
        }

        /// <summary>
        /// обработчик вставки
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyCharEngDigitPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            // The paste pattern also allows whitespace, which the typing pattern below does not.
            // A pasted "Ab 12" is accepted, but typing a space is blocked.
            string pattern = "^([0-9]|[а-я]|[А-Я]|[a-z]|[A-Z]|-|\\s)*$";
            string obj = e.SourceDataObject.GetData(DataFormats.Text) as string;
            // If the clipboard has no text, GetData returns null and the "as" cast yields null,
            // which Regex.Match does not accept.
            if (obj == null || !Regex.Match(obj, pattern).Success)
                e.CancelCommand();
        }

        /// <summary>
        /// обработчик ввода текста
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyCharEngDigitPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string pattern = "^([0-9]|[а-я]|[А-Я]|[a-z]|[A-Z]|-)*$";
            // The pattern is anchored with ^...$ and uses *, so the whole chunk must match and an
            // empty e.Text passes.
            e.Handled = !Regex.Match(e.Text, pattern).Success;
        }

        #endregion

        #region FloatMoreZero

        /// <summary>
        /// FloatMoreZero
        /// </summary>
        /// <param name="Item"></param>
        private void FloatCheckMoreZero(CustomValidationItem Item)
        {
            // This reuses the 0..100 paste rule, so pasting 150 is refused here even though only
            // values above zero are checked on focus loss.
            DataObject.AddPastingHandler(Item.obj, FloatMax100PasteHandler);

            // The comparison uses the runtime type's short name, so a subclass of
            // SPO.Controls.textBox takes the else branch; both branches subscribe the same
            // UIElement event.
            if (Item.obj.GetType().Name == "textBox")
            {
                (Item.obj as SPO.Controls.textBox).PreviewLostKeyboardFocus += FloatMoreZeroPreviewLostKeyboardFocus;
            }
            else
            {
                Item.obj.PreviewLostKeyboardFocus += FloatMoreZeroPreviewLostKeyboardFocus;
            }
        }

        /// <summary>
        /// обработка потери фокуса
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void FloatMoreZeroPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The cast assumes the sender is SPO.Controls.textBox. For any other element the "as"
            // yields null and the Text read throws.
            string s = (sender as SPO.Controls.textBox).Text;
            double tmp;
            // Unparseable text passes untouched; only numbers that parse and are <= 0 (for example
            // "0" or "-3") are cleared.
            if (double.TryParse(s, out tmp))
                if (tmp <= 0)
                {
                    MessageBox.Show(SPO.Properties.Resources.MessageErrorRateMoreZero, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    (sender as SPO.Controls.textBox).Text = null;
                    (sender as SPO.Controls.textBox).ClearValue(SPO.Controls.textBox.TextProperty);
                    // Handled on PreviewLostKeyboardFocus cancels the focus change, so the cleared
                    // field keeps focus after the message.
                    e.Handled = true;
                }
        }

        #endregion

        #region FloatMax100

        /// <summary>
        /// FloatMax100
        /// </summary>
        /// <param name="Item"></param>
        private void FloatCheckMax100(CustomValidationItem Item)
        {
            DataObject.AddPastingHandler(Item.obj, FloatMax100PasteHandler);

            // As in FloatCheckMoreZero, only an exact type name of "textBox" subscribes through
            // the control's own onPreviewTextInput event.
            if (Item.obj.GetType().Name == "textBox")
            {
                (Item.obj as SPO.Controls.textBox).onPreviewTextInput += FloatMax100PreviewTextInput;
            }
            else
            {
                Item.obj.PreviewTextInput += FloatMax100PreviewTextInput;
            }
        }

        /// <summary>
        /// обработка ввода текста
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void FloatMax100PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The candidate is the current text with any selection replaced by the new input at
            // the caret, so "5|0" plus "1" is judged as "510".
            TextBox tb = sender as TextBox;
            string prev = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength);
            string s = prev.Insert(tb.SelectionStart, e.Text);
            double tmp;
            // Parsing uses the current culture. The "0" rule forces a comma after a leading zero:
            // with "0", typing "7" is refused and typing "," is allowed, so "0,5" can be entered
            // but "07" cannot.
            e.Handled = (!double.TryParse(s, out tmp) || !(tmp >= 0 && tmp <= 100)
                || (!string.IsNullOrEmpty(prev) && prev == "0" && e.Text != ",")
                );
        }

        /// <summary>
        /// обработчик вставки
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void FloatMax100PasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            string obj = e.SourceDataObject.GetData(DataFormats.Text) as string;
            double tmp;
            // The limits are inclusive, so both 0 and 100 can be pasted. A null clipboard string
            // fails TryParse and cancels the paste.
            if (!double.TryParse(obj, out tmp) || !(tmp >= 0 && tmp <= 100))
                e.CancelCommand();
        }

        #endregion

        #region Float

        /// <summary>
        /// Float
        /// </summary>
        /// <param name="Item"></param>
        private void FloatCheck(CustomValidationItem Item)
        {
            DataObject.AddPastingHandler(Item.obj, FloatPasteHandler);

            if (Item.obj.GetType().Name == "textBox")
            {
                (Item.obj as SPO.Controls.textBox).onPreviewTextInput += FloatPreviewTextInput;
            }
            else
            {
                Item.obj.PreviewTextInput += FloatPreviewTextInput;
            }
        }

        /// <summary>
        /// обработчик ввода текста
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void FloatPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Unlike FloatMax100, the new text is assumed to be appended at the end. Partial input
            // such as "-" or "1e" fails TryParse and is blocked.
            string s = (sender as TextBox).Text + e.Text;
            double tmp;
            e.Handled = !double.TryParse(s, out tmp);
        }

        /// <summary>
        /// обработчик вставки
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void FloatPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            string obj = e.SourceDataObject.GetData(DataFormats.Text) as string;
            double tmp;
            if (!double.TryParse(obj, out tmp))
                e.CancelCommand();
        }

        #endregion

        #region OnlyChar

        /// <summary>
        /// OnlyChar
        /// </summary>
        /// <param name="Item"></param>
        private void OnlyCharCheck(CustomValidationItem Item)
        {
            DataObject.AddPastingHandler(Item.obj, OnlyCharPasteHandler);
            Item.obj.PreviewTextInput += OnlyCharPreviewTextInput;
        }

        /// <summary>
        /// обработчик ввода текста
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyCharPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the basic ranges а-я and А-Я plus hyphen are allowed; characters outside those
            // ranges are refused.
            string pattern = "^([а-я]|[А-Я]|-)*$";
            e.Handled = !Regex.Match(e.Text, pattern).Success;
        }

        /// <summary>
        /// обработчик вставки
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyCharPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Whitespace is allowed only on paste, not when typing.
            string pattern = "^([а-я]|[А-Я]|-|\\s)*$";
            string obj = e.SourceDataObject.GetData(DataFormats.Text) as string ?? string.Empty;
            if (!Regex.Match(obj, pattern).Success) 
                e.CancelCommand();
        }

        #endregion

        #region OnlyCharAndEng
        /// <summary>
        /// OnlyCharAndEng
        /// </summary>
        /// <param name="Item"></param>
        private void OnlyCharAndEngCheck(CustomValidationItem Item)
        {
            DataObject.AddPastingHandler(Item.obj, OnlyCharAndEngPasteHandler);
            Item.obj.PreviewTextInput += OnlyCharAndEngPreviewTextInput;
        }

        /// <summary>
        /// обработчик ввода текста
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyCharAndEngPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string pattern = "^([а-я]|[А-Я]|[a-z]|[A-Z]|-)*$";
            e.Handled = !Regex.Match(e.Text, pattern).Success;
        }

        /// <summary>
        /// обработчик вставки
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyCharAndEngPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Same as the OnlyChar paste pattern with Latin letters added. Whitespace is allowed
            // only on paste.
            string pattern = "^([а-я]|[А-Я]|[a-z]|[A-Z]|-|\\s)*$";
            string obj = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (obj == null || !Regex.Match(obj, pattern).Success)
                e.CancelCommand();
        }

        #endregion
        
        #region OnlyDate
        /// <summary>
        /// OnlyDate
        /// </summary>
        /// <param name="Item"></param>
        private void OnlyDateCheck(CustomValidationItem Item)
        {
            DataObject.AddPastingHandler(Item.obj, OnlyDatePasteHandler);
            // The exact-name check works the same way as for textBox: only an element whose
            // runtime type is named "datePicker" uses its own onPreviewTextInput.
            if (Item.obj.GetType().Name == "datePicker")
            {
                (Item.obj as SPO.Controls.datePicker).onPreviewTextInput += OnlyDatePreviewTextInput;
            }
            else
            {
                Item.obj.PreviewTextInput += OnlyDatePreviewTextInput;
            }
        }

        /// <summary>
        /// обработчик ввода текста
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyDatePreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // First gate: only digits and dots may be typed. The mask and the date parse below
            // narrow this further.
            string pattern = "^([0-9]|\\.)*$";
            e.Handled = !Regex.Match(e.Text, pattern).Success;

            if (!e.Handled)
            {
                if (_mprovider == null)
                {
                    // The provider is created lazily and shared by every date field on this
                    // instance. Only VerifyChar is called, so its content never changes.
                    _mprovider = new MaskedTextProvider(@"00\.00\.0000");
                }

                MaskedTextResultHint resHint;
                bool isCorrect = false;
                // e.OriginalSource is the inner TextBox of the picker. If it is not a TextBox,
                // isCorrect stays false and input is blocked.
                TextBox tb = (e.OriginalSource as TextBox);
                if (tb != null)
                {
                    // Checks the typed char against the dd.MM.yyyy mask position at the caret. A
                    // digit where a dot belongs, or the reverse, is refused.
                    isCorrect = _mprovider.VerifyChar(e.Text[0], tb.CaretIndex, out resHint);
                }

                if (!isCorrect)
                {
                    e.Handled = true;
                }

                if (!e.Handled)
                {
                    string newVal = string.Empty;
                    if (!string.IsNullOrEmpty(tb.SelectedText))
                    {
                        // This replaces the selection directly, even though the event may still be
                        // marked handled below if the result is not a date.
                        tb.SelectedText = e.Text;
                        newVal = tb.Text;
                    }
                    else
                    {
                        // Assumes the sender is a DatePicker; the typed char is appended at the
                        // end of its text, whatever the caret position.
                        newVal = (sender as DatePicker).Text + e.Text;
                    }

                    // The partial entry is padded into a full dd.MM.yyyy-like string so that
                    // DateTime.Parse can judge the digits typed so far.
                    newVal = PreperaDate(newVal);
                    e.Handled = !IsDate(newVal);
                }
            }
        }

        /// <summary>
        /// обработчик вставки
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyDatePasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            string pattern = "^([0-9]|\\.)*$";
            string obj = e.SourceDataObject.GetData(DataFormats.Text) as string;
            // Paste requires a complete parseable date. No padding is applied here, so "12.0" is
            // refused on paste though it can be typed.
            if (obj == null || !Regex.Match(obj, pattern).Success || !IsDate(obj))
                 e.CancelCommand();
        }

        /// <summary>
        /// подстановка недостоющих значений даты
        /// </summary>
        /// <param name="s">значение</param>
        /// <returns></returns>
        private string PreperaDate(string s)
        {
            // Pads up to length 8, so a year of 2 digits results. A zero is never doubled, which
            // keeps day and month from becoming "00". Example: "3" -> "30.01.01", "0" ->
            // "01.01.01", "12.0" -> "12.01.01". Strings of length 3 or 6 get "0" through the
            // default branch.
            while (s.Length < 8)
            {
                switch (s.Length)
                {
                    case 1:
                        if (s[0] != '0')
                        {
                            s += "0";
                        }
                        else
                        {
                            s += "1";
                        }
                        break;
                    case 2:
                        s += ".";
                        break;
                    case 4:
                        if (s[3] != '0')
                        {
                            s += "0";
                        }
                        else
                        {
                            s += "1";
                        }
                        break;
                    case 5:
                        s += ".";
                        break;
                    case 7:
                        s += "1";
                        break;
                    default:
                        s += "0";
                        break;
                }
            }
            return s;
        }

     /// <summary>
     /// признак корректной даты
     /// </summary>
     /// <param name="s">дата</param>
     /// <returns></returns>
   private bool IsDate(string s)
   {
     // DateTime.Parse uses the current culture; any exception, including format errors, counts as
     // not a date.
     bool result = true;
     try
     {
       DateTime.Parse(s);
     }
     catch
     {
       result = false;
     }
     return result;
   }
        #endregion

        #region OnlyFraction

        /// <summary>
        /// OnlyFraction
        /// </summary>
        /// <param name="Item"></param>
        private void OnlyFractionCheck(CustomValidationItem Item)
        {
            DataObject.AddPastingHandler(Item.obj, OnlyFractionPasteHandler);
            Item.obj.PreviewTextInput += OnlyFractionPreviewTextInput;
        }

        /// <summary>
        /// обработчик ввода текста
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyFractionPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string pattern = "^([0-9]|\\/|\\,|\\.)*$";
            e.Handled = !Regex.Match(e.Text, pattern).Success;
        }

        /// <summary>
        /// обработчик вставки
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyFractionPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            string pattern = "^([0-9]|\\/|\\,|\\.)*$";
            string obj = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (obj == null || !Regex.Match(obj, pattern).Success)
                e.CancelCommand();
        }
        #endregion

        #region OnlyNum
        /// <summary>
        /// OnlyNum
        /// </summary>
        /// <param name="Item"></param>
        private void OnlyNumCheck(CustomValidationItem Item)
        {
            DataObject.AddPastingHandler(Item.obj, OnlyNumPasteHandler);
            Item.obj.PreviewTextInput += OnlyNumPreviewTextInput;
        }

        /// <summary>
        /// обработчик ввода текста
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyNumPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern is anchored: every character must be a digit, so a paste of
            // "a1b" is refused.
            string pattern = @"^([0-9])+$";
            e.Handled = !Regex.Match(e.Text, pattern).Success;
        }

        /// <summary>
        /// обработчик вставки
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void OnlyNumPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            string pattern = @"^([0-9])+$";
            string obj = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (obj == null || !Regex.Match(obj, pattern).Success)
                e.CancelCommand();
        }
        #endregion
    }
}

/*
 * A WPF TextBox for entering a number, which keeps its Text and its Double dependency property in
 * step and takes over most editing so the text stays formatted. The integer part is grouped in
 * threes with non-breaking spaces (char 160), and a comma is the decimal separator. Typed
 * characters go through OnPreviewTextInput and pastes through OnPasteHandler. Both ask
 * OnCheckIsNotValid whether the resulting text still parses (and, for OnlyPercent, stays within 0
 * to 100), then rebuild Text by hand and regroup it with FormatStringNumber. Delete and Backspace
 * are handled in OnPreviewKeyDown, with RemoveSelectedText for selections; changes to Text update
 * Double through TextChangedHandler, and setting Double rewrites Text through
 * OnDoubleChangedHandler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RALVOTRO.ControlLibraryGreen
{
    /// <summary>
    /// Each change to Text inside this class passes through TextChangedHandler, so Double is
    /// updated after every intermediate assignment of an edit, not only when the edit is finished.
    /// </summary>
    public class DoubleBoxWatermark : TextBox
    {
        /// <summary>
        /// Accepts any string made only of digits, commas and dots, including the empty string; it
        /// screens characters only, so the placement of separators is checked by parsing the whole
        /// candidate text in OnCheckIsNotValid.
        /// </summary>
        private const string PatternOnlyFloat = @"^([0-9]|\,|\.)*$";
        /// <summary>
        /// The 0 to 100 limit for percent input is applied by parsing in OnCheckIsNotValid, not by
        /// this pattern.
        /// </summary>
        private const string PatternOnlyPercent = @"^([0-9]|\,|\.)*$";

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(object), typeof(DoubleBoxWatermark), new UIPropertyMetadata(null));
        public static readonly DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(DoubleBoxWatermark), new UIPropertyMetadata(null));
        public static readonly DependencyProperty PaddingWatermarkProperty = DependencyProperty.Register("PaddingWatermark", typeof(Thickness), typeof(DoubleBoxWatermark), new PropertyMetadata((new Thickness(0))));
        public static readonly DependencyProperty IsShowErrorProperty = DependencyProperty.Register("IsShowError", typeof(bool), typeof(DoubleBoxWatermark), new PropertyMetadata(false, IsShowErrorChanged));
        public static readonly DependencyProperty ColorOpacityProperty = DependencyProperty.Register("ColorOpacity", typeof(Brush), typeof(DoubleBoxWatermark), new PropertyMetadata(null));
        /// <summary>
        /// OnChangeTooltip copies this value to ToolTip only when it changes, so the default text
        /// is not placed in ToolTip until a new value is set.
        /// </summary>
        public static readonly DependencyProperty ShowErrorTooltipProperty = DependencyProperty.Register("ShowErrorTooltip", typeof(object), typeof(DoubleBoxWatermark), new UIPropertyMetadata("Поле не должно равняться нулю", OnChangeTooltip));
        public static readonly DependencyProperty CheckTextIsEmptyProperty = DependencyProperty.Register("CheckTextIsEmpty", typeof(bool), typeof(DoubleBoxWatermark), new PropertyMetadata(false));

        /// <summary>
        /// Numeric value mirrored from Text; OnDoubleChangedHandler writes it back into Text when
        /// it is set from outside.
        /// </summary>
        public static readonly DependencyProperty DoubleProperty = DependencyProperty.Register("Double", typeof(double), typeof(DoubleBoxWatermark),
            new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(OnDoubleChangedHandler)));

        /// <summary>
        /// Chooses the checks in OnCheckIsNotValid and the 0 to 100 rollback in RemoveSelectedText;
        /// any value other than OnlyDouble or OnlyPercent makes OnCheckIsNotValid reject all input.
        /// </summary>
        public static readonly DependencyProperty LimitPatternProperty = DependencyProperty.Register("LimitPattern", typeof(TextBoxValidPattern), typeof(DoubleBoxWatermark),new PropertyMetadata(TextBoxValidPattern.OnlyDouble));

        public DoubleBoxWatermark()
        {
            // Pastes are routed to OnPasteHandler, which applies accepted text itself and cancels
            // the built-in paste.
            DataObject.AddPastingHandler(this, OnPasteHandler);
            // OnPreviewTextInput compares this limit with the text after group spaces are removed,
            // so the visible text can be longer than 15 characters.
            MaxLength = 15;
        }

        static DoubleBoxWatermark()
        {
            
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DoubleBoxWatermark), new FrameworkPropertyMetadata(typeof(DoubleBoxWatermark)));
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata();
            
            //метод-обработчик
            metadata.PropertyChangedCallback = new PropertyChangedCallback(TextChangedHandler);
            // Adds TextChangedHandler to Text for this type, so a change to Text, whether typed,
            // pasted or set in code, refreshes Double.
            TextProperty.OverrideMetadata(typeof(DoubleBoxWatermark), metadata);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            double val = 0;
            // On leaving the field a parseable value is reformatted with at least two decimals and
            // ru-RU separators, so 1234,5 is shown as "1 234,50"; text that does not parse is left
            // as it is.
            if(double.TryParse(Text,out val))
            {
               Text = val.ToString("#,##0.00#####################", System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU"));
            }
        }


        private static void TextChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleBoxWatermark watermark = (DoubleBoxWatermark)d;
            // Group spaces are removed first so that grouped text can be parsed.
            string senderText = watermark.Text.Replace(((char)160).ToString(), string.Empty);
            double val = 0;
            //Проверяем, чтобы в поле не было только пробелов
            if (string.IsNullOrWhiteSpace(senderText) || senderText == ",")
            {
                //если ничего не указано присваиваем значение 0
                watermark.Double = 0.0d;
                return;
            }
            // Text that does not parse leaves Double at its previous value rather than resetting
            // it.
            if (double.TryParse(senderText, out val))
            {
                watermark.Double = double.Parse(senderText);
            }
        }

        
        /// <summary>
        /// Blank or non-text data returns first and is left to the normal paste. Anything else is
        /// cancelled at the end of this method, and any accepted text is applied by hand.
        /// </summary>
        private void OnPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Only the plain-text format is read; a paste with no text gives null and falls into
            // the blank case below.
            string pasteText = e.SourceDataObject.GetData(DataFormats.Text) as string;

            //Если в буфере пустая строка - выходим
            if(string.IsNullOrWhiteSpace(pasteText))
            {
                return;
            }
            
            
            // The pasted string is judged against the current Text and selection, exactly as if it
            // had been typed at the caret.
            if (!OnCheckIsNotValid(pasteText))
            {
                // An empty field, a placeholder zero or a full selection is replaced by the pasted
                // string as it stands, without regrouping.
                if (Text == "" || Text == "0" || Text == "0,0" || SelectionLength == Text.Length)
                {
                    Text = pasteText;
                    SelectionLength = 0;

                }
                //вставляем, если в буфере или в оставшемся тексте нет дробного разделителя
                else if (!((Text.Remove(SelectionStart, SelectionLength).Contains(',') ||
                    Text.Remove(SelectionStart, SelectionLength).Contains('.')) &&
                    (pasteText.Contains(',') || pasteText.Contains('.'))))
                {
                    // Reached only when the kept text and the pasted text do not both hold a
                    // separator, so a second separator is never added to text that already has
                    // one.
                    if (SelectionLength == 0)
                    {
                        // Example: Text "1234" with the caret at 4 and a paste of "56" gives
                        // "123456", regrouped to "123 456".
                        Text = FormatStringNumber(Text.Insert(SelectionStart, pasteText));
                        SelectionLength = 0;
                    }
                    else
                    {
                        Text = FormatStringNumber(Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, pasteText));
                        SelectionLength = 0;
                    }
                }
            }

            // Cancelling here stops the built-in paste from inserting the text a second time after
            // the manual update, and also drops pastes that failed the check.
            e.CancelCommand();
        }

        #region Property's list

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { this.SetValue(WatermarkProperty, value); }
        }

        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }

        public Thickness PaddingWatermark
        {
            get { return (Thickness)GetValue(PaddingWatermarkProperty); }
            set { SetValue(PaddingWatermarkProperty, value); }
        }

        public bool IsShowError
        {
            get { return (bool)GetValue(IsShowErrorProperty); }
            set { SetValue(IsShowErrorProperty, value); }
        }
        private static void IsShowErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        public Brush ColorOpacity
        {
            get { return (Brush)GetValue(ColorOpacityProperty); }
            set { SetValue(ColorOpacityProperty, value); }
        }

        private static void OnChangeTooltip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var s = d as DoubleBoxWatermark;
            // A change callback is not raised for the default value, so ToolTip stays unset until
            // ShowErrorTooltip is assigned.
            s.ToolTip = s.ShowErrorTooltip;
        }
        public object ShowErrorTooltip
        {
            get { return GetValue(ShowErrorTooltipProperty); }
            set { SetValue(ShowErrorTooltipProperty, value); }
        }
        public bool CheckTextIsEmpty
        {
            get { return (bool)GetValue(CheckTextIsEmptyProperty); }
            set { SetValue(CheckTextIsEmptyProperty, value); }
        }
        /// <summary>
        /// <para> Свойство для принятия данных Double.</para>
        /// </summary>
        public double Double
        {
            get { return (double)GetValue(DoubleProperty); }
            set { SetValue(DoubleProperty, value); }
        }

        /// <summary>
        /// Метод-обработчик для изменения свойства Double(не Text!!!)
        /// </summary>
        /// <param name="d">Объект компонента RALVOTRODoubleBox</param>
        /// <param name="e"></param>
        private static void OnDoubleChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Runs when Double changes and compares the new value with what Text currently parses
            // to; when TextChangedHandler sets Double from Text the two already agree, so Text is
            // left alone and the handlers do not keep rewriting each other.
            DoubleBoxWatermark databox = (DoubleBoxWatermark)d;
            double val = 0;
            var s = databox.Text.Replace(((char)160).ToString(),string.Empty);
            // An empty field counts as 0, so setting Double shows the value there too.
            if(double.TryParse(s,out val) || string.IsNullOrWhiteSpace(s))
            {
                // val stays 0 when Text is blank, so setting Double to 0 over an empty field keeps
                // it empty, while any other value fills the field in.
                if (val != databox.Double)
                {

                    // With the "#,##0" format, zero is shown as "0" and 0,5 as "0,5".
                    var doubleValue = databox.Double.
                        ToString("#,##0.#############", System.Globalization.CultureInfo.
                        CreateSpecificCulture("ru-RU"));
                    // Up to 13 decimals are kept and trailing zeros dropped, so 1234567,25 is
                    // shown as "1 234 567,25" and 2,50 as "2,5".
                    if (doubleValue != "")
                    {
                        if (doubleValue[0] == ',')
                        {
                            doubleValue = "0" + doubleValue;
                        }
                        databox.Text = doubleValue;
                    }

                }
            }
        }

        /// <summary>
        /// Управление шаблоном проверки текста
        /// </summary>
        public TextBoxValidPattern LimitPattern
        {
            get { return (TextBoxValidPattern)GetValue(LimitPatternProperty); }
            set { SetValue(LimitPatternProperty, value); }
        }

        #endregion

        #region Переопределенный методы
        /// <summary>
        /// Only Delete, Backspace, the separator keys and Space are handled here; other keys go on
        /// to the TextBox. Backspace is always marked handled, even with the caret at 0 and no
        /// selection. Both deletion branches end by regrouping and moving the caret by the change
        /// in length, so it stays beside the same digit when group spaces appear or vanish.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            int position = SelectionStart;

            switch (e.Key)
            {
                //Обработчик кнопки Delete
                case Key.Delete:
                    {
                        
                        // At the end of the text there is nothing to delete, so the key is left
                        // unhandled.
                        if (position < Text.Length)
                        {
                            //Получаем индекс разделителя
                            int razdelIndex = Text.IndexOf(',') > 0 ? Text.IndexOf(',') : Text.Length;
                            //Если возникает ностройка выделения текста
                            if (SelectionLength > 0)
                            {
                                // For Delete the separator index passed here is the comma
                                // position, or Text.Length when there is no comma;
                                // RemoveSelectedText applies the deletion and returns the caret.
                                position = RemoveSelectedText(position, razdelIndex);
                            }
                            //Иначе ничего не выделено
                            else
                            {
                                //Если следующий символ - разделитель
                                if (Text[position] == ',' || Text[position] == '.')
                                {
                                    // The separator itself is never deleted; Delete just steps the
                                    // caret over it.
                                    position++;
                                }
                                //Если следующий символ - спец. пробел
                                else if (Text[position] == (char)160)
                                {
                                    // The group space is removed together with the digit after it,
                                    // since a lone space would be regrouped back. Example: "1 234"
                                    // with the caret before the space becomes "134".
                                    Text = Text.Remove(position, 2);
                                }
                                else if (razdelIndex == 1 && position == 0)
                                {
                                    // A one-digit integer part becomes 0 instead of being removed,
                                    // keeping a digit before the comma: "5,25" gives "0,25" and
                                    // the caret moves past the 0.
                                    Text = '0' + Text.Substring(1);
                                    position++;
                                }
                                //Иначе, удаляем текущий символ (без пробелов)
                                else
                                {
                                    // Trim removes any edge space left by the deletion.
                                    Text = Text.Remove(position, 1).Trim();
                                    razdelIndex = Text.IndexOf(',') > 0 ? Text.IndexOf(',') : Text.IndexOf('.');
                                    //правило (вычислительное)
                                    if (razdelIndex == Text.Length - 1)
                                    {
                                        // If the deleted digit was the only decimal, a 0 is put
                                        // back, so "12,5" with the caret before the 5 becomes
                                        // "12,0".
                                        Text += '0';
                                    }
                                }
                            }
                            //Получаем дольнину после удаления
                            int lenghtBefore = Text.Length;
                            //Форматируем текст
                            Text = FormatStringNumber(Text);
                            //Корректируем позицию
                            position = ((position + (Text.Length - lenghtBefore)) > 0) ?
                                   position + (Text.Length - lenghtBefore) : 0;
                            //Устанавливаем фактическую позицию
                            SelectionStart = position > 0 ? position : 0;

                            //гасим событие
                            e.Handled = true;
                        }
                    }
                    break;
                //------------------------------------------------
                //Обработка нажатия кнопки BackSpeace
                case Key.Back:
                    {
                        //Получаем индекс разделителя
                        int razdelIndex = Text.IndexOf(',') > 0 ? Text.IndexOf(',') : Text.IndexOf('.');
                        //Если возникает ностройка выделения текста
                        if (SelectionLength > 0)
                        {
                            // A selection is removed by RemoveSelectedText, which returns the
                            // caret position.
                            position = RemoveSelectedText(position, razdelIndex);

                        }
                        //Иначе ничего не выделено
                        else if (position > 0)
                        {
                            //Если предыдущий символ запятая
                            if (Text[position - 1] == ',' || Text[position - 1] == '.')
                            {
                                // Backspace over the separator only moves the caret to the left of
                                // it.
                                position--;
                            }
                            //Если предыдущий символ - пробел (спец.)
                            else if (Text[position - 1] == (char)160 && position > 1)
                            {
                                // Removes the group space and the digit before it; position > 1
                                // makes sure that digit exists.
                                Text = Text.Remove(position - 2, 2);
                                position -= 2;
                            }
                            else if (razdelIndex == 1 && position == 1)
                            {
                                // The single integer digit becomes 0 and the caret stays after it.
                                Text = '0' + Text.Substring(1);
                            }
                            //Иначе, удаляем текущий символ (без пробелов)
                            else
                            {
                                Text = Text.Remove(position - 1, 1).Trim();
                                position--;
                                // razdelIndex falls back to Text.Length here, so the check below
                                // matches only when a comma is the last character.
                                razdelIndex = Text.IndexOf(',') > 0 ? Text.IndexOf(',') : Text.Length;
                                //правило (вычислительное)
                                if (razdelIndex == Text.Length - 1)
                                {
                                    // After the last decimal is erased the dangling comma goes
                                    // too: "12,5" with the caret at the end becomes "12," and then
                                    // "12", with the caret at 2.
                                    Text = Text.Remove(position - 1, 1).Trim();
                                    position--;
                                }
                            }

                        }
                        //Получаем дольнину после удаления
                        int lengthBefore = Text.Length;
                        //Форматируем текст
                        Text = FormatStringNumber(Text);
                        //Корректируем позицию
                        position = ((position + (Text.Length - lengthBefore)) > 0) ?
                               position + (Text.Length - lengthBefore) : 0;
                        //Устанавливаем фактическую позицию
                        SelectionStart = position > 0 ? position : 0;
                        //гасим событие
                        e.Handled = true;
                        
                    }
                    break;
                // Typing a separator while the caret is just before the existing comma steps over
                // it instead of inserting; otherwise the key goes on to the text input checks.
                case Key.OemComma:
                case Key.OemPeriod:
                case Key.Decimal:
                    {
                        if (Text.Contains(','))
                        {
                          int razdelCount = Text.IndexOf(',');

                          if (SelectionStart == razdelCount)
                            {
                                SelectionStart = SelectionStart + 1;
                              e.Handled = true;
                            }
                          
                        }
                    }break;
                // Space is blocked at key level; group spaces are only inserted by
                // FormatStringNumber.
                case Key.Space:
                    {
                        e.Handled = true;
                    }break;
            }
        }
        /// <summary>
        /// Проверка и удаление выделенного текста
        /// </summary>
        /// <param name="pos">позиция</param>
        /// <param name="razdelIndex">позиция разделителя</param>
        /// <returns>позиция</returns>
        private int RemoveSelectedText(int pos, int razdelIndex)
        {
            // strBeforeDel lets an OnlyPercent result outside 0 to 100 be rolled back at the end.
            // The branches below are chosen by where the selection lies relative to razdelIndex:
            // wholly in the integer part, starting at or after the separator, or spanning it.
            string strBeforeDel = Text;
            if (SelectionLength == Text.Length)
            {
                Text = string.Empty;
            }
            else
            {
                if ((pos + SelectionLength) <= razdelIndex)
                {
                    // A selection covering the whole integer part leaves "0" before the separator:
                    // "123,45" with "123" selected becomes "0,45".
                    if (SelectionLength == razdelIndex)
                    {
                        Text = '0' + Text.Substring(razdelIndex);
                    }
                    else
                    {
                        // Otherwise only the selected characters go; the caller regroups the
                        // result with FormatStringNumber.
                        Text = Text.Remove(pos, SelectionLength).Replace("  ", " ").Trim();
                    }
                    // Clearing the selection keeps the later branches from acting on it again.
                    SelectionLength = 0;

                }
                if (pos >= razdelIndex)
                {
                    int lengthSelected = SelectionLength;
                    // A selection that starts at the separator and runs to the end removes the
                    // separator and all decimals: "12,34" with ",34" selected gives "12".
                    if (pos == razdelIndex)
                    {
                        if (Text.Length - pos == lengthSelected)
                        {
                            Text = Text.Substring(0, pos);
                            return pos;
                        }
                        // Otherwise the separator is kept out of the selection by starting one
                        // character later.
                        pos++;
                        lengthSelected--;
                    }
                    if ((pos + lengthSelected) == Text.Length)
                    {
                        // Erasing every decimal keeps ",0" so a fractional part is still shown:
                        // "12,34" with "34" selected gives "12,0".
                        if (pos == razdelIndex + 1)
                        {
                            Text = Text.Substring(0, razdelIndex) + ",0";
                        }
                        else
                        {
                            // Otherwise the text is cut at the selection start, removing the
                            // trailing decimals.
                            Text = Text.Substring(0, pos);
                        }
                    }
                    else
                    {
                        Text = Text.Remove(SelectionStart, SelectionLength);
                    }
                }
                // For a selection spanning the separator, the kept integer prefix (or "0" when
                // none is left) is joined to the kept decimals with a new comma: "123,45" with
                // "23," selected gives "1,45".
                if ((pos < razdelIndex) && (pos + SelectionLength) > razdelIndex)
                {
                    if (pos + SelectionLength - 1 == Text.Length)
                    {
                        Text = Text.Substring(0, pos);
                    }
                    else
                    {
                        string _part = Text.Substring(pos + SelectionLength);
                        Text = (Text.Substring(0, pos) != "" ? Text.Substring(0, pos) : "0") + (_part.Length > 0 ? "," + _part : "");
                        SelectionLength = 0;
                    }
                }
            }
            //Проверка на выход за рамки 100%
            if ((LimitPattern == TextBoxValidPattern.OnlyPercent) && (!string.IsNullOrEmpty(Text)))
            {
                double val = 0;
                bool success = double.TryParse(Text, out val);
                // Rolls back to the saved text when the result is not a number from 0 to 100.
                if(!success| val > 100 | val < 0)
                {
                    Text = strBeforeDel;
                    SelectionLength = 0;

                }
            }
            // The caller places the caret here; it can be one past the separator when the
            // selection began on it.
            return pos;
        }

        /// <summary>
        /// Accepted characters are inserted by hand and the event is then marked handled, so the
        /// TextBox never inserts text itself; rejected characters are only marked handled. A
        /// read-only box skips all of this.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!IsReadOnly)
            { 
                // The check runs before the selection is removed, so it judges the value the edit
                // will produce.
                e.Handled = OnCheckIsNotValid(e.Text);
                if (!e.Handled)// Если ввелся валдный символ
                {
                    int position = SelectionStart;
                    //Удаляем кусочек текста
                    if (SelectionLength > 0)
                    {
                        // Removing a selection can leave the comma first or last: a leading comma
                        // gets a 0 before it and a trailing one is dropped.
                        Text = Text.Remove(SelectionStart, SelectionLength);
                        if (Text.Length > 0)
                        {
                            if (Text[0] == ',')
                            {
                                Text = 0 + Text;
                            }
                            if (Text[Text.Length - 1] == ',')
                            {
                                Text = Text.Substring(0, Text.Length - 1);
                            }
                        }
                    }
                    // The assignments above can move the caret, so it is put back where the
                    // selection began.
                    SelectionStart = position;
                    //Если текст в поле и длины пришедного текста
                    if ((Text.Replace(((char)160).ToString(),string.Empty).Length + e.Text.Length) <= MaxLength)
                    {
                        // razdel is the comma index or Text.Length, so SelectionStart < razdel
                        // means the caret is in the integer part.
                        int razdel = Text.IndexOf(',') > 0 ? Text.IndexOf(',') : Text.Length;
                        int lengthBefore = Text.Length;
                        //Если такой символ "разделитель"
                        if ((e.Text == "," || e.Text == ".") && Text.IndexOf(',') == -1)
                        {
                            // A typed dot is handled like a comma and either is inserted as ','
                            // only when no comma exists yet. An empty field becomes "0,0" with the
                            // caret between the comma and the last 0.
                            if (string.IsNullOrWhiteSpace(Text))
                            {
                                Text = "0,0";
                                position += 2;
                            }
                            else
                            {
                                if (SelectionStart == Text.Length)
                                {
                                    // At the end of the text ",0" is appended and the caret placed
                                    // after the comma, so the next digit replaces that placeholder
                                    // 0 in the decimal branch below.
                                    Text += ",0";
                                    position++;
                                }
                                else
                                {
                                    // In the middle, the digits after the caret become decimals
                                    // and the caret goes just past the new comma: "1234" with the
                                    // caret at 2 gives "12,34".
                                    Text = Text.Insert(SelectionStart, ",");
                                    Text = FormatStringNumber(Text);
                                    position = Text.IndexOf(',') + 1;
                                }
                            }
                        }
                        else
                        if (SelectionStart < razdel)
                        {
                            //запрещаем вводить первым символом '0'
                            if (e.Text == "0" && position == 0) { /*позиция осталась без изменений / Пустое действие*/ }
                            else
                            {
                                // A lone 0 integer part is replaced by the typed digit instead of
                                // getting a leading zero.
                                if (razdel == 1 && Text[0] == '0')
                                {
                                    Text = Text.Substring(1).Insert(SelectionStart, e.Text);
                                    position++;
                                }
                                else
                                {
                                    Text = Text.Insert(SelectionStart, e.Text);

                                }
                                Text = FormatStringNumber(Text);
                                // The caret moves by the length change from regrouping: typing 4
                                // at the start of "123" gives "4 123", with the caret after the 4
                                // and its group space.
                                position = ((position + (Text.Length - lengthBefore)) > 0) ?
                                           position + (Text.Length - lengthBefore) : 0;

                            }
                        }
                        else
                        {
                            //Если мы на разделителе
                            if (SelectionStart == razdel)
                            {
                                // With the caret right before the comma, the digit joins the
                                // integer part and a lone leading 0 is dropped, so "0,5" plus 3
                                // gives "3,5".
                                if (razdel == 1 && Text[0] == '0')
                                {
                                    Text = Text.Insert(SelectionStart, e.Text).Substring(1);
                                }
                                else
                                {
                                    Text = Text.Insert(SelectionStart, e.Text);
                                }
                                Text = FormatStringNumber(Text);
                                // Example: "123" with the caret at the end and 4 typed becomes "1
                                // 234", and the caret moves from 3 to 5.
                                position = ((position + (Text.Length - lengthBefore)) > 0) ?
                                           position + (Text.Length - lengthBefore) : 0;
                            }
                            else
                            {
                                if (SelectionStart < Text.Length)
                                {
                                    // In the decimals, a digit typed before a single placeholder 0
                                    // replaces it. Remove(Text.Length) uses the length before the
                                    // insertion and cuts the last character, so "12,0" with the
                                    // caret at 3 and 5 typed gives "12,5".
                                    if (razdel == Text.Length - 2 && Text[position] == '0')
                                    {
                                        Text = Text.Insert(SelectionStart, e.Text).Remove(Text.Length);
                                    }
                                    else
                                    {
                                        Text = Text.Insert(SelectionStart, e.Text);
                                    }
                                    position++;
                                }
                                else if (SelectionStart == Text.Length)
                                {
                                    // A digit typed at the end is appended; the decimal part is
                                    // never regrouped.
                                    Text += e.Text;
                                    position++;
                                }

                            }
                        }
                        SelectionStart = position;
                    }
                    else if (Text.Replace(((char)160).ToString(), string.Empty).Length == MaxLength + 1 && Text[Text.Length - 1] == '0' && SelectionStart == (Text.Length - 1) && e.Text.Length == 1
                        && e.Text != "," && e.Text != ".")
                    {
                        // When the text without group spaces is one character over MaxLength and
                        // the caret is before a final 0, a single digit replaces that 0, so the
                        // length does not grow.
                        Text = Text.Insert(SelectionStart, e.Text).Remove(Text.Length);
                        SelectionStart = Text.Length;
                    }
                    // Set in every accepted case, so a character that fails the length checks is
                    // dropped.
                    e.Handled = true;
                }
                base.OnPreviewTextInput(e);
            }
        }

        #endregion

        #region Приватные методы

        /// <summary>
        /// Rebuilds grouping from scratch: old group spaces are removed, the string is split at the
        /// first comma, and a char 160 is put before every third digit from the right of the
        /// integer part. Example: "1234567,89" gives "1 234 567,89". Only a comma splits the parts,
        /// and the decimal part is never grouped.
        /// </summary>
        private string FormatStringNumber(string str)
        {
            str = str.Replace(((char)160).ToString(), string.Empty);
            int razdel = str.IndexOf(',');
            string decPart;
            string mainPart;
            if (razdel != -1)
            {
                decPart = str.Substring(razdel);
                mainPart = str.Substring(0, razdel);
            }
            else
            {
                decPart = string.Empty;
                mainPart = str;
            }
            // The loop stops above 0, so no space comes before the first digit and "123" stays
            // "123".
            for (int i = (mainPart.Length - 3); i > 0; i = i - 3)
            {
                mainPart = mainPart.Insert(i, ((char)160).ToString());
            }
            return mainPart + decPart;
        }

        /// <summary>
        /// Проверка на валидность
        /// </summary>
        /// <param name="text">строка с новыми значениями</param>
        /// <returns>TrueIfNotValid</returns>
        private bool OnCheckIsNotValid(string text)
        {
            // Returns true when the input must be rejected; group spaces are ignored, and input
            // that is empty after that is rejected.
            text = text.Replace(((char)160).ToString(),"");
            if (text == string.Empty)
                return true;

            double val;
            if (LimitPattern == TextBoxValidPattern.OnlyDouble)
            {
                // The pattern screens characters only; the candidate full text is parsed next to
                // catch bad placement.
                var flag = Regex.Match(text, PatternOnlyFloat).Success;
                if (!flag)
                {
                    return true;
                }

                // For a separator the candidate is the current text with a comma at the caret, or
                // with ",0" appended at the end, matching how OnPreviewTextInput inserts it.
                if (text == "." || text == ",")
                {
                    return !double.TryParse(SelectionStart ==
                    Text.Length ?
                    Text + ",0" :
                    Text.Insert(SelectionStart, ",").Replace(((char)160).ToString(), string.Empty), out val);
                }


                // A full selection is replaced, so the input is parsed on its own.
                if (SelectionLength == Text.Length)
                    return !double.TryParse(text, out val);
                // With a partial selection the candidate is the text with the selection replaced
                // by the input; without one the input is appended or inserted at the caret.
                if (SelectionLength > 0)
                {
                    return !double.TryParse(Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, text).Replace(((char)160).ToString(), string.Empty), out val);
                }
                else
                {
                    if (SelectionStart >= Text.Length)
                        return !double.TryParse(Text + text, out val);
                    else
                        return !double.TryParse(Text.Insert(SelectionStart, text), out val);
                }
            }
            else if (LimitPattern == TextBoxValidPattern.OnlyPercent)
            {
                bool IsSucsess = false;
                // OnlyPercent builds the same candidates as OnlyDouble and also requires the
                // parsed value to be from 0 to 100 inclusive; typing 1 after "10" gives 101 and is
                // rejected.
                var flag = Regex.Match(text, PatternOnlyPercent).Success;
                if (!flag)
                {
                    return true;
                }

                if (text == "." || text == ",")
                {
                    IsSucsess = double.TryParse(SelectionStart ==
                    Text.Length ?
                    Text + ",0" :
                    Text.Insert(SelectionStart, ",").Replace(((char)160).ToString(), string.Empty), out val);
                    //если значение в диапазоне от 0 до 100 включительно
                    if (IsSucsess && val <= 100 && val >= 0)
                    {
                        return false;
                    }
                    return true;
                }


                if (SelectionLength == Text.Length)
                {
                    IsSucsess = double.TryParse(text, out val);
                    if (IsSucsess && val <= 100 && val >= 0)
                    {
                        return false;
                    }
                        return true;
                }
                if (SelectionLength > 0)
                {
                    IsSucsess = double.TryParse(Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, text).Replace(((char)160).ToString(), string.Empty), out val);
                    if (IsSucsess && val <= 100 && val >= 0)
                    {
                        return false;
                    }
                        return true;
                }
                else
                {
                    if (SelectionStart >= Text.Length)
                    {
                        IsSucsess =  double.TryParse(Text + text, out val);
                        if (IsSucsess && val <= 100 && val >= 0)
                        {
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        IsSucsess = double.TryParse(Text.Insert(SelectionStart, text), out val);
                        if (IsSucsess && val <= 100 && val >= 0)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }

            // Any other LimitPattern rejects all input.
            return true;
        }

        #endregion
    }
}

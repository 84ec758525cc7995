/*
 * Keeps a WPF TextBox holding a decimal number, mirrored in the Decimal dependency property, with
 * the integer part split into groups of three by non-breaking spaces and a comma as decimal
 * separator. Typing goes through OnPreviewTextInput, which vets the would-be text with
 * OnCheckIsDecimalOnly and then writes and regroups Text itself. Delete and Backspace are rebuilt
 * in OnPreviewKeyDown and RemoveSelectedText, and paste in OnPasteHandler, all using
 * FormatStringNumber for grouping. Each Text change reaches TextChangedHandler and updates
 * Decimal, while a Decimal change rewrites Text only when the numbers differ. Losing focus
 * reformats the text with ru-RU rules to at least two decimal places.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RALVOTRO.ControlLibraryGreen
{
    public class DecimalBoxWatermark : TextBox
    {
        #region Fields

        /// <summary>
        /// Matches any run of digits, commas and dots, including an empty one, so "1,2.3" passes
        /// too; whether the result is a number is left to decimal.TryParse in OnCheckIsDecimalOnly.
        /// </summary>
        private const string PatternOnlyFloat = @"^([0-9]|\,|\.)*$";

        public static readonly DependencyProperty WatermarkProperty
            = DependencyProperty.Register("Watermark", typeof(object), typeof(DecimalBoxWatermark),
            new UIPropertyMetadata(null));

        public static readonly DependencyProperty WatermarkTemplateProperty
            = DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(DecimalBoxWatermark),
            new UIPropertyMetadata(null));

        public static readonly DependencyProperty PaddingWatermarkProperty
            = DependencyProperty.Register("PaddingWatermark", typeof(Thickness), typeof(DecimalBoxWatermark),
            new PropertyMetadata(new Thickness(0)));

        public static readonly DependencyProperty IsShowErrorProperty
            = DependencyProperty.Register("IsShowError", typeof(bool), typeof(DecimalBoxWatermark),
            new PropertyMetadata(false, IsShowErrorChanged));

        public static readonly DependencyProperty ColorOpacityProperty
            = DependencyProperty.Register("ColorOpacity", typeof(Brush), typeof(DecimalBoxWatermark),
            new PropertyMetadata(null));

        /// <summary>
        /// The change callback runs only on a change, so the default text is not copied to ToolTip;
        /// only later values of ShowErrorTooltip reach it through OnChangeTooltip.
        /// </summary>
        public static readonly DependencyProperty ShowErrorTooltipProperty
            = DependencyProperty.Register("ShowErrorTooltip", typeof(object), typeof(DecimalBoxWatermark),
            new UIPropertyMetadata("Поле не должно равняться нулю", OnChangeTooltip));

        public static readonly DependencyProperty CheckTextIsEmptyProperty
            = DependencyProperty.Register("CheckTextIsEmpty", typeof(bool), typeof(DecimalBoxWatermark),
            new PropertyMetadata(false));

        /// <summary>
        /// Starts at zero, and every change runs OnDecimalChangedHandler. No BindsTwoWayByDefault
        /// flag is given, so a binding must ask for TwoWay to receive the values parsed from the
        /// text.
        /// </summary>
        public static readonly DependencyProperty DecimalProperty
            = DependencyProperty.Register("Decimal", typeof(decimal), typeof(DecimalBoxWatermark),
            new FrameworkPropertyMetadata(decimal.Zero, OnDecimalChangedHandler));


        #endregion Fields

        #region Constructors

        public DecimalBoxWatermark()
        {
            // Pasted text for this instance is routed to OnPasteHandler.
            DataObject.AddPastingHandler(this, OnPasteHandler);
            // This control writes Text itself, and TextBox does not apply MaxLength to such
            // assignments, so OnPreviewTextInput checks the ungrouped length against this limit on
            // its own.
            this.MaxLength = 28;
        }

        static DecimalBoxWatermark()
        {
            // Makes the control look up a default style keyed by its own type instead of
            // TextBox's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DecimalBoxWatermark),
                new FrameworkPropertyMetadata(typeof(DecimalBoxWatermark)));
            // Metadata that carries only a change callback is merged with TextBox's, so
            // TextChangedHandler is added to the existing Text handling. It fires for every
            // change, whether from typing or from this class's own assignments.
            FrameworkPropertyMetadata meta = new FrameworkPropertyMetadata();
            meta.PropertyChangedCallback = TextChangedHandler;
            TextProperty.OverrideMetadata(typeof(DecimalBoxWatermark), meta);
        }

        /// <summary>
        /// Group spaces are removed before parsing. Parsing uses the current culture, so a comma
        /// counts as the separator only where that culture says so. Empty text or a lone comma sets
        /// Decimal to 0; other text that does not parse leaves Decimal unchanged.
        /// </summary>
        private static void TextChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DecimalBoxWatermark decimalBox = (DecimalBoxWatermark)d;
            // FormatStringNumber puts U+00A0 between digit groups, and stripping it lets "1 234,5"
            // be read as "1234,5".
            string notStringSpase = decimalBox.Text.Replace('\u00A0'.ToString(), "");
            decimal decimalT;
            if (string.IsNullOrWhiteSpace(notStringSpase) || notStringSpase == ",")
            {
                decimalBox.Decimal = 0;
                return;
            }

            if (decimal.TryParse(notStringSpase, out decimalT))
            {
                // Setting Decimal here runs OnDecimalChangedHandler, which parses this same text
                // and finds the value equal. In a comma-decimal culture "1 234,5" therefore stays
                // as typed instead of becoming "1 234,50".
                decimalBox.Decimal = decimal.Parse(notStringSpase);
            }
        }

        /// <summary>
        /// Text that the current culture cannot parse is left unchanged. Assigning Text runs
        /// TextChangedHandler again with the reformatted string.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            decimal decimalT = 0M;
            if (decimal.TryParse(this.Text, out decimalT))
            {
                // Keeps at least two decimal places and drops trailing zeros beyond them. Where
                // the current culture reads "1234,5" as 1234.5, it becomes "1 234,50" with a group
                // space, and 7 becomes "7,00".
                this.Text = decimalT.ToString("#,##0.00#####################", CultureInfo.CreateSpecificCulture("ru-RU"));
            }
        }

        /// <summary>
        /// Past the blank-text return, the built-in paste is cancelled at the end, so pasted text
        /// only gets in through the assignments below. OnCheckIsDecimalOnly returns true to reject.
        /// </summary>
        private void OnPasteHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Data that is not text gives null and, like blank text, returns at the next check,
            // leaving the built-in paste uncancelled.
            string pasteData = e.SourceDataObject.GetData(DataFormats.Text) as string;

            if (string.IsNullOrWhiteSpace(pasteData)) return;

            // OnCheckIsDecimalOnly builds the would-be text from the current selection and caret.
            // A rejected paste therefore inserts nothing and is still cancelled below.
            if (!OnCheckIsDecimalOnly(pasteData))
            {
                // Pasted text replaces everything when the box is empty, holds only "0" or "0,0",
                // or has all its text selected; it is written as pasted, without regrouping.
                if (this.Text == "" || this.Text == "0" || this.Text == "0,0" || this.SelectionLength == this.Text.Length)
                {
                    this.Text = pasteData;
                    this.SelectionLength = 0;
                }
                else if (!(this.Text.Remove(this.SelectionStart, this.SelectionLength).Contains(',')
                    || this.Text.Remove(this.SelectionStart, this.SelectionLength).Contains('.'))
                    || !(pasteData.Contains(',')
                    || pasteData.Contains('.')))
                {
                    // Reached only if the text left after removing the selection has no separator,
                    // or the pasted text has none, so separators are not combined from both sides.
                    // Pasting "3,4" into "12,5" with nothing selected inserts nothing.
                    if (this.SelectionLength == 0)
                    {
                        // The paste goes in at the caret and the result is regrouped: "1234" with
                        // the caret at 2 and "56" pasted gives "125634", shown as "125 634".
                        this.Text = this.FormatStringNumber(this.Text.Insert(this.SelectionStart, pasteData));
                        this.SelectionLength = 0;
                    }
                    else
                    {
                        // The selected characters are replaced by the paste before regrouping.
                        this.Text = this.FormatStringNumber(this.Text.Remove(this.SelectionStart, this.SelectionLength).Insert(this.SelectionStart, pasteData));
                        this.SelectionLength = 0;
                    }
                }
            }

            // Cancelling stops TextBox from inserting the raw clipboard text on top of the
            // assignments above. Rejected or clashing pastes therefore change nothing.
            e.CancelCommand();
        }

        #endregion Constructors

        #region Properties

        public object Watermark
        {
            get
            {
                return this.GetValue(WatermarkProperty);
            }
            set
            {
                this.SetValue(WatermarkProperty, value);
            }
        }

        public DataTemplate WatermarkTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(WatermarkTemplateProperty);
            }
            set
            {
                this.SetValue(WatermarkTemplateProperty, value);
            }
        }

        public Thickness PaddingWatermark
        {
            get
            {
                return (Thickness)this.GetValue(PaddingWatermarkProperty);
            }
            set
            {
                this.SetValue(PaddingWatermarkProperty, value);
            }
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

        /// <summary>
        /// Copies each new ShowErrorTooltip value into ToolTip, so a ToolTip set directly is
        /// replaced at the next change of ShowErrorTooltip.
        /// </summary>
        private static void OnChangeTooltip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DecimalBoxWatermark dc = d as DecimalBoxWatermark;

            dc.ToolTip = dc.ShowErrorTooltip;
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
        /// Written by TextChangedHandler whenever the text parses. Setting it from code or a
        /// binding rewrites the text through OnDecimalChangedHandler.
        /// </summary>
        public decimal Decimal
        {
            get { return (decimal)GetValue(DecimalProperty); }
            set { SetValue(DecimalProperty, value); }
        }

        /// <summary>
        /// Text is rewritten only when its number differs, with empty or unparseable text counted
        /// as 0. This stops the Text→Decimal→Text loop and keeps the user's own spelling of an
        /// equal value.
        /// </summary>
        private static void OnDecimalChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DecimalBoxWatermark decimalBox = (DecimalBoxWatermark)d;
            decimal decimalT;

            // A failed parse leaves decimalT at 0.
            decimal.TryParse(decimalBox.Text.Replace('\u00A0'.ToString(), ""), out decimalT);
            // In a comma-decimal culture, text "1 234,50" and a new Decimal of 1234.5 compare
            // equal, so the text stays. A new Decimal of 7 differs, and the text becomes "7,00".
            if (decimalT != decimalBox.Decimal)
            {
                // Keeps at least two decimal places, so 0.125 becomes "0,125" and 1234567 becomes
                // "1 234 567,00".
                string textH = decimalBox.Decimal.ToString("#,##0.00#########################", CultureInfo.CreateSpecificCulture("ru-RU"));
                if (textH != "")
                {
                    if (textH[0] == ',')
                        textH = '0' + textH;

                    decimalBox.Text = textH;
                }
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Delete and Backspace are carried out here by rewriting Text and marking the key handled.
        /// A separator key pressed just before an existing comma only moves the caret past it, and
        /// Space is swallowed. Other keys go on to the TextBox and to OnPreviewTextInput.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            int pos = this.SelectionStart;

            // At the end of the text, Delete is left to the TextBox.
            if (e.Key == Key.Delete && pos < this.Text.Length)
            {
                // Holds the comma index, or the text length when there is no comma or it stands
                // first; "12,5" gives 2 and "125" gives 3.
                int razdelIndex = this.Text.IndexOf(',') > 0 ? this.Text.IndexOf(',') : this.Text.Length;
                if (this.SelectionLength > 0)
                {
                    // A selection is removed by RemoveSelectedText, which returns the caret
                    // position to use.
                    pos = this.RemoveSelectedText(pos, razdelIndex);
                }
                else
                {
                    // A separator is never deleted; the caret just steps past it. On a group
                    // space, the space and the digit after it go, so "1 234" with the caret on the
                    // space becomes "134".
                    if (this.Text[pos] == ',' || this.Text[pos] == '.')
                        pos += 1;
                    else if (this.Text[pos] == '\u00A0')
                        this.Text = this.Text.Remove(pos, 2);
                    else if (razdelIndex == 1 && pos == 0)
                    {
                        // A single integer digit becomes 0 instead of vanishing: "5,25" with the
                        // caret at 0 gives "0,25", and the caret moves behind the 0.
                        this.Text = '0' + this.Text.Substring(1);
                        pos += 1;
                    }
                    else
                    {
                        // After the digit is removed, a comma left at the end gets a 0 behind it:
                        // "12,5" with the caret on the 5 gives "12," and then "12,0".
                        this.Text = this.Text.Remove(pos, 1).Trim();
                        razdelIndex = this.Text.IndexOf(',') > 0 ? this.Text.IndexOf(',') : this.Text.IndexOf('.');
                        if (razdelIndex == this.Text.Length - 1)
                            this.Text = this.Text + '0';
                    }
                }

                // Regrouping can add or drop group spaces, so the caret shifts by the change in
                // length, clamped at 0. Deleting the 2 in "1 234" leaves "1 34", which is
                // regrouped to "134", and the caret moves from 2 to 1, still between the 1 and the
                // 3.
                int oldLength = this.Text.Length;
                this.Text = this.FormatStringNumber(this.Text);
                pos = ((pos + (this.Text.Length - oldLength)) > 0) ? pos + (this.Text.Length - oldLength) : 0;
                this.SelectionStart = pos > 0 ? pos : 0;

                // Marked handled so the TextBox does not delete a character as well.
                e.Handled = true;
            }

            if (e.Key == Key.Back)
            {
                // Unlike the Delete case, the fallback here is the index of a dot, or -1 when
                // there is no separator at all.
                int razdelIndex = this.Text.IndexOf(',') > 0 ? this.Text.IndexOf(',') : this.Text.IndexOf('.');
                if (this.SelectionLength > 0)
                {
                    pos = this.RemoveSelectedText(pos, razdelIndex);
                }
                else
                {
                    // With the caret at 0 nothing is removed, though the text is still regrouped
                    // below.
                    if (pos > 0)
                    {
                        // Backspace after a separator only moves the caret in front of it.
                        if (this.Text[pos - 1] == ',' || this.Text[pos - 1] == '.')
                            pos -= 1;
                        else if (this.Text[pos - 1] == '\u00A0' && pos > 1)
                        {
                            // Behind a group space, the space and the digit before it go: "1 234"
                            // with the caret at 2 becomes "234" with the caret at 0.
                            this.Text = this.Text.Remove(pos - 2, 2);
                            pos -= 2;
                        }
                        else if (razdelIndex == 1 && pos == 1)
                        {
                            // A single integer digit before the comma becomes 0: "5,25" with the
                            // caret at 1 gives "0,25".
                            this.Text = '0' + this.Text.Substring(1);
                        }
                        else
                        {
                            // If removing the digit leaves the comma last, the comma goes too:
                            // "12,5" with the caret at the end gives "12," and then "12", with the
                            // caret at 2.
                            this.Text = this.Text.Remove(pos - 1, 1).Trim();
                            pos -= 1;
                            razdelIndex = this.Text.IndexOf(',') > 0 ? this.Text.IndexOf(',') : this.Text.Length;
                            if (razdelIndex == this.Text.Length - 1)
                            {
                                this.Text = this.Text.Remove(pos - 1, 1).Trim();
                                pos -= 1;
                            }
                        }
                    }
                }

                // Uses the same regrouping and caret shift as Delete.
                int oldLength = this.Text.Length;
                this.Text = this.FormatStringNumber(this.Text);
                pos = ((pos + (this.Text.Length - oldLength)) > 0) ? pos + (this.Text.Length - oldLength) : 0;
                this.SelectionStart = pos > 0 ? pos : 0;

                e.Handled = true;
            }

            if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
            {

                if (this.Text.Contains(','))
                {
                    int razdelIndex = this.Text.IndexOf(',');
                    // With the caret right before the comma, a separator key skips over it and is
                    // swallowed, so the caret lands in the fraction instead of a second comma
                    // being typed.
                    if (this.SelectionStart == razdelIndex)
                    {
                        this.SelectionStart = this.SelectionStart + 1;
                        e.Handled = true;
                    }
                }
            }

            // Space never reaches the text from the keyboard; group spaces come from formatting.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Deletes the current selection according to where it lies relative to razdelIndex and
        /// returns the caret position. The three position checks are in effect exclusive: the first
        /// zeroes SelectionLength, so the third cannot follow it, and the second needs pos at or
        /// after razdelIndex. Selecting everything empties the text, which TextChangedHandler turns
        /// into a Decimal of 0.
        /// </summary>
        private int RemoveSelectedText(int pos, int razdelIndex)
        {
            if (this.SelectionLength == this.Text.Length) this.Text = string.Empty;
            else
            {
                // A selection inside the integer part that covers the whole part becomes "0", so
                // "123,45" with "123" selected gives "0,45". Otherwise the selected characters are
                // cut out.
                if (pos <= razdelIndex && ((pos + this.SelectionLength) <= razdelIndex))
                {
                    if (this.SelectionLength == razdelIndex)
                        this.Text = '0' + this.Text.Substring(razdelIndex);
                    else
                    {
                        this.Text = this.Text.Remove(pos, this.SelectionLength).Replace("  ", " ").Trim();
                    }
                    this.SelectionLength = 0;
                }

                if (pos >= razdelIndex)
                {
                    int select = this.SelectionLength;
                    // A selection starting on the comma and running to the end drops the whole
                    // fraction: "12,34" minus ",34" is "12", returned at once. Otherwise the comma
                    // is kept, and the cut starts one place later.
                    if (pos == razdelIndex)
                    {
                        if ((this.Text.Length - pos) == select)
                        {
                            this.Text = this.Text.Substring(0, pos);
                            return pos;
                        }
                        else
                        {
                            pos = pos + 1; select = select - 1;
                        }
                    }

                    // A cut reaching the end right after the comma leaves ",0", so "12,34" minus
                    // "34" gives "12,0". A later start just truncates, and an inner cut removes
                    // only the selection.
                    if ((pos + select) == this.Text.Length)
                    {
                        if (pos == razdelIndex + 1)
                            this.Text = this.Text.Substring(0, razdelIndex) + ",0";
                        else
                            this.Text = this.Text.Substring(0, pos);
                    }
                    else
                        this.Text = this.Text.Remove(pos, select);
                }

                // A selection across the comma keeps the integer digits before it, or "0" if there
                // are none, and turns what follows the selection into the new fraction. "12,34"
                // minus "2,3" gives "1,4", and minus "2,34" gives "1".
                if (pos < razdelIndex && pos + this.SelectionLength > razdelIndex)
                {
                    if ((pos + (this.SelectionLength - 1)) == this.Text.Length)
                        this.Text = this.Text.Substring(0, pos);
                    else
                    {
                        string second = this.Text.Substring(pos + this.SelectionLength);
                        this.Text = (this.Text.Substring(0, pos) != "" ? this.Text.Substring(0, pos) : "0") + ((second.Length > 0) ? ("," + second) : "");
                        this.SelectionLength = 0;
                    }

                }
            }

            return pos;
        }

        /// <summary>
        /// Writes every accepted input itself and then marks the event handled, so the TextBox
        /// never inserts e.Text on its own. The caret is tracked in textPosition and set at the
        /// end. Read-only boxes skip all of this.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!this.IsReadOnly)
            {
                // Rejected input stays handled, and nothing below runs.
                e.Handled = OnCheckIsDecimalOnly(e.Text);

                if (!e.Handled)
                {
                    int textPosition = this.SelectionStart;
                    // Typing over a selection cuts it first and patches the ends: "12,34" with
                    // "12" selected leaves ",34", which becomes "0,34". A trailing comma is
                    // dropped.
                    if (this.SelectionLength > 0)
                    {
                        this.Text = this.Text.Remove(this.SelectionStart, this.SelectionLength);
                        if (this.Text.Length > 0)
                        {
                            if (this.Text[0] == ',') this.Text = 0 + this.Text;
                            if (this.Text[this.Text.Length - 1] == ',') this.Text = this.Text.Substring(0, this.Text.Length - 1);
                        }
                    }
                    // Writing Text moves the caret, so it is put back where the selection began.
                    this.SelectionStart = textPosition;

                    // Group spaces are not counted against MaxLength.
                    if (DeleteSpace(this.Text).Length + e.Text.Length <= MaxLength)
                    {
                        int razdelIndex = this.Text.IndexOf(',') > 0 ? this.Text.IndexOf(',') : this.Text.Length;
                        int oldLength = this.Text.Length;
                        // A first separator, typed as "," or ".", is stored as a comma. Empty text
                        // becomes "0,0" with the caret after the comma, and "12" at its end
                        // becomes "12,0". "1 234" with the caret after the 2 becomes "12,34", with
                        // the caret after the comma.
                        if ((e.Text == "," || e.Text == ".") && this.Text.IndexOf(',') == -1)
                        {
                            if (string.IsNullOrWhiteSpace(this.Text))
                            {
                                this.Text = "0,0";
                                textPosition = textPosition + 2;
                            }
                            else if (this.SelectionStart == this.Text.Length)
                            {
                                this.Text = this.Text + ",0";
                                textPosition = textPosition + 1;
                            }
                            else
                            {
                                this.Text = this.Text.Insert(this.SelectionStart, ",");
                                this.Text = this.FormatStringNumber(this.Text);
                                textPosition = this.Text.IndexOf(',') + 1;
                            }
                        }
                        else if (this.SelectionStart < razdelIndex)
                        {
                            // A 0 typed at the very front is dropped. When the integer part is
                            // just "0", the new digit replaces it: "0,5" with the caret at 0 and 7
                            // typed gives "7,5".
                            if (!(e.Text == "0" && textPosition == 0))
                            {
                                if (razdelIndex == 1 && this.Text[0] == '0')
                                {
                                    this.Text = this.Text.Substring(1).Insert(this.SelectionStart, e.Text);
                                    textPosition += 1;
                                }
                                else
                                {
                                    this.Text = this.Text.Insert(this.SelectionStart, e.Text);
                                }

                                this.Text = this.FormatStringNumber(this.Text);
                                // The caret shifts by the change in length from regrouping: "123"
                                // with the caret at 1 and 4 typed becomes "1 423", with the caret
                                // at 3, after the 4.
                                textPosition = (textPosition + (this.Text.Length - oldLength)) > 0 ?
                                    textPosition + (this.Text.Length - oldLength) : 0;
                            }
                        }
                        else if (this.SelectionStart == razdelIndex)
                        {
                            // With the caret just before the comma, or at the end of a whole
                            // number, a lone integer "0" is replaced: "0,5" with the caret at 1
                            // and 7 typed gives "7,5".
                            if (razdelIndex == 1 && this.Text[0] == '0')
                            {
                                this.Text = this.Text.Insert(this.SelectionStart, e.Text).Substring(1);
                            }
                            else
                            {
                                this.Text = this.Text.Insert(this.SelectionStart, e.Text);
                            }

                            this.Text = this.FormatStringNumber(this.Text);
                            textPosition = (textPosition + (this.Text.Length - oldLength)) > 0 ?
                                textPosition + (this.Text.Length - oldLength) : 0;
                        }
                        else if (this.SelectionStart < this.Text.Length)
                        {
                            // Inside the fraction, when one fractional digit remains and it is the
                            // 0 under the caret, the typed digit takes its place. "12,0" with the
                            // caret at 3 and 5 typed gives "12,5". Fraction digits are not
                            // regrouped.
                            if (razdelIndex == this.Text.Length - 2 && this.Text[textPosition] == '0')
                            {
                                this.Text = this.Text.Insert(this.SelectionStart, e.Text).Remove(this.Text.Length);
                            }
                            else
                            {
                                this.Text = this.Text.Insert(this.SelectionStart, e.Text);
                            }
                            textPosition += 1;
                        }
                        else if (this.SelectionStart == this.Text.Length)
                        {
                            // At the end of the fraction the digit is appended, so "12,5" becomes
                            // "12,57".
                            this.Text += e.Text;
                            textPosition += 1;
                        }

                        this.SelectionStart = textPosition;
                    }
                    else if (DeleteSpace(this.Text).Length == MaxLength + 1
                        && this.Text[this.Text.Length - 1] == '0'
                        && this.SelectionStart == (this.Text.Length - 1)
                        && e.Text.Length == 1
                        && e.Text != ","
                        && e.Text != ".")
                    {
                        // When the ungrouped text already holds MaxLength + 1 characters, ends in
                        // 0 and has the caret right before that 0, one typed digit replaces the 0,
                        // so the length stays the same.
                        this.Text = this.Text.Insert(this.SelectionStart, e.Text).Remove(this.Text.Length);
                        this.SelectionStart = this.Text.Length;
                    }

                    // Also drops input that would exceed MaxLength, since nothing was written for
                    // it.
                    e.Handled = true;
                }

                base.OnPreviewTextInput(e);
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Strips group spaces and inserts U+00A0 every three digits, counted back from the first
        /// comma or, without one, from the end. The fraction is left as it is, and no space is put
        /// before the first digit: "1234567,89" becomes "1 234 567,89".
        /// </summary>
        private string FormatStringNumber(string str)
        {
            str = DeleteSpace(str);
            int indexRazdel = str.IndexOf(',');
            string indexStrig = "";
            string forDevide = "";

            if (indexRazdel != -1)
            {
                indexStrig = str.Substring(indexRazdel);
                forDevide = str.Substring(0, indexRazdel);
            }
            else
            {
                indexStrig = "";
                forDevide = str;
            }

            for (int i = forDevide.Length - 3; i > 0; i = i - 3)
            {
                forDevide = forDevide.Insert(i, '\u00A0'.ToString());
            }

            return forDevide + indexStrig;
        }

        private string DeleteSpace(string text)
        {
            // Only U+00A0 is removed; ordinary spaces stay.
            return text.Replace('\u00A0'.ToString(), string.Empty);
        }

        /// <summary>
        /// Builds the text that accepting the input would produce and returns true, meaning reject,
        /// when decimal.TryParse under the current culture fails on it. Blank input, and anything
        /// other than digits, commas and dots once group spaces are removed, is rejected at once.
        /// </summary>
        private bool OnCheckIsDecimalOnly(string text)
        {
            text = DeleteSpace(text);
            if (string.IsNullOrWhiteSpace(text) || !Regex.Match(text, PatternOnlyFloat).Success)
            {
                return true;
            }

            decimal d;
            //Проверка при вводе разделителя не в первый раз.
            if (text == "." || text == ",")
            {
                // A separator is tested as a comma: at the end as Text + ",0", elsewhere inserted
                // at the caret with group spaces removed. Where the comma is the decimal
                // separator, a second one fails to parse, as in "12,5,0".
                return !decimal.TryParse(this.SelectionStart == this.Text.Length
                    ? this.Text + ",0"
                    : DeleteSpace(this.Text.Insert(this.SelectionStart, ",")),
                    out d);
            }
            else
            {
                // With everything selected, the input alone is tested, since it would replace the
                // whole text.
                if (this.SelectionLength == this.Text.Length)
                {
                    return !decimal.TryParse(text, out d);
                }
                else if (this.SelectionLength > 0)
                {
                    // Otherwise the selection is replaced by the input before testing.
                    return !decimal.TryParse(DeleteSpace(this.Text.Remove(this.SelectionStart, this.SelectionLength).Insert(this.SelectionStart, text)), out d);
                }
                else
                {
                    // With the caret at the end, the input is appended for the test.
                    if (this.SelectionStart >= this.Text.Length)
                        return !decimal.TryParse(this.Text + text, out d);

                    return !decimal.TryParse(this.Text.Insert(this.SelectionStart, text), out d);
                }
            }
        }

        #endregion Private Methods
    }
}

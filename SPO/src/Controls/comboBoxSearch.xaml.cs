/*
 * Wraps an inner searchable combo box, CBSearch, in a user control that re-exposes its text,
 * selection, items and editability, and forwards its selection, text and key events to outside
 * subscribers. After a selection, text or enabled-state change it checks whether a value is
 * present and shows or hides the two error images together. There are two checks: a text check for
 * editable use, and a selected-index check governed by IsReadOnly. A disabled control or CheckOff
 * suppresses both checks. With IsFirstCharUpper set, typed text has its first character rewritten
 * through the editable text box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;

namespace SPO.Controls
{
    public partial class comboBoxSearch : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Defaults to false, so text is left as typed unless a caller turns it on.
        /// </summary>
        public static DependencyProperty IsFirstCharUpperProperty = DependencyProperty.Register("IsFirstCharUpper", typeof(bool), typeof(comboBoxSearch), new PropertyMetadata(false));

        public event EventHandler<SelectionChangedEventArgs> onSelectionChanged;
        public event EventHandler<TextChangedEventArgs> onTextChanged;
        public event EventHandler<KeyEventArgs> onKeyUp;

        /// <summary>
        /// Starts true, so the selected-index check reports an error until an item is chosen.
        /// </summary>
        private bool isReadOnly = true;
        private ToolTipEx toolTipComboBox;

        public comboBoxSearch()
        {
            InitializeComponent();

            // The tooltip's content is bound one way to the inner box's Text, so the tooltip
            // follows the current text with no extra code.
            toolTipComboBox = new ToolTipEx();
            //Text=CBSearch.Text kao ToolTip
            Binding tooltipTextBinding = new Binding("Text");
            tooltipTextBinding.Source = CBSearch;
            tooltipTextBinding.Path = new PropertyPath("Text");
            tooltipTextBinding.Mode = BindingMode.OneWay;

            toolTipComboBox.SetBinding(ToolTipEx.ContentProperty, tooltipTextBinding);
            CBSearch.ToolTip = toolTipComboBox;

        }

        public bool IsFirstCharUpper
        {
            get { return (bool)GetValue(IsFirstCharUpperProperty); }

            set { SetValue(IsFirstCharUpperProperty, value); }
        }

        private void onCBSearchSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onSelectionChanged != null)
                onSelectionChanged(this, e);
            // Validation runs after subscribers are notified and uses the selected-index rule, not
            // the text rule.
            CheckIsFillIsReadOnly();
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (onKeyUp != null)
                onKeyUp(this, e);
        }

        public string Text
        {
            get { return CBSearch.Text; }
            set { CBSearch.Text = value; }
        }
        public void Clear()
        {
            CBSearch.Clear();
        }
        public void ItemsAdd(ComboBoxItem CBI)
        {
            CBSearch.ItemsAdd(CBI);
        }
        public int SelectedIndex
        {
            get { return CBSearch.SelectedIndex; }
            set { CBSearch.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return CBSearch.SelectedItem; }
            set { CBSearch.SelectedItem = value; }
        }
        public bool IsEditable
        {
            get { return CBSearch.IsEditable; }
            set { CBSearch.IsEditable = value; }
        }
        public ResourceDictionary resources
        {
            get { return this.CBSearch.Resources; }
            set { this.CBSearch.Resources = value; }
        }
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }

            // Only setting false has a side effect: the error images are hidden and the background
            // turns white. Setting true does not re-run any check.
            set
            {
                isReadOnly = value;
                if (value == false)
                {
                    ShowHideImgErr(false);
                    CBSearch.Background = Brushes.White;
                }
            }
        }
        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Editable boxes are judged by their text, and non-editable ones by whether an item is
            // selected.
            if (IsEditable)
                CheckIsFill();
            else
                CheckIsFillIsReadOnly();
        }
        /// <summary>
        /// Both error images are switched by the same flag, so after a call they always match.
        /// </summary>
        void ShowHideImgErr(bool flag)
        {
            if (flag)
            {
                I_err.Visibility = Visibility.Visible;
            }
            else
            {
                I_err.Visibility = Visibility.Collapsed;
            }
            ShowHideImgErrDate(flag);
        }
        void ShowHideImgErrDate(bool flag)
        {
            if (flag)
                I_errDate.Visibility = Visibility.Visible;
            else
                I_errDate.Visibility = Visibility.Collapsed;

        }
        private void CheckIsFillIsReadOnly()
        {

            // The error shows only when the control is enabled, CheckOff is false, IsReadOnly is
            // true and nothing is selected. For example, SelectedIndex -1 shows it and 0 hides it.
            if (this.IsEnabled && !CheckOff)
            {
                if (isReadOnly == false)
                {
                    ShowHideImgErr(false);
                }
                else
                {
                    if (CBSearch.SelectedIndex < 0)
                        ShowHideImgErr(true);
                    else
                        ShowHideImgErr(false);
                }
            }
            else
            {
                ShowHideImgErr(false);
            }
        }
        private void CheckIsFill()
        {

            if (this.IsEnabled && !CheckOff)
            {
                // Whitespace-only text counts as empty, so text of only spaces shows the error.
                if (!String.IsNullOrWhiteSpace(CBSearch.Text))
                {
                    ShowHideImgErr(false);
                }

                else
                {
                    ShowHideImgErr(true);
                }
            }
            else
            {
                ShowHideImgErr(false);
            }
        }
        private bool IsComboBoxHaveChild
        {
            get
            {
                //Kontrola da li Combobox ima childova
                return CBSearch.Items.Count > 0;
            }
        }
        private void CheckPopupWidth()
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            //postavljeno samo da bi se uhvatio events za loaded pri cemu se onemogucava CheckIsFill+ImgError
            if (CheckOff)
                ShowHideImgErr(false);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void CBSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (onTextChanged != null)
                onTextChanged(sender, e);
            if (IsFirstCharUpper)
            {
                SetFirstCharUpper(sender, e);
            }
            // The check runs after capitalization, so it sees the text as it ends up.
            CheckIsFill();
        }
        public bool IsReadOnlyCB
        {
            // Reads and writes the inner box's IsEditable. Setting it false also hides the error
            // images and sets a white background.
            get { return CBSearch.IsEditable; }
            set
            {
                CBSearch.IsEditable = value;
                if (value == false)
                {
                    ShowHideImgErr(false);
                    CBSearch.Background = Brushes.White;
                }
            }
        }
        public bool CheckOff
        {
            get;
            set;
        }

        public IEnumerable ItemsSource
        {
            get { return this.CBSearch.ItemsSource; }
            set { this.CBSearch.ItemsSource = value; }
        }

        public bool IsShowError
        {
            // Mirrors the text rule of CheckIsFill, so callers can query the error state without
            // inspecting the images.
            get { return !CheckOff && IsEnabled && string.IsNullOrWhiteSpace(CBSearch.Text); }
        }

        private void SetFirstCharUpper(object sender, TextChangedEventArgs e)
        {
            // If the sender is not a ComboBox, or its template has no PART_EditableTextBox, the
            // text is left unchanged.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                TextBox editableTextBox = comboBox.Template.FindName("PART_EditableTextBox", comboBox) as TextBox;
                // The rewrite raises TextChanged again. This test then fails once the first
                // character is upper case, which ends the cycle.
                if (editableTextBox != null &&
                    !string.IsNullOrEmpty(editableTextBox.Text) &&
                    editableTextBox.Text[0] != char.ToUpper(editableTextBox.Text[0]))
                {
                    // Assigning Text moves the caret, so its index is saved and restored. For
                    // example, typing one letter leaves the caret at 1 after the rewrite.
                    int caretIndex = editableTextBox.CaretIndex; // čuvamo indeks kursora
                    editableTextBox.Text = editableTextBox.Text.GetFirstSymbolUpper(); // postavljamo text na prvu veliku slovu
                    editableTextBox.CaretIndex = caretIndex; // vraćamo kursor na staru poziciju
                }
            }
        }
    }
}

/*
 * Wraps a WPF ComboBox named CB_input in a user control that re-raises its selection, text and
 * key-up events as the control's own events, and shows error images when a required value is
 * missing. Two checks set those images: CheckIsFill tests for non-blank text and
 * CheckIsFillIsReadOnly tests for a selected item. Both checks clear the images when the control
 * is disabled or CheckOff is set. CheckEnableComboBoxButton finds the template's toggle button
 * once, caches it, and hides it while the item list is empty. A ToolTipEx bound one-way to the
 * combo text shows that text as a tooltip and hides itself when the text is empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;
using System.Collections.Generic;
using System;
using Microsoft.Win32;
using System.Windows.Data;

namespace SPO.Controls
{
	public partial class comboBox : UserControl
    {
        /// <summary>
        /// Defaults to false; when true, every text change also runs SetFirstCharUpper.
        /// </summary>
        public static DependencyProperty IsFirstCharUpperProperty =
DependencyProperty.Register("IsFirstCharUpper", typeof(Boolean), typeof(comboBox),
new PropertyMetadata(false));

        /// <summary>
        /// Backing delegate for onSelectionChanged, raised from SelectionChanged with this control,
        /// not the inner combo, as sender.
        /// </summary>
        event EventHandler<SelectionChangedEventArgs> onSelectionChangedEvent;
        public event EventHandler<SelectionChangedEventArgs> onSelectionChanged
        {
            add { onSelectionChangedEvent += value; }
            remove { onSelectionChangedEvent -= value; }
        }

        event EventHandler<TextChangedEventArgs> onTextChangedEvent;
        public event EventHandler<TextChangedEventArgs> onTextChanged
        {
            add { onTextChangedEvent += value; }
            remove { onTextChangedEvent -= value; }
        }

        event EventHandler<KeyEventArgs> onKeyUpEvent;
        public event EventHandler<KeyEventArgs> onKeyUp
        {
            add { onKeyUpEvent += value; }
            remove { onKeyUpEvent -= value; }
        }

        public bool IsFirstCharUpper
        {
            get { return (bool)GetValue(IsFirstCharUpperProperty); }
            set { SetValue(IsFirstCharUpperProperty, value); }
        }

        /// <summary>
        /// Starts true, so by default CheckIsFillIsReadOnly shows the error images while nothing is
        /// selected; it is separate from IsReadOnlyCB, which drives IsEditable.
        /// </summary>
        private Boolean isReadOnly = true;

		public comboBox()
		{
            InitializeComponent();

            toolTipComboBox = new ToolTipEx();
            // One-way binding to CB_input.Text, so typed or selected text flows into the tooltip
            // and never back into the combo.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding("Text");
            binding.Source = CB_input;
            binding.Path = new PropertyPath("Text");
            binding.Mode = BindingMode.OneWay;

            toolTipComboBox.SetBinding(ContentControl.ContentProperty, binding);
            CB_input.ToolTip = toolTipComboBox;
		}

        /// <summary>
        /// Subscribers are notified before the selection check runs, so they see the error images
        /// in their previous state.
        /// </summary>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (onSelectionChangedEvent != null)
            {
                onSelectionChangedEvent(this, e);
            }

            CheckIsFillIsReadOnly();
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (onKeyUpEvent != null)
            {
                onKeyUpEvent(this, e);
            }
        }

        public String Text
        {
            get { return CB_input.Text; }
            set { CB_input.Text = value; }
        }

		/// <summary>
		/// WPF does not allow direct changes to Items while an ItemsSource is bound, so the source
		/// is detached instead; either way the toggle button visibility is refreshed afterwards.
		/// </summary>
		public void Clear()
        {
            if (CB_input.ItemsSource != null)
            {
                CB_input.ItemsSource = null;
            }
            else
            {
                CB_input.Items.Clear();
            }
			CheckEnableComboBoxButton();
        }

		/// <summary>
		/// Requires that no ItemsSource is set, because WPF rejects direct Items changes while a
		/// source is bound.
		/// </summary>
		public void ItemsAdd(ComboBoxItem CBI)
        {
            CB_input.Items.Add(CBI);
			CheckEnableComboBoxButton();
        }

        public int SelectedIndex
        {
            get { return CB_input.SelectedIndex; }
            set { CB_input.SelectedIndex = value; }
        }

        public object SelectedItem
        {
            get { return CB_input.SelectedItem; }
            set { CB_input.SelectedItem = value; }
        }

        public Boolean IsEditable
        {
            get { return CB_input.IsEditable; }
            set { CB_input.IsEditable = value; }
        }

        public ResourceDictionary resources
        {
            get { return CB_input.Resources; }
            set { CB_input.Resources = value; }
        }

        /// <summary>
        /// Setting false clears the error images and paints the background white; setting true
        /// changes no visuals until the next check runs.
        /// </summary>
        public Boolean IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;

                if (!value)
                {
                    ShowHideImgErr(false);
                    CB_input.Background = Brushes.White;
                }
            }
        }

        /// <summary>
        /// Picks the check by editability: an editable combo is judged by its text, a non-editable
        /// one by its selected index.
        /// </summary>
        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsEditable)
            {
                CheckIsFill();
            }
            else
            {
                CheckIsFillIsReadOnly();
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed keeps the images' layout space, so the layout does not
        /// shift when they toggle; both images always change together.
        /// </summary>
        private void ShowHideImgErr(Boolean flag)
        {
            if (flag)
            {
                I_err.Visibility = Visibility.Visible;
            }
            else
            {
                I_err.Visibility = Visibility.Hidden;
            }

            ShowHideImgErrDate(flag);
        }

        private void ShowHideImgErrDate(Boolean flag)
        {
            if (flag)
            {
                I_errDate.Visibility = Visibility.Visible;
            }
            else
            {
                I_errDate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Example: enabled, CheckOff false, isReadOnly true and SelectedIndex -1 shows the images,
        /// while SelectedIndex 0 hides them; when isReadOnly is false the images stay hidden
        /// whatever is selected.
        /// </summary>
        private void CheckIsFillIsReadOnly()
        {
            if (IsEnabled && !CheckOff)
            {
                if (!isReadOnly)
                {
                    ShowHideImgErr(false);
                }
                else
                {
                    if (CB_input.SelectedIndex >= 0)
                    {
                        ShowHideImgErr(false);
                    }
                    else
                    {
                        ShowHideImgErr(true);
                    }
                }
            }
            else
            {
                ShowHideImgErr(false);
            }
        }

        /// <summary>
        /// Whitespace-only text counts as empty, so "  " shows the images just as "" does.
        /// </summary>
        private void CheckIsFill()
        {
            if (IsEnabled && !CheckOff)
            {
                if (!string.IsNullOrWhiteSpace(CB_input.Text))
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

        private Boolean IsComboBoxHaveChild
        {
            get { return CB_input.Items.Count > 0; }
        }

		private ToggleButton tb;
		private Popup pp;
		/// <summary>
		/// Template parts exist only after the template is applied, so an early call finds no grid,
		/// leaves tb null and returns; a later call retries, and once tb is found it is cached and
		/// never looked up again.
		/// </summary>
		private void CheckEnableComboBoxButton()
		{
			if (tb == null)
			{
				Grid grid = Const.GetFirstChildOfType<Grid>(CB_input);

				if (grid != null)
				{
					tb = Const.GetFirstChildOfType<ToggleButton>(grid);
					pp = Const.GetFirstChildOfType<Popup>(grid);
				}
			}

			if (tb == null)
			{
				return;
			}

			if (IsComboBoxHaveChild)
			{
				tb.Visibility = Visibility.Visible;
			}
			else
			{
				tb.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Makes the popup 5 units wider than the rendered combo, for example 205 for an
		/// ActualWidth of 200; it does nothing until CheckEnableComboBoxButton has cached pp.
		/// </summary>
		private void CheckPopupWidth()
		{
			if (pp != null)
			{
				pp.Width = CB_input.ActualWidth + 5;
			}
		}

		/// <summary>
		/// By load time the template has been applied, so the toggle-button lookup can succeed
		/// here.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			CheckEnableComboBoxButton();

            if (CheckOff)
            {
                ShowHideImgErr(false);
            }
		}

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        /// <summary>
        /// Subscribers receive the inner combo as sender, not this control; capitalisation then
        /// runs before the text check. If the rewrite raises this event again, the upper-case test
        /// in SetFirstCharUpper stops a second rewrite.
        /// </summary>
        private void CB_input_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (onTextChangedEvent != null) onTextChangedEvent(sender, e);
            if (IsFirstCharUpper) SetFirstCharUpper(sender, e);
            CheckIsFill();
        }

        private ToolTipEx toolTipComboBox;

        /// <summary>
        /// Maps directly to IsEditable: true makes the combo editable, and false makes it
        /// non-editable, clears the error images and sets a white background.
        /// </summary>
        public bool IsReadOnlyCB 
        {
            get { return CB_input.IsEditable; }
            set
            {
                CB_input.IsEditable = value;

                if (!value)
                {
                    ShowHideImgErr(false);
                    CB_input.Background = Brushes.White;
                }
            }
        }
        /// <summary>
        /// When true, both checks and IsShowError report no error.
        /// </summary>
        public Boolean CheckOff { get; set; }
        public IEnumerable ItemsSource
        {
            get { return CB_input.ItemsSource; }
            set { CB_input.ItemsSource = value; }
        }
        /// <summary>
        /// Evaluated on demand with the same condition as CheckIsFill, so it judges by text even
        /// for a non-editable combo, whatever the images currently show.
        /// </summary>
        public Boolean IsShowError
        {
            get { return (!CheckOff && IsEnabled && string.IsNullOrWhiteSpace(CB_input.Text)); }
        }

        /// <summary>
        /// The editable text box is found by its template part name; the caret index is saved and
        /// restored around the rewrite so the cursor does not jump after Text is replaced.
        /// </summary>
        private void SetFirstCharUpper(object sender, TextChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                TextBox tb = cb.Template.FindName("PART_EditableTextBox", cb) as TextBox;
                if (tb != null && !string.IsNullOrEmpty(tb.Text) && tb.Text[0] != Char.ToUpper(tb.Text[0]))
                {
                    int selInd = tb.CaretIndex;
                    tb.Text = StringHelper.GetFirstSymbolUpper(tb.Text);
                    tb.CaretIndex = selInd;
                }
            }
        }
    }

    /// <summary>
    /// Visibility follows the content read as a string, hidden when it is null or empty; it is
    /// recalculated at render as well as on content change, so empty text stays hidden whenever the
    /// tooltip is drawn.
    /// </summary>
    public class ToolTipEx : ToolTip
    {
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            this.Visibility = string.IsNullOrEmpty((string)newContent) ? Visibility.Hidden : Visibility.Visible;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            this.Visibility = string.IsNullOrEmpty((string)this.Content) ? Visibility.Hidden : Visibility.Visible;
            base.OnRender(drawingContext);
        }
    }
}

/*
 * Editable WPF ComboBox that treats typing as a search and keeps a picked item and its key in
 * SelectedItemSearch and SelectedIdSearch. A key press clears IsSelected, so the next TextChanged
 * runs TextChangedCommand and clears both values. A mouse-up copies the ListView's selection into
 * them, and the Text rewrite that follows happens with IsSelected already true, so it does not
 * start a new search. OnApplyTemplate caches the template's text box and ListView, and steps that
 * use them are skipped while they are null. FindValue maps a key back to an item in Items.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace RALVOTRO.ControlLibraryGreen
{
    public class ComboBoxSearchWatermark : ComboBox
    {
        #region Private Variables

        //  Private internal state variables
        private TextBoxWatermark textBox = null;
        /// <summary>
        /// Template parts set in OnApplyTemplate; null before that, or when the template has no
        /// matching element of that type.
        /// </summary>
        private ListView listBox = null;
        /// <summary>
        /// True from any previewed key press until the next mouse-up pick; exposed read-only
        /// through IsKeyDown.
        /// </summary>
        private bool isKeyDown = false;

        #endregion

        #region Public Properties

        /// <summary>
        /// When false, typing no longer runs TextChangedCommand, but it still clears the chosen
        /// item and key in OnTextChangedHandler.
        /// </summary>
        public static readonly DependencyProperty IsEnabledSearchFunctionProperty =
            DependencyProperty.Register("IsEnabledSearchFunction", typeof(bool), typeof(ComboBoxSearchWatermark), new PropertyMetadata(true));

        public static readonly DependencyProperty ColorToggleButtonProperty =
            DependencyProperty.Register("ColorToggleButton", typeof(Brush), typeof(ComboBoxSearchWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty OpacityToggleButtonProperty =
            DependencyProperty.Register("OpacityToggleButton", typeof(Brush), typeof(ComboBoxSearchWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty BorderBrushEditTextProperty =
            DependencyProperty.Register("BorderBrushEditText", typeof(Brush), typeof(ComboBoxSearchWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty ColorFrontEditTextProperty =
            DependencyProperty.Register("ColorFrontEditText", typeof(Brush), typeof(ComboBoxSearchWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty ColorOpacityEditTextProperty =
            DependencyProperty.Register("ColorOpacityEditText", typeof(Brush), typeof(ComboBoxSearchWatermark), new PropertyMetadata(null));

        public static readonly DependencyProperty IsShowErrorProperty =
            DependencyProperty.Register("IsShowError", typeof(bool), typeof(ComboBoxSearchWatermark), new PropertyMetadata(false, IsShowErrorChanged));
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
            DependencyProperty.Register("ShowErrorTooltip", typeof(object), typeof(ComboBoxSearchWatermark), new UIPropertyMetadata("Поле не должно быть пустым", OnChangeTooltip));
        private static void OnChangeTooltip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var watermark = d as ComboBoxSearchWatermark;
            watermark.ToolTip = watermark.ShowErrorTooltip;
        }
        public object ShowErrorTooltip
        {
            get { return GetValue(ShowErrorTooltipProperty); }
            set { SetValue(ShowErrorTooltipProperty, value); }
        }
        public static readonly DependencyProperty CheckTextIsEmptyProperty =
           DependencyProperty.Register("CheckTextIsEmpty", typeof(bool), typeof(ComboBoxSearchWatermark), new PropertyMetadata(false));
        public bool CheckTextIsEmpty
        {
            get { return (bool)GetValue(CheckTextIsEmptyProperty); }
            set { SetValue(CheckTextIsEmptyProperty, value); }
        }
        public static readonly DependencyProperty LimitPatternProperty =
                DependencyProperty.Register("LimitPattern", typeof(TextBoxValidPattern), typeof(ComboBoxSearchWatermark), new PropertyMetadata(TextBoxValidPattern.None));
        public TextBoxValidPattern LimitPattern
        {
            get { return (TextBoxValidPattern)GetValue(LimitPatternProperty); }
            set { SetValue(LimitPatternProperty, value); }
        }
        public static readonly DependencyProperty IsFirstSymbolUpperProperty =
            DependencyProperty.Register("IsFirstSymbolUpper", typeof(bool), typeof(ComboBoxSearchWatermark), new FrameworkPropertyMetadata(false));
        public bool IsFirstSymbolUpper
        {
            get { return (bool)GetValue(IsFirstSymbolUpperProperty); }
            set { SetValue(IsFirstSymbolUpperProperty, value); }
        }
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(object), typeof(ComboBoxSearchWatermark), new UIPropertyMetadata(null));
        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }
        public static readonly DependencyProperty WatermarkTemplateProperty =
            DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(ComboBoxSearchWatermark), new UIPropertyMetadata(null));
        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }
        public static DependencyProperty ToggleClickCommandProperty =
            DependencyProperty.Register("ToggleClickCommand", typeof(RelayCommand), typeof(ComboBoxSearchWatermark), new PropertyMetadata());
        public RelayCommand ToggleClickCommand
        {
            get { return (RelayCommand)GetValue(ToggleClickCommandProperty); }
            set { SetValue(ToggleClickCommandProperty, value); }
        }
        /// <summary>
        /// Runs through ToggleClickCommand and scrolls the ListView until its selected item is
        /// visible; it does nothing before the template has been applied.
        /// </summary>
        private void OnToggleClick()
        {
            if (listBox != null)
                listBox.ScrollIntoView(listBox.SelectedItem);
        }
        /// <summary>
        /// Executed with a null parameter when the user types, once per text change, and only when
        /// CanExecute(null) allows it.
        /// </summary>
        public static readonly DependencyProperty TextChangedCommandProperty =
           DependencyProperty.Register("TextChangedCommand", typeof(ICommand), typeof(ComboBoxSearchWatermark));
        public ICommand TextChangedCommand
        {
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
            set { SetValue(TextChangedCommandProperty, value); }
        }
        /// <summary>
        /// Holds the subscribers of OnTextChanged, which the add and remove accessors combine into
        /// one delegate.
        /// </summary>
        private EventHandler<TextChangedEventArgs> _onTextChanged;
        public event EventHandler<TextChangedEventArgs> OnTextChanged
        {
            add { _onTextChanged = (EventHandler<TextChangedEventArgs>)System.Delegate.Combine(_onTextChanged, value); }
            remove { _onTextChanged = (EventHandler<TextChangedEventArgs>)System.Delegate.Remove(_onTextChanged, value); }
        }
        /// <summary>
        /// Plain CLR flag, with no change notification, that marks the current text as chosen
        /// rather than typed. A mouse-up pick, a non-null SelectedItemSearch or a non-null
        /// SelectedItem sets it; any key press or a null SelectedItem clears it.
        /// </summary>
        public bool IsSelected { get; set; }

        public string NotFindResultText
        {
            get { return (string)GetValue(NotFindResultTextProperty); }
            set { SetValue(NotFindResultTextProperty, value); }
        }
        /// <summary>
        /// Starts false, becomes true on any key press and goes back to false after a mouse-up
        /// pick.
        /// </summary>
        public bool IsKeyDown
        {
            get { return isKeyDown; }
        }

        public static readonly DependencyProperty NotFindResultTextProperty =
            DependencyProperty.Register("NotFindResultText", typeof(string), typeof(ComboBoxSearchWatermark), new PropertyMetadata(ControlLibraryGreen.Properties.Resources.NotFindResultSearch));

        public static readonly DependencyProperty SelectedItemSearchProperty =
            DependencyProperty.Register("SelectedItemSearch", typeof(object), typeof(ComboBoxSearchWatermark), new PropertyMetadata(null, OnSelectedItemSearchChangedHandler));
        /// <summary>
        /// IsSelected is set before Text is written, so the TextChanged from that write neither
        /// runs the search command nor clears the selection again. A ListViewItem shows its
        /// Content's text and any other object its ToString(): an item whose ToString() returns
        /// "Paris" makes Text "Paris". Null leaves Text unchanged.
        /// </summary>
        private static void OnSelectedItemSearchChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchWatermark cmbx = (ComboBoxSearchWatermark)d;
            if (e.NewValue != null)
                cmbx.IsSelected = true;
            if (e.NewValue is ListViewItem)
                cmbx.Text = (e.NewValue as ListViewItem).Content.ToString();
            else if (e.NewValue != null)
                cmbx.Text = e.NewValue.ToString();
        }
        public object SelectedItemSearch
        {
            get { return GetValue(SelectedItemSearchProperty); }
            set { SetValue(SelectedItemSearchProperty, value); }
        }

        public static readonly DependencyProperty SelectedIdSearchProperty =
            DependencyProperty.Register("SelectedIdSearch", typeof(object), typeof(ComboBoxSearchWatermark), new PropertyMetadata(null));

        private static void OnSelectedIdSearchChangedHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchWatermark cmb = (ComboBoxSearchWatermark)d;
            object val = cmb.FindValue(e.NewValue);
            if (cmb.SelectedItemSearch != val)
                cmb.SelectedItemSearch = val;
        }

        public object SelectedIdSearch
        {
            get { return GetValue(SelectedIdSearchProperty); }
            set { SetValue(SelectedIdSearchProperty, value); }
        }


        #endregion

        #region Methods
        /// <summary>
        /// Points the control at a style keyed by its own type and attaches callbacks to the
        /// inherited IsDropDownOpen and SelectedItem properties; WPF merges these callbacks with
        /// the ComboBox ones, so the base behaviour still runs.
        /// </summary>
        static ComboBoxSearchWatermark()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxSearchWatermark),
                new FrameworkPropertyMetadata(typeof(ComboBoxSearchWatermark)));
            FrameworkPropertyMetadata metadata1 = new FrameworkPropertyMetadata();
            metadata1.PropertyChangedCallback = new PropertyChangedCallback(DropDownOpenCallbackHandler);
            ComboBox.IsDropDownOpenProperty.OverrideMetadata(typeof(ComboBoxSearchWatermark), metadata1);
            FrameworkPropertyMetadata metadata2 = new FrameworkPropertyMetadata();
            metadata2.PropertyChangedCallback = new PropertyChangedCallback(SelectedItemCallbackHandler);
            Selector.SelectedItemProperty.OverrideMetadata(typeof(ComboBoxSearchWatermark), metadata2);
        }
        /// <summary>
        /// Keeps IsSelected in step with the base selection: a non-null SelectedItem counts as
        /// chosen and null counts as typed.
        /// </summary>
        static void SelectedItemCallbackHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchWatermark cmb = (ComboBoxSearchWatermark)d;
            cmb.IsSelected = e.NewValue != null;
        }
        /// <summary>
        /// On each opening or closing of the drop-down, when part of the editable text is
        /// highlighted and no search item is chosen, the selection start moves past the highlight.
        /// For example, Text "Berlin" with "lin" highlighted (start 3, length 3) moves the start to
        /// 6; with the whole text highlighted it moves to Text.Length.
        /// </summary>
        static void DropDownOpenCallbackHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchWatermark cmb = (ComboBoxSearchWatermark)d;
            // Null when the template has no such part, and then no adjustment is made.
            TextBoxWatermark part_EditableTextBox = cmb.GetTemplateChild("PART_EditableTextBox1") as TextBoxWatermark;
            if (part_EditableTextBox != null && part_EditableTextBox.SelectionLength > 0 && cmb.SelectedItemSearch == null)
            {
                if (part_EditableTextBox.Text == part_EditableTextBox.SelectedText)
                {
                    part_EditableTextBox.SelectionStart = part_EditableTextBox.Text.Length;
                }
                else
                {
                    part_EditableTextBox.SelectionStart = part_EditableTextBox.SelectionStart + part_EditableTextBox.SelectionLength;
                }
            }
        }
        public bool IsEnabledSearchFunction
        {
            get { return (bool)GetValue(IsEnabledSearchFunctionProperty); }
            set { SetValue(IsEnabledSearchFunctionProperty, value); }
        }

        public Brush ColorToggleButton
        {
            get { return (Brush)GetValue(ColorToggleButtonProperty); }
            set { SetValue(ColorToggleButtonProperty, value); }
        }

        public Brush OpacityToggleButton
        {
            get { return (Brush)GetValue(OpacityToggleButtonProperty); }
            set { SetValue(OpacityToggleButtonProperty, value); }
        }

        public Brush BorderBrushEditText
        {
            get { return (Brush)GetValue(BorderBrushEditTextProperty); }
            set { SetValue(BorderBrushEditTextProperty, value); }
        }

        public Brush ColorFrontEditText
        {
            get { return (Brush)GetValue(ColorFrontEditTextProperty); }
            set { SetValue(ColorFrontEditTextProperty, value); }
        }

        public Brush ColorOpacityEditText
        {
            get { return (Brush)GetValue(ColorOpacityEditTextProperty); }
            set { SetValue(ColorOpacityEditTextProperty, value); }
        }


        /// <summary>
        /// Handlers are added to the control itself, so events from inner template elements reach
        /// them as they route through it. Built-in text search is turned off, so TextChangedCommand
        /// is the only search path.
        /// </summary>
        public ComboBoxSearchWatermark()
            : base()
        {
            ToggleClickCommand = new RelayCommand(OnToggleClick);
            this.IsTextSearchEnabled = false; // switch off default text key search functionality
            this.IsEnabledSearchFunction = true;
            this.IsTextSearchCaseSensitive = false;
            this.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChangedHandler));
            // PreviewKeyDown tunnels down from the control, so IsSelected is already false by the
            // time the text box applies the key and raises TextChanged.
            this.AddHandler(UIElement.PreviewKeyDownEvent, new RoutedEventHandler(OnKeyDownTextBoxHandler));
            // Every mouse-up that routes to the control, not only one on a list item, commits the
            // ListView's current selection and closes the drop-down.
            this.AddHandler(UIElement.MouseUpEvent, new RoutedEventHandler(OnSelectedItemChangedHandler));
        }

        /// <summary>
        /// Marks the text as picked, stores the ListView's selected item and its key, then closes
        /// the drop-down; with no cached ListView only the closing step runs.
        /// </summary>
        private void OnSelectedItemChangedHandler(object sender, RoutedEventArgs e)
        {
            if (listBox != null)
            {
                isKeyDown = false;
                IsSelected = true;
                var item = listBox.SelectedItem;
                // Setting null first forces a change even when the same item is picked again, so
                // SelectedItemSearch's callback rewrites Text and bindings see both values update.
                SelectedItemSearch = null;
                SelectedIdSearch = null;
                SelectedItemSearch = item;
                SelectedIdSearch = GetSelectedValuePath(item);
            }
            this.IsDropDownOpen = false;
        }

        /// <summary>
        /// No key is filtered, so arrows or Tab also mark the text as typed.
        /// </summary>
        private void OnKeyDownTextBoxHandler(object sender, RoutedEventArgs e)
        {
            isKeyDown = true;
            IsSelected = false;
        }

        /// <summary>
        /// The order is fixed: run the command, clear the chosen item and key, notify subscribers,
        /// then move the selection. The first two steps need keyboard focus inside the control and
        /// IsSelected false, so text set by code or by a pick does not count as a search.
        /// </summary>
        private void OnTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            if (IsEnabledSearchFunction && !IsSelected && this.IsKeyboardFocusWithin && TextChangedCommand != null && TextChangedCommand.CanExecute(null))
                TextChangedCommand.Execute(null);
            if (!IsSelected && this.IsKeyboardFocusWithin)
            {
                SelectedIdSearch = null;
                SelectedItemSearch = null;
            }
            // Subscribers run after the reset, so for typed text they already see
            // SelectedItemSearch as null.
            if (_onTextChanged != null)
                _onTextChanged(sender, e);
            // When the cached text box has text highlighted, its selection start moves to the end
            // of the control's Text.
            if (textBox != null && textBox.SelectionLength > 0)
                textBox.SelectionStart = Text.Length;
        }

        #region Overrides
        /// <summary>
        /// Resets listbox and textbox on appearance.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The base call comes first so the template is applied before its parts are looked up.
            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_EditableTextBox1") as TextBoxWatermark;
            listBox = GetTemplateChild("PART_ListView") as ListView;
        }
        #endregion
        #region Utilities

        /// <summary>
        /// Uses reflection to read the public property named by SelectedValuePath from the item's
        /// runtime type. Only one plain name is looked up, so a dotted path such as Owner.Id yields
        /// null, as do a null item and a missing property.
        /// </summary>
        private object GetSelectedValuePath(Object item)
        {
            if (item != null)
            {
                Type itemType = item.GetType();
                PropertyInfo prop = itemType.GetProperty(SelectedValuePath);
                if (prop != null)
                {
                    return prop.GetValue(item, null);
                }
            }
            return null;
        }
        /// <summary>
        /// Find object with according Search value.
        /// </summary>
        /// <param name="keyObject">Search value.</param>
        /// <returns>Object found or null</returns>
        public object FindValue(object keyObject)
        {
            // A null key returns null without searching; any other key is looked up among Items.
            if (keyObject != null)
                return FindValueIntenal(this.Items, keyObject);
            return null;
        }
        /// <summary>
        /// Find object with according Id value.
        /// </summary>
        /// <param name="source">Collection of items.</param>
        /// <param name="keyObject">Search value.</param>
        /// <returns>Object found or null</returns>
        private object FindValueIntenal(ItemCollection source, object keyObject)
        {
            if (source != null && source.Count > 0)
            {
                // This is a linear scan that compares string forms, so the key and the item values
                // need not share a type: a key of 42 as an int matches an item whose key property
                // holds "42" or 42. The first match wins, and an empty collection gives null.
                string key = Convert.ToString(keyObject);
                foreach (var itemNew in source)
                {
                    string displayValue = Convert.ToString(GetSelectedValuePath(itemNew));
                    if (displayValue != null && displayValue == key)
                        return itemNew;
                }
            }
            return null;
        }

        #endregion

        #endregion
    }


}

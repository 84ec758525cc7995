/*
 * An editable combo box whose drop-down shows a TreeView, keeping three linked values in step:
 * SelectedItemId, SelectedItemTree and Text. Typed text, detected through a preview key flag, can
 * run TextChangeCommand and clears the current selection. A mouse-up on the tree commits its
 * selection into SelectedItemTree and SelectedItemId. Setting SelectedItemId searches Items and
 * their IHierarchicalItem children by the property named in SelectedValuePath, and setting
 * SelectedItemTree writes the item's header or ToString into Text. The IsSelected flag suppresses
 * the typed-text logic while the control writes Text itself, and template parts exist only after
 * OnApplyTemplate.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace RALVOTRO.ControlLibraryGreen
{
    using System.Windows.Controls;

    public class ComboBoxSearchTreeWatermark : ComboBox
    {
        /// <summary>
        /// Drag handle used to resize the popup; stays null until OnApplyTemplate finds
        /// PART_RightThumb.
        /// </summary>
        private Thumb rightThumbPopup = null;
        private Popup popupWindow = null;
        /// <summary>
        /// Set by any preview key press and cleared when a tree item is committed, so only text
        /// changes that follow a key press run TextChangeCommand.
        /// </summary>
        private Boolean IsKeyDown = false;

        /// <summary>
        /// Run with a null parameter from OnTextChangedHandler, only for typed text while keyboard
        /// focus is inside the control.
        /// </summary>
        public static readonly DependencyProperty TextChangeCommandProperty =
            DependencyProperty.Register("TextChangeCommand",
                                        typeof(ICommand),
                                        typeof(ComboBoxSearchTreeWatermark));

        public static readonly DependencyProperty SelectedItemChangedCommandProperty =
            DependencyProperty.Register("SelectedItemChangedCommand",
                                        typeof(ICommand),
                                        typeof(ComboBoxSearchTreeWatermark));

        /// <summary>
        /// Editable text part; null when the template has no PART_EditableTextBox1 of type
        /// TextBoxWatermark.
        /// </summary>
        private TextBoxWatermark textBox;

        /// <summary>
        /// Source of the selection committed on mouse-up; null until OnApplyTemplate finds
        /// PART_TreeView.
        /// </summary>
        private TreeView treeView;

        public static readonly DependencyProperty ColorToggleButtonProperty =
            DependencyProperty.Register("ColorToggleButton", typeof(Brush),
                typeof(ComboBoxSearchTreeWatermark),
                new PropertyMetadata(null));

        public static readonly DependencyProperty OpacityToggleButtonProperty =
            DependencyProperty.Register("OpacityToggleButton", typeof(Brush),
                typeof(ComboBoxSearchTreeWatermark),
                new PropertyMetadata(null));

        public static readonly DependencyProperty BorderBrushEditTextProperty =
            DependencyProperty.Register("BorderBrushEditText", typeof(Brush),
                typeof(ComboBoxSearchTreeWatermark),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ColorFrontEditTextProperty =
            DependencyProperty.Register("ColorFrontEditText", typeof(Brush),
                typeof(ComboBoxSearchTreeWatermark),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ColorOpacityEditTextProperty =
            DependencyProperty.Register("ColorOpacityEditText", typeof(Brush),
                typeof(ComboBoxSearchTreeWatermark),
                new PropertyMetadata(null));

        public static readonly DependencyProperty IsShowErrorProperty =
                    DependencyProperty.Register("IsShowError",
                                                typeof(bool),
                                                typeof(ComboBoxSearchTreeWatermark),
                                                new PropertyMetadata(false, IsShowErrorChanged));

        /// <summary>
        /// The change callback copies this value into ToolTip only when it changes, so the default
        /// text itself is never copied into ToolTip.
        /// </summary>
        public static readonly DependencyProperty ShowErrorTooltipProperty =
            DependencyProperty.Register("ShowErrorTooltip",
                                        typeof(object),
                                        typeof(ComboBoxSearchTreeWatermark),
                                        new UIPropertyMetadata("Поле не должно быть пустым", OnChangeTooltip));

        public static readonly DependencyProperty CheckTextIsEmptyProperty =
            DependencyProperty.Register("CheckTextIsEmpty",
                                        typeof(Boolean),
                                        typeof(ComboBoxSearchTreeWatermark),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty LimitPatternProperty =
            DependencyProperty.Register("LimitPattern",
                                        typeof(TextBoxValidPattern),
                                        typeof(ComboBoxSearchTreeWatermark),
                                        new PropertyMetadata(TextBoxValidPattern.None));

        public static readonly DependencyProperty IsFirstSymbolUpperProperty =
            DependencyProperty.Register("IsFirstSymbolUpper",
                                        typeof(Boolean),
                                        typeof(ComboBoxSearchTreeWatermark),
                                        new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark",
                                        typeof(Object),
                                        typeof(ComboBoxSearchTreeWatermark),
                                        new UIPropertyMetadata(null));

        public static readonly DependencyProperty WatermarkTemplateProperty =
            DependencyProperty.Register("WatermarkTemplate",
                                        typeof(DataTemplate),
                                        typeof(ComboBoxSearchTreeWatermark),
                                        new UIPropertyMetadata(null));

        public static DependencyProperty ToggleClickCommandProperty =
                    DependencyProperty.Register(
                        "ToggleClickCommand",
                        typeof(RelayCommand),
                        typeof(ComboBoxSearchTreeWatermark));

        /// <summary>
        /// Setting this id triggers a search of Items whose result becomes SelectedItemTree.
        /// </summary>
        public static DependencyProperty SelectedItemIdProperty =
                    DependencyProperty.Register(
                                "SelectedItemId", 
                                typeof(object), 
                                typeof(ComboBoxSearchTreeWatermark), 
                                new PropertyMetadata(null, OnChangedSelectedItemIdhandler));

        public static readonly DependencyProperty ToggleCommandProperty =
                    DependencyProperty.Register("ToggleCommand",
                                typeof(ICommand),
                                typeof(ComboBoxSearchTreeWatermark));

        /// <summary>
        /// Built-in text search is turned off so typing never auto-selects an entry of Items. The
        /// handlers are attached to this control so that TextChanged bubbling up from the
        /// template's text box reaches it, and key presses are caught in the preview phase before
        /// the text box acts on them.
        /// </summary>
        public ComboBoxSearchTreeWatermark()
        {
            this.ToggleClickCommand = new RelayCommand(OnToggleClick);
            this.IsTextSearchEnabled = false;
            this.IsTextSearchCaseSensitive = true;
            this.AddHandler(
                TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChangedHandler));
            this.AddHandler(
                PreviewKeyDownEvent, new KeyEventHandler(OnKeyDownEventHandler));
            this.AddHandler(
                MouseUpEvent, new RoutedEventHandler(OnSelectedItemChangedHandler));
        }

        private void OnSelectedItemChangedHandler(object sender, RoutedEventArgs e)
        {
            // Reduces to SelectedItemTreeLast && (the tree's selection is not an IHierarchicalItem
            // || it has children), and the tree is read only when the flag is true. With the flag
            // false every mouse-up closes the drop-down; with it true, clicking a node with
            // children keeps the drop-down open and clicking a childless node closes it.
            IsDropDownOpen = SelectedItemTreeLast
                             && (!SelectedItemTreeLast
                                     || ((treeView.SelectedItem is IHierarchicalItem)
                                            ? (treeView.SelectedItem as IHierarchicalItem).HasItems
                                            : true));

            // On close the key flag is reset and IsSelected is raised, so the Text writes caused
            // by the property callbacks below neither run TextChangeCommand nor clear the
            // selection.
            if (treeView != null && !IsDropDownOpen)
            {
                IsKeyDown = false;
                IsSelected = true;

                // Nulling both values first makes their change callbacks fire again even when the
                // same node is chosen twice, so Text is always rewritten.
                SelectedItemTree = null;
                SelectedItemId = null;

                SelectedItemTree = treeView.SelectedItem;
                // Set after SelectedItemTree: its callback searches Items and replaces
                // SelectedItemTree with the found object if it is a different reference. If
                // nothing matches, SelectedItemTree goes back to null while Text keeps the value
                // already written.
                SelectedItemId = GetSelectedValuePath(treeView.SelectedItem);

                IsSelected = false;
            }
        }

        private void OnKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            // Marks the coming text change as typed and drops the selection guard, so the text
            // change that follows is treated as user input.
            IsKeyDown = true;
            IsSelected = false;
        }

        /// <summary>
        /// Reads, by reflection, the public property whose name is SelectedValuePath. A null item
        /// or a missing property gives null, and a dotted path such as "Parent.Id" matches no
        /// property.
        /// </summary>
        private object GetSelectedValuePath(object item)
        {
            if (item != null)
            {
                Type type = item.GetType();
                PropertyInfo pi = type.GetProperty(SelectedValuePath);
                if (pi != null)
                {
                    return pi.GetValue(item, null);
                }
            }

            return null;
        }

        public ICommand TextChangeCommand
        {
            get { return (ICommand)GetValue(TextChangeCommandProperty); }
            set { SetValue(TextChangeCommandProperty, value); }
        }

        public ICommand SelectedItemChangedCommand
        {
            get { return (ICommand)GetValue(SelectedItemChangedCommandProperty); }
            set { SetValue(SelectedItemChangedCommandProperty, value); }
        }

        private void OnTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            // All conditions must hold: no programmatic selection in progress, a key was pressed,
            // focus is inside the control, and the command can execute.
            if (!IsSelected
                && this.IsKeyDown
                && IsKeyboardFocusWithin
                && TextChangeCommand != null
                && TextChangeCommand.CanExecute(null))
            {
                TextChangeCommand.Execute(null);
            }

            // Any focused text change outside a programmatic selection drops the current
            // selection. Clearing the id first makes its callback find nothing, which also sets
            // SelectedItemTree to null.
            if (!IsSelected
                && IsKeyboardFocusWithin)
            {
                SelectedItemId = null;
                SelectedItemTree = null;
            }

            // Raised for every bubbled text change, whatever the flags, with the original sender
            // and arguments.
            if (OnTextChanged != null)
            {
                OnTextChanged.Invoke(sender, e);
            }

            // When the text box holds a selection, its start is moved to the length of the combo
            // box's Text, i.e. the end of the text.
            if (this.textBox != null
                    && this.textBox.SelectionLength > 0)
            {
                this.textBox.SelectionStart = Text.Length;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each part is looked up by name; a missing or differently typed part leaves its field
            // null.
            textBox = GetTemplateChild("PART_EditableTextBox1") as TextBoxWatermark;
            treeView = GetTemplateChild("PART_TreeView") as TreeView;

            this.rightThumbPopup = GetTemplateChild("PART_RightThumb") as Thumb;
            this.popupWindow = GetTemplateChild("Popup") as Popup;

            // Popup resizing is wired only when both the thumb and the popup exist.
            if (rightThumbPopup != null
                && popupWindow != null)
            {
                rightThumbPopup.DragDelta +=
                    new DragDeltaEventHandler(OnDragDeltaPopupWindow);
            }
        }

        /// <summary>
        /// Adds the drag change to the popup's explicit size, e.g. Width 300 with HorizontalChange
        /// -40 gives 260, while -350 would give -50 and is rejected. An unset Width or Height is
        /// NaN, NaN plus any change is NaN, and NaN &gt;= 0 is false, so only explicit sizes can be
        /// resized.
        /// </summary>
        private void OnDragDeltaPopupWindow(Object sender, DragDeltaEventArgs e)
        {
            Double height = popupWindow.Height + e.VerticalChange;
            Double width = popupWindow.Width + e.HorizontalChange;

            if (width >= 0.0)
            {
                popupWindow.Width = width;
            }

            if (height >= 0.0)
            {
                popupWindow.Height = height;
            }
        }

        /// <summary>
        /// Besides the default style key, this overrides metadata for Text, IsDropDownOpen and
        /// SelectedItem to attach change callbacks for this type.
        /// </summary>
        static ComboBoxSearchTreeWatermark()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ComboBoxSearchTreeWatermark),
                new FrameworkPropertyMetadata(
                        typeof(ComboBoxSearchTreeWatermark)));

            var textProperty = new FrameworkPropertyMetadata();
            textProperty.PropertyChangedCallback =
                new PropertyChangedCallback(TextChangedCallBackhandler);

            TextProperty.OverrideMetadata(
                typeof(ComboBoxSearchTreeWatermark), textProperty);

            var isDropDowmOpened = new FrameworkPropertyMetadata();
            isDropDowmOpened.PropertyChangedCallback =
                new PropertyChangedCallback(DropDownOpenCallbackHandler);

            IsDropDownOpenProperty.OverrideMetadata(
                typeof(ComboBoxSearchTreeWatermark), isDropDowmOpened);

            var selectedItemProperty = new FrameworkPropertyMetadata();
            selectedItemProperty.PropertyChangedCallback =
                new PropertyChangedCallback(SelectedItemCallbackHandler);

            SelectedItemProperty.OverrideMetadata(
                typeof(ComboBoxSearchTreeWatermark), selectedItemProperty);
        }

        private static void SelectedItemCallbackHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchTreeWatermark combobox = (ComboBoxSearchTreeWatermark)d;
            // IsSelected follows whether the base combo box has a SelectedItem, so a regular
            // selection also suppresses the typed-text logic.
            combobox.IsSelected = !(e.NewValue == null);
        }

        private static void DropDownOpenCallbackHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchTreeWatermark comboBoxWatermarkAutoComplete = (ComboBoxSearchTreeWatermark)d;
            TextBoxWatermark editTest = comboBoxWatermarkAutoComplete.GetTemplateChild("PART_EditableTextBox1") as TextBoxWatermark;
            
            // Acts on opening or closing only when the text box holds a selection and the base
            // combo box has nothing selected.
            if (editTest != null
                    && editTest.SelectionLength > 0
                    && comboBoxWatermarkAutoComplete.SelectedItem == null)
            {
                // If the whole text is selected, the start goes to the end; otherwise it goes just
                // past the selection, e.g. "abcdef" with start 2 and length 3 gives start 5.
                if (editTest.Text == editTest.SelectedText)
                {
                    editTest.SelectionStart = editTest.Text.Length;
                }
                else
                {
                    editTest.SelectionStart = editTest.SelectionStart + editTest.SelectionLength;
                }
            }
        }

        private static void TextChangedCallBackhandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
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

        private static void IsShowErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsShowError
        {
            get { return (bool)GetValue(IsShowErrorProperty); }
            set { SetValue(IsShowErrorProperty, value); }
        }

        private static void OnChangeTooltip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchTreeWatermark combo = d as ComboBoxSearchTreeWatermark;

            combo.ToolTip = combo.ShowErrorTooltip;
        }

        public object ShowErrorTooltip
        {
            get { return GetValue(ShowErrorTooltipProperty); }
            set { SetValue(ShowErrorTooltipProperty, value); }
        }

        public bool CheckTextIsEmpty
        {
            get { return (Boolean)GetValue(CheckTextIsEmptyProperty); }
            set { SetValue(CheckTextIsEmptyProperty, value); }
        }

        public TextBoxValidPattern LimitPattern
        {
            get { return (TextBoxValidPattern)GetValue(LimitPatternProperty); }
            set { SetValue(LimitPatternProperty, value); }
        }

        public bool IsFirstSymbolUpper
        {
            get { return (Boolean)GetValue(IsFirstSymbolUpperProperty); }
            set { SetValue(IsFirstSymbolUpperProperty, value); }
        }

        public Object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }

        public RelayCommand ToggleClickCommand
        {
            get { return (RelayCommand)GetValue(ToggleClickCommandProperty); }
            set { SetValue(ToggleClickCommandProperty, value); }
        }

        /// <summary>
        /// Resolves the new id to an item, e.g. with SelectedValuePath "Id" the id 7 matches an
        /// item whose Id is the number 7 or the string "7", because both sides are compared as
        /// strings.
        /// </summary>
        private static void OnChangedSelectedItemIdhandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchTreeWatermark combo = (ComboBoxSearchTreeWatermark)d;

            object item = combo.FindValue(e.NewValue);

            // Reference comparison: the found item replaces SelectedItemTree only when it is a
            // different object, and that change in turn rewrites Text.
            if (combo.SelectedItemTree != item)
            {
                combo.SelectedItemTree = item;
            }
        }

        public object SelectedItemId
        {
            get
            {
                return GetValue(SelectedItemIdProperty);
            }

            set
            {
                SetValue(SelectedItemIdProperty, value);
            }
        }

        public ICommand ToggleCommand
        {
            get { return (ICommand)GetValue(ToggleCommandProperty); }
            set { this.SetValue(ToggleCommandProperty, value); }
        }

        private void OnToggleClick()
        {
        }

        public event EventHandler<TextChangedEventArgs> OnTextChanged;

        /// <summary>
        /// A null key returns null without searching; otherwise Items is searched depth first.
        /// </summary>
        public object FindValue(object key)
        {
            if (key != null)
            {
                return findChildValue(this.Items, key);
            }

            return null;
        }

        /// <summary>
        /// Pre-order depth-first search: each item is checked before its children, and an earlier
        /// sibling's whole subtree before a later sibling. The first match wins, so with duplicate
        /// ids the first one in that order is returned.
        /// </summary>
        private object findChildValue(IEnumerable source, object huntedValue)
        {
            if (source != null)
            {
                string id = Convert.ToString(huntedValue);

                foreach (var item in source)
                {
                    string value = Convert.ToString(GetSelectedValuePath(item));

                    if (value != null && value == id)
                    {
                        return item;
                    }

                    // find children
                    IHierarchicalItem root = (item as IHierarchicalItem);
                    // Items that are not IHierarchicalItem are treated as leaves.
                    if (root == null)
                    {
                        continue;
                    }

                    object result = findChildValue(root.Items, huntedValue);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Plain CLR flag shared by the handlers and callbacks: true while the control sets Text
        /// itself or while the base combo box has a SelectedItem.
        /// </summary>
        public bool IsSelected { get; set; }

        public static readonly DependencyProperty SelectedItemTreeProperty =
            DependencyProperty.Register("SelectedItemTree",
                                        typeof(object),
                                        typeof(ComboBoxSearchTreeWatermark),
                                        new FrameworkPropertyMetadata(null, OnSelectedTreeItemChangedCallbackHandler));

        private static void OnSelectedTreeItemChangedCallbackHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ComboBoxSearchTreeWatermark current = (ComboBoxSearchTreeWatermark)(d);

            // A TreeViewItemComboBox shows its Header text; any other non-null item shows its
            // ToString. A null item leaves Text unchanged, so clearing the selection keeps the
            // typed text.
            if (e.NewValue as TreeViewItemComboBox != null)
            {
                current.Text = (e.NewValue as TreeViewItemComboBox).Header.ToString();
            }
            else
            {
                if (e.NewValue != null)
                {
                    current.Text = e.NewValue.ToString();
                }
            }
        }

        public object SelectedItemTree
        {
            get { return GetValue(SelectedItemTreeProperty); }
            set { SetValue(SelectedItemTreeProperty, value); }
        }

        public bool IsFindElementOnText { get; set; }

        /// <summary>
        /// When true, a mouse-up commits the tree's selection and closes the drop-down only for an
        /// IHierarchicalItem without children. When false, every unhandled mouse-up commits the
        /// selection.
        /// </summary>
        public static readonly DependencyProperty SelectedItemTreeLastProperty =
                    DependencyProperty.Register("SelectedItemTreeLast",
                                                typeof(Boolean),
                                                typeof(ComboBoxSearchTreeWatermark),
                                                new PropertyMetadata(false));

        public bool SelectedItemTreeLast
        {
            get { return (Boolean)GetValue(SelectedItemTreeLastProperty); }
            set { SetValue(SelectedItemTreeLastProperty, value); }
        }

        /// <summary>
        /// Its default text comes from the library's resource strings rather than a literal.
        /// </summary>
        public static readonly DependencyProperty NotFindResultTextProperty = 
                DependencyProperty.Register("NotFindResultText",
                                        typeof(String),
                                        typeof(ComboBoxSearchTreeWatermark),
                                        new PropertyMetadata(RALVOTRO.ControlLibraryGreen.Properties.Resources.NotFindResultSearch));

        public string NotFindResultText
        {
            get { return (String)GetValue(NotFindResultTextProperty); }
            set { SetValue(NotFindResultTextProperty, value); }
        }

    }
}

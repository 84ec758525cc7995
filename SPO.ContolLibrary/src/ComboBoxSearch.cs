/*
 * Filters an editable ComboBox's items by the typed text. The search command first takes a
 * snapshot of the full item set: a copy of Items into ItemsArray when no ItemsSource is used, or
 * the ItemsSource reference into AllItems. It then shows only the items whose text contains every
 * space-separated word, ignoring case, and shows a grey placeholder item when nothing matches. The
 * toggle command puts the snapshot back and re-selects the previous item while
 * IsNoCallSelectedChanged holds back selection events. IsChangeSourceForSearch marks the snapshot
 * as taken, so later searches filter the full set and not the last result; Clear resets it.
 */
namespace SPO.ContolLibrary
{
    using RALVOTRO.ControlLibraryGreen;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    public class ComboBoxSearch : ComboBox
    {
        /// <summary>
        /// Default corner radius is 2; the search button starts Hidden, and both commands have no
        /// default because the constructor sets them.
        /// </summary>
        public static DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ComboBoxSearch), new PropertyMetadata(new CornerRadius(2)));
        public static DependencyProperty SearchButtonVisabilityProperty = DependencyProperty.Register("SearchButtonVisability", typeof(Visibility), typeof(ComboBoxSearch), new PropertyMetadata(Visibility.Hidden));
        public static DependencyProperty SearchCommandProperty = DependencyProperty.Register("SearchCommand", typeof(RelayCommand), typeof(ComboBoxSearch), new PropertyMetadata());
        public static DependencyProperty ToggleClickCommandProperty = DependencyProperty.Register("ToggleClickCommand", typeof(RelayCommand), typeof(ComboBoxSearch), new PropertyMetadata());
        public static DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(Object), typeof(ComboBoxSearch), new UIPropertyMetadata(null));
        public static DependencyProperty WatermarkTemplateProperty = DependencyProperty.Register("WatermarkTemplate", typeof(DataTemplate), typeof(ComboBoxSearch), new UIPropertyMetadata(null));

        /// <summary>
        /// Текст, если ничего не найдено для
        /// </summary>
        private string textNoSearch;

        /// <summary>
        /// Raised with the current text before the filter runs, so handlers see the list as it was.
        /// </summary>
        public event EventHandler<ComboBoxSearchEventArg> OnSearchClick;

        public event EventHandler<TextChangedEventArgs> OnTextChanged;

        /// <summary>
        /// Raised only for real selections, never for the placeholder item or while the full list
        /// is being restored.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> onSelectionChanged;

        static ComboBoxSearch()
        {
            // Makes WPF use the style keyed by this type, whose template has to name
            // PART_EditableTextBox and PART_WatermarkHost for the watermark to work.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ComboBoxSearch), new FrameworkPropertyMetadata(typeof(ComboBoxSearch)));
        }

        public ComboBoxSearch()
            : base()
        {
            // The search command can run only while Text is non-empty, so FindText never gets an
            // empty string, which would match every item.
            this.SearchCommand = new RelayCommand(OnMouseDownSearch, CanExecuteSearch);
            this.ToggleClickCommand = new RelayCommand(OnToggleClick);
            this.IsChangeSourceForSearch = false;
            // This affects only the ComboBox's own type-ahead matching; the word filter in
            // GetIsContainsFindList ignores case regardless.
            this.IsTextSearchCaseSensitive = true;
            // Going through the setter also builds the placeholder item, which has to exist before
            // FindText can add it.
            this.TextNoSearch = SPO.ContolLibrary.Properties.Resources.TextComboBoxNoFindItem;
            // TextChanged bubbles up from the template's editable TextBox, so one handler here
            // catches every edit.
            this.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(OnTextChangedHandler));
            this.IsNoCallSelectedChanged = false;
            this.previewSelectedChanged = null;
        }

        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)this.GetValue(CornerRadiusProperty);
            }

            set
            {
                this.SetValue(CornerRadiusProperty, value);
            }
        }

        public Visibility SearchButtonVisability
        {
            get
            {
                return (Visibility)this.GetValue(SearchButtonVisabilityProperty);
            }

            set
            {
                this.SetValue(SearchButtonVisabilityProperty, value);
            }
        }

        public RelayCommand SearchCommand
        {
            get
            {
                return (RelayCommand)this.GetValue(SearchCommandProperty);
            }

            set
            {
                this.SetValue(SearchCommandProperty, value);
            }
        }

        public RelayCommand ToggleClickCommand
        {
            get
            {
                return (RelayCommand)this.GetValue(ToggleClickCommandProperty);
            }

            set
            {
                this.SetValue(ToggleClickCommandProperty, value);
            }
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }

        public string TextNoSearch
        {
            get
            {
                return this.textNoSearch;
            }

            set
            {
                this.textNoSearch = value;
                // A new placeholder is built on every set; it can be neither focused nor clicked,
                // so it cannot be picked as a value.
                this.CbNoFindResiltItem = new ComboBoxItem()
                {
                    Content = this.textNoSearch,
                    Foreground = Brushes.Gray,
                    FontStyle = FontStyles.Italic,
                    Focusable = false,
                    IsHitTestVisible = false
                };
            }
        }

        /// <summary>
        /// The ItemsSource captured before the first search, used to restore and to filter again.
        /// </summary>
        private IEnumerable AllItems { get; set; }

        /// <summary>
        /// Copy of Items taken before the first search when items are added directly rather than
        /// bound.
        /// </summary>
        private Array ItemsArray { get; set; }

        public bool IsChangeSourceForSearch { get; set; }

        private ComboBoxItem CbNoFindResiltItem { get; set; }

        /// <summary>
        /// While true, OnSelectionChanged skips the base handling and the onSelectionChanged event.
        /// </summary>
        public bool IsNoCallSelectedChanged { get; set; }

        /// <summary>
        /// Selection saved by RefreshDataSourceSetAllItem so it can be put back after the items are
        /// replaced.
        /// </summary>
        private object previewSelectedChanged { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The named template parts only exist once the template is applied, so the first
            // watermark state is set here.
            this.ShowHideWatermarkIfTextEpmty();
        }

        private bool CanExecuteSearch()
        {
            return !string.IsNullOrEmpty(this.Text);
        }

        private void OnMouseDownSearch(object sender)
        {
            if (this.OnSearchClick != null)
            {
                // Срабатывает клик пользовательской кнопки поиска
                this.OnSearchClick(this, new ComboBoxSearchEventArg { SearchText = this.Text });
            }

            // Filtering comes after the event; opening the drop-down makes the filtered result
            // visible right away.
            this.FindText(this.Text);
            this.IsDropDownOpen = true;
        }

        private void OnToggleClick()
        {
            // Puts back the full list so the user can browse every item, then updates the
            // watermark for the current text.
            this.RefreshDataSourceSetAllItem();
            this.ShowHideWatermarkIfTextEpmty();
        }

        /// <summary>
        /// Обновляет все  значения в соурсе
        /// </summary>
        private void RefreshDataSourceSetAllItem()
        {
            // Set for the whole refill, because clearing and re-adding items changes the selection
            // and would otherwise raise selection events.
            this.IsNoCallSelectedChanged = true;
            this.previewSelectedChanged = null;
            if (this.SelectedIndex != -1 || this.SelectedItem != null)
            {
                this.previewSelectedChanged = this.SelectedItem;
            }

            // Direct-items mode refills Items from the snapshot; before any search ItemsArray is
            // null, so nothing changes.
            if (this.ItemsSource == null && ItemsArray != null)
            {
                // Если не обноялем массив из коллекции жестко
                this.Items.Clear();
                foreach (var item in this.ItemsArray)
                {
                    this.Items.Add(item);
                }
            }
            else
            {
                if (this.AllItems != null)
                {
                    // Bound mode simply reattaches the original source, which still holds the same
                    // objects.
                    this.ItemsSource = this.AllItems;
                }
            }

            if (this.previewSelectedChanged != null)
            {
                // Re-selecting works when the saved item is one of the restored objects; in bound
                // mode they are the same references.
                this.SelectedItem = this.previewSelectedChanged;
            }

            this.IsNoCallSelectedChanged = false;
        }

        private void FindText(string findtext)
        {
            // List of filtered items to be sorted and assigned as ItemsSource.
            List<object> itemListFiltered = new List<object>();

            // Splits on single spaces, so "red  apple" gives "red", "", "apple"; an empty word is
            // found in any string, so extra spaces do not narrow the result.
            List<string> findListText = findtext.Split(' ').ToList();

            //// Компенсация ItemsArray для листания комбобокса если после поиска список не обновлялся
            if (!this.IsChangeSourceForSearch && this.ItemsSource == null)
            {
                this.ItemsArray = new object[Items.Count];
                this.Items.CopyTo(this.ItemsArray, 0);
            }
            else
            {
                if (!this.IsChangeSourceForSearch)
                {
                    this.AllItems = this.ItemsSource;
                }
            }

            string stringItem;
            ComboBoxItem cbi;
            string stringItemC;
            if (this.ItemsSource == null)
            {
                // Итемс НЕ содержат ItemSource
                foreach (var item in this.ItemsArray)
                {
                    stringItem = null;
                    cbi = item as ComboBoxItem;
                    if (cbi != null)
                    {
                        // A ComboBoxItem is matched by the text of its Content rather than by its
                        // own ToString.
                        stringItem = cbi.Content.ToString();
                    }
                    else
                    {
                        stringItem = item.ToString();
                    }

                    // Items whose text is empty never match.
                    if (!string.IsNullOrEmpty(stringItem))
                    {
                        if (this.GetIsContainsFindList(stringItem, findListText))
                        {
                            itemListFiltered.Add(item);
                        }
                    }
                }

                // Clear Items before adding filtered items
                this.Items.Clear();
                // Items is rewritten in place because no ItemsSource is set in this mode.
                foreach (var item in itemListFiltered)
                {
                    this.Items.Add(item);
                }
            }
            else
            {
                // Итемс содержат ItemSource
                foreach (var item in this.AllItems)
                {
                    stringItemC = item.ToString();

                    if (!string.IsNullOrEmpty(stringItemC))
                    {
                        if (this.GetIsContainsFindList(stringItemC, findListText))
                        {
                            itemListFiltered.Add(item);
                        }
                    }
                }

                // Only ItemsSource is replaced by the filtered list; AllItems keeps the original
                // source for later restores.
                this.ItemsSource = itemListFiltered;
            }

            if (itemListFiltered.Count == 0)
            {
                // In direct-items mode Items is already empty here, so the placeholder ends up as
                // its only entry.
                if (this.ItemsSource == null)
                {
                    this.Items.Clear();
                    this.Items.Add(this.CbNoFindResiltItem);
                }
                else
                {
                    // With ItemsSource set, Items cannot be modified, so the placeholder is shown
                    // through a one-element list.
                    List<ComboBoxItem> colNoresilt = new List<ComboBoxItem>();
                    colNoresilt.Add(this.CbNoFindResiltItem);
                    this.ItemsSource = colNoresilt;
                }
            }

            // Marks the snapshot as taken; Clear sets this back to false.
            this.IsChangeSourceForSearch = true;
        }

        /// <summary>
        /// Возвращает, сожесржится ли в findListText все слова из findListText.
        /// </summary>
        /// <param name="itemstring">Строка весь текст</param>
        /// <param name="findListText">Список из слов, которые нужно найти в строке.</param>
        /// <returns>Содержтся ли в строке все слова из списка findListText без учета регистра.</returns>
        private bool GetIsContainsFindList(string itemstring, List<string> findListText)
        {
            // Starts true and becomes false as soon as any word is missing. For example, "red
            // apple" matches "Apple, red" because word order does not matter, while "red pear"
            // does not match it.
            bool containsAllWordResult = true;

            if (findListText != null && findListText.Count > 0)
            {
                foreach (string findText in findListText)
                {
                    if (itemstring.ToLower().Contains(findText.ToLower()))
                    {
                        containsAllWordResult = containsAllWordResult;
                    }
                    else
                    {
                        containsAllWordResult = false;
                    }
                }
            }
            else
            {
                // An empty or null word list matches nothing.
                containsAllWordResult = false;
            }

            return containsAllWordResult;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Очищаем не не найдена в конмбобоксе записытб то есть если кликнули
            // на нее то обновим события изменения
            if (!e.AddedItems.Contains(this.CbNoFindResiltItem) && !this.IsNoCallSelectedChanged)
            {
                // Both the base handling and the event are skipped when the placeholder is added
                // to the selection or while RefreshDataSourceSetAllItem is restoring the list; the
                // watermark is updated in every case.
                base.OnSelectionChanged(e);

                if (this.onSelectionChanged != null)
                {
                    onSelectionChanged(this, e);
                }
            }

            this.ShowHideWatermarkIfTextEpmty();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);

            // When focus leaves without a selected item, the typed text is cleared so that no text
            // is left without a matching item.
            if (this.SelectedIndex == -1 || this.SelectedItem == null)
            {
                this.Text = "";
            }

            this.ShowHideWatermarkIfTextEpmty();
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            this.ShowHideWatermarkIfTextEpmty();
        }

        private void ShowHideWatermarkIfTextEpmty()
        {
            // PART_WatermarkHost PART_EditableTextBox
            TextBox CbSearchBox = this.Template != null ? this.Template.FindName("PART_EditableTextBox", this) as TextBox : null;
            ContentPresenter ContreltWatermarkHost = this.Template != null ? this.Template.FindName("PART_WatermarkHost", this) as ContentPresenter : null;
            if (ContreltWatermarkHost != null && CbSearchBox != null)
            {
                if (string.IsNullOrEmpty(CbSearchBox.Text))
                {
                    // With empty text, the watermark shows only while the text box lacks keyboard
                    // focus, so it disappears as soon as typing starts.
                    ContreltWatermarkHost.Visibility = CbSearchBox.IsKeyboardFocused ? Visibility.Hidden : Visibility.Visible;
                }
            }

            if (string.IsNullOrEmpty(this.Text))
            {
                if (!this.IsFocused)
                {
                    // Empty text on an unfocused control also clears the selection, so an empty
                    // box never keeps a selected item behind it.
                    if (this.SelectedIndex > -1 || this.SelectedItem != null)
                    {
                        this.SelectedIndex = -1;
                        this.SelectedItem = null;
                    }
                }
            }
            else
            {
                if (ContreltWatermarkHost != null)
                {
                    ContreltWatermarkHost.Visibility = Visibility.Hidden;
                }
            }
        }

        private void OnTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            if (this.OnTextChanged != null)
            {
                // The sender passed on is the inner TextBox that raised the event, not this
                // control.
                this.OnTextChanged(sender, e);
            }

            this.ShowHideWatermarkIfTextEpmty();
        }

        public void Clear()
        {
            // Drops the items in whichever mode is active and forgets the snapshot, so the next
            // search takes a new one.
            if (this.ItemsSource != null)
            {
                this.ItemsSource = null;
            }
            else
            {
                this.Items.Clear();
            }

            this.IsChangeSourceForSearch = false;
        }

        public void ItemsAdd(ComboBoxItem CBI)
        {
            // Adds straight to Items, which WPF allows only while ItemsSource is null.
            this.Items.Add(CBI);
        }
    }

    public class ComboBoxSearchEventArg : EventArgs
    {
        /// <summary>
        /// The combo's text at the moment the search command ran.
        /// </summary>
        public string SearchText { get; set; }
    }
}

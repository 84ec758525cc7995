/*
 * Backs an address combo box. The full item list supplied through FiasItems is kept aside, and
 * each text-change command starts a one-shot 2000 ms timer. When the timer elapses, the full list
 * is filtered by SelectedText on a background task, the result is republished, and the drop-down
 * opens if there are matches. Choosing or clearing an item is reported to listeners through the
 * OnSelectionChanged and OnClear events. SelectedText serves both typing and selection: while an
 * item is selected, it reads as that item's text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using SPO.DataClass;

namespace SPO.UI
{
    class AddressComboBoxViewModel : ViewModelBase
    {
        private Timer fiasTimer;
        private List<FIASItem> fiasItems;
        /// <summary>
        /// Unfiltered list from the last FiasItems assignment. Filtering reads from here and writes
        /// only to fiasItems, so every filter starts from the full set, not from the previous
        /// result.
        /// </summary>
        private List<FIASItem> AllbufferFiasItems;
        private bool isShowDropDownFiasItem = false;
        private SPO.ControlLibraryGreen.RelayCommand textChangedFiasItemCommand;
        private FIASItem selectedItem;

        /// <summary>
        /// Text typed by the user; SelectedText returns it only while no item is selected.
        /// </summary>
        private string bufferSelectedText = null; //по результата тестов
        public AddressComboBoxViewModel()
        {
            applySelectionChange = new SPO.ControlLibraryGreen.RelayCommand(ComboBox_OnSelectionChanged);
            applySelectionClear = new SPO.ControlLibraryGreen.RelayCommand(ComboBox_OnClear);
            IsEnabled = true; //по результата теста требуется по умолчанию быть доступными
            SelectedText = string.Empty;  //по результата тестов
            isEmptyCheck = false;
            textChangedFiasItemCommand = new SPO.ControlLibraryGreen.RelayCommand(OnTextChangedFiasItemCommand);
            // AutoReset false makes the timer fire once per Start, so filtering runs once after a
            // start instead of every 2000 ms.
            fiasTimer = new Timer(2000);
            fiasTimer.Elapsed += fiasTimerElapsed;
            fiasTimer.AutoReset = false;
        }
        void fiasTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The filter runs in a pool task, and the continuation assigns the result and raises
            // notifications when it finishes; neither step is moved to the UI thread here.
            Task.Factory.StartNew(() =>
            {
                return FIASCollection.GetGiltredText(AllbufferFiasItems, SelectedText);
            }).ContinueWith((t) =>
            {
                fiasItems = t.Result;
                NotifyPropertyChanged("FiasItems");
                NotifyPropertyChanged("SelectedItem");
                // The drop-down is only ever opened here, never closed: an empty or null result,
                // or blank text, leaves IsShowDropDownFiasItem as it was.
                if ((fiasItems != null) && (fiasItems.Count > 0) && !string.IsNullOrWhiteSpace(SelectedText))
                {
                    IsShowDropDownFiasItem = true;
                }
            });
        }
        public string Text { set; get; }
        public List<FIASItem> FiasItems
        {
            set
            {
                // An outside assignment replaces both the shown list and the filter source, so it
                // also discards any current filter.
                fiasItems = value;
                AllbufferFiasItems = value;
                this.NotifyPropertyChanged("FiasItems");
            }
            get { return fiasItems; }
        }
        public bool IsShowDropDownFiasItem
        {
            set
            {
                if (isShowDropDownFiasItem != value)
                {
                    isShowDropDownFiasItem = value;
                    this.NotifyPropertyChanged("IsShowDropDownFiasItem");
                }
            }
            get { return isShowDropDownFiasItem; }
        }

        public SPO.ControlLibraryGreen.RelayCommand TextChangedFiasItemCommand
        {
            get { return this.textChangedFiasItemCommand; }
        }
        private void OnTextChangedFiasItemCommand()
        {
            // A text change only starts the timer; the filtering itself happens later in
            // fiasTimerElapsed.
            fiasTimer.Start();
        }
        public FIASItem SelectedItem
        {
            set
            {
                if (this.selectedItem != value)
                {
                    this.selectedItem = value;
                    this.NotifyPropertyChanged("SelectedItem");
                }
                // This call sits outside the equality check, so OnSelectionChanged is raised on
                // every assignment, even when the same item or null is set again.
                this.ComboBox_OnSelectionChanged();
            }
            get
            {
                return this.selectedItem;
            }
        }

        public string SelectedText
        {
            set
            {
                
                if (bufferSelectedText != value)
                {
                    bufferSelectedText = value;
                    NotifyPropertyChanged("SelectedText");
                }
            }
            get
            {
                // A selected item takes precedence: after an item is picked, SelectedText reads
                // item.ToString() whatever was typed, and the timer then filters by that text.
                if (SelectedItem != null)
                {
                    return SelectedItem.ToString();
                }
                return bufferSelectedText;
            }
        }

        public delegate void Clear(AddressComboBoxViewModel sender);
        public event Clear OnClear;

        public delegate void SelectionChanged(AddressComboBoxViewModel sender, FIASItem item);
        public event SelectionChanged OnSelectionChanged;

        private SPO.ControlLibraryGreen.RelayCommand applySelectionChange;
        public SPO.ControlLibraryGreen.RelayCommand ApplySelectionChange
        {
            get { return this.applySelectionChange; }
        }
        /// <summary>
        /// Отлов события по UI об измененении элемента адреса в ComboBox
        /// </summary>
        public void ComboBox_OnSelectionChanged()
        {
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(this, SelectedItem);
            }
        }

        private SPO.ControlLibraryGreen.RelayCommand applySelectionClear;
        public SPO.ControlLibraryGreen.RelayCommand ApplySelectionClear
        {
            get { return this.applySelectionClear; }
        }
        /// <summary>
        /// Отлов события по UI об очистки элемента адреса в ComboBox
        /// </summary>
        public void ComboBox_OnClear()
        {
            // Order matters here. SelectedText is emptied while the item is still set, so a reader
            // at that moment still gets the item's text. Setting SelectedItem to null then raises
            // OnSelectionChanged with null, before OnClear fires. The explicit notifications below
            // make bindings reread the now-empty buffer.
            SelectedText = string.Empty;
            SelectedItem = null;
            // Text gets a fixed caption rather than being emptied.
            Text = "Элемент адреса";
            NotifyPropertyChanged("SelectedText");
            NotifyPropertyChanged("Text");

            if (OnClear != null)
            {
                OnClear(this);
            }
        }

        /// <summary>
        /// Свойство управляющее доступностью активных элементов
        /// </summary>
        public bool IsEnabled
        {
            // Both flags are written, and each raises its own notification.
            set
            {
                this.ButtonEnabled = value;
                this.ComboBoxEnabled = value;
                this.NotifyPropertyChanged("isEnabled");
            }
            get
            {
                // True only when both parts are enabled; for example, ButtonEnabled true and
                // ComboBoxEnabled false reads as false.
                return ButtonEnabled && ComboBoxEnabled;
            }
        }

        /// <summary>
        /// Storage behind ButtonEnabled; writing it directly raises no notification.
        /// </summary>
        public bool buttonEnabled { set; get; }
        public bool ButtonEnabled
        {
            set
            {
                this.buttonEnabled = value;
                this.NotifyPropertyChanged("ButtonEnabled");
            }
            get
            {
                return buttonEnabled;
            }
        }

        /// <summary>
        /// Storage behind ComboBoxEnabled; writing it directly raises no notification.
        /// </summary>
        public bool comboBoxEnabled { set; get; }
        public bool ComboBoxEnabled
        {
            set
            {
                this.comboBoxEnabled = value;
                this.NotifyPropertyChanged("ComboBoxEnabled");
            }
            get
            {
                return comboBoxEnabled;
            }
        }

        private bool isEmptyCheck { set; get; }
        public bool IsEmptyCheck
        {
            set
            {
                isEmptyCheck = value;
                this.NotifyPropertyChanged("IsEmptyCheck");
            }
            get
            {
                return isEmptyCheck;
            }
        }

    }
}

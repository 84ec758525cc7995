/*
 * Two view models for a sources-of-funds list. SourceOfFundItemDataViewModel wraps one
 * SourceOfFundItemData: the chosen text and its index from a reference list, the received amount
 * and the name it was received from, each written straight to Item. SourceOfFundDataViewModel
 * keeps an observable collection of these item view models in step with a SourceOfFundsListData,
 * numbering their headers by position and rebuilding the collection after each delete. The list
 * reports as modified when its own flag or any item's flag is set.
 */
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SPO.UI
{
    /// <summary>
    ///  ViewModel представляет класс <see cref="SPO.DataClass.SourceOfFundItemData"/>SourceOfFundItemData согласно принципу MVVM
    /// </summary>
    public class SourceOfFundItemDataViewModel : ViewModelBaseChildVisualizer<SourceOfFundItemData>
    {
        private string headerTextSourceFunds;

        private IEnumerable<Item2Prop> sourceTextSourceFunds;

        public SourceOfFundItemDataViewModel(SourceOfFundItemData sourceOfFundItemData)
            : base(sourceOfFundItemData, null)
        {
            if (sourceOfFundItemData == null)
            {
                throw new System.ArgumentNullException("SourceOfFundItemDataViewModel.SourceOfFundItemData not to be null");
            }
            // Reference list offered for the text, read once at construction.
            sourceTextSourceFunds = Globals.DataSetSprs.SOFWWYPTP;
        }

        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            // Only Text is linked for error checking, paired with the TextSourceFunds view
            // property.
            Item.DataVSViewProps.Add(@"Text@TextSourceFunds");
        }

        public string TextSourceFunds
        {
            get
            {
                return Item.Text ?? string.Empty;
            }
            set
            {
                if (Item.Text != value)
                {
                    Item.Text = value;
                    NotifyPropertyChanged("TextSourceFunds");
                    // Only the text revalidates on change; the amount, name and index setters do
                    // not.
                    Validate();
                    IsModifed = true;
                }
            }
        }

        public bool IsShowErrorUnfilledTextSourceFunds
        {
            get
            {
                return Item.Text_errorType == ErrorType.Required;
            }
        }

        public string ErrorMessageTextSourceFunds
        {
            get
            {
                return Item.Text_errorMessage;
            }
        }

        public object TextSourceFundsIndex
        {
            get
            {
                return Item.TextIndex;
            }
            set
            {
                int tmp = -1;
                if (value != null)
                {
                    // Unboxes directly, so only a boxed int is accepted; any other type, such as a
                    // string, throws InvalidCastException, while null gives -1.
                    tmp = (int)value;
                }
                if (Item.TextIndex != tmp)
                {
                    Item.TextIndex = tmp;
                    NotifyPropertyChanged("TextSourceFundsIndex");
                    IsModifed = true;
                }
            }
        }

        public string HeaderTextSourceFunds
        {
            get
            {
                // Set by the list view model with the item's position; empty until then.
                return headerTextSourceFunds ?? string.Empty;
            }
            set
            {
                if (headerTextSourceFunds != value)
                {
                    headerTextSourceFunds = value;
                    NotifyPropertyChanged("HeaderTextSourceFunds");
                }
            }
        }


        public IEnumerable<Item2Prop> SourceTextSourceFunds
        {
            get
            {
                return sourceTextSourceFunds;
            }
        }

        /// <summary>
        /// Сумма
        /// </summary>
        public string ReceivedAmount
        {
            get
            {
                // The amount is kept as the entered text; no number parsing happens here.
                return Item.ReceivedAmount ?? string.Empty;
            }
            set
            {
                if (Item.ReceivedAmount != value)
                {
                    Item.ReceivedAmount = value;
                    NotifyPropertyChanged("ReceivedAmount");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок полученной суммы
        /// </summary>
        public string HeaderReceivedAmount
        {
            get
            {
                return "Полученная сумма";
            }
        }

        /// <summary>
        /// От кого получено
        /// </summary>
        public string ReceivedName
        {
            get
            {
                return Item.ReceivedName ?? string.Empty;
            }
            set
            {
                if (Item.ReceivedName != value)
                {
                    Item.ReceivedName = value;
                    NotifyPropertyChanged("ReceivedName");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок полученного от
        /// </summary>
        public string HeaderReceivedName
        {
            get
            {
                return "Полученная от";
            }
        }
    }

    /// <summary>
    /// ViewModel представляет класс <see cref="SPO.DataClass.SourceOfFundsListData"/>SourceOfFundsListData согласно принципу MVVM
    /// </summary>
    public class SourceOfFundDataViewModel : ViewModelBase
    {
        string templateNameSourceItem = @"Источник №";

        /// <summary>
        /// Creates the command and the collection; the public constructor chains here first so both
        /// exist before Initialize runs.
        /// </summary>
        protected SourceOfFundDataViewModel()
        {
            addCommand = new RelayCommand(OnAddCommand);
            sourceSourceOfFundData = new ObservableCollection<SourceOfFundItemDataViewModel>();
        }

        public SourceOfFundDataViewModel(SourceOfFundsListData sourceOfFundData)
            : this()
        {
            if (sourceOfFundData == null)
            {
                throw new System.ArgumentNullException("SourceOfFundDataViewModel.SourceOfFundData not to be null");
            }
            this.sourceOfFundData = sourceOfFundData;
            Initialize();
        }

        private void Initialize()
        {
            // An empty list gets one blank source, so the collection always starts with at least
            // one item.
            if (sourceOfFundData.Items.Count == 0)
                OnAddCommand();
            else
                foreach (var x in sourceOfFundData.Items)
                    AddSourceOfFundItemDataViewModel(x);
        }

        private void AddSourceOfFundItemDataViewModel(SourceOfFundItemData data)
        {
            SourceOfFundItemDataViewModel viewModel = new SourceOfFundItemDataViewModel(data);
            viewModel.Validate();
            viewModel.OnDelete += OnDeleteHandler;
            sourceSourceOfFundData.Add(viewModel);
            // The header number is the count after the add: the first source gets number 1, and a
            // source added to two existing ones gets number 3.
            viewModel.HeaderTextSourceFunds = templateNameSourceItem + sourceSourceOfFundData.Count;
        }

        /// <summary>
        /// Any item may be deleted, even the last one; the handler unsubscribes it, removes its
        /// data and rebuilds every view model so the headers are renumbered.
        /// </summary>
        private void OnDeleteHandler(object sender, BaseDataEventArgs<SourceOfFundItemData> e)
        {
            SourceOfFundItemDataViewModel viewModel = (SourceOfFundItemDataViewModel)sender;
            viewModel.OnDelete -= OnDeleteHandler;
            sourceSourceOfFundData.Clear();
            sourceOfFundData.Items.Remove(e.Item);
            foreach (var x in sourceOfFundData.Items)
                AddSourceOfFundItemDataViewModel(x);
            base.IsModifed = true;
            // Deleting the only source leaves an empty collection, so a fresh blank source is
            // added and numbered 1 again.
            if (sourceSourceOfFundData.Count == 0)
                OnAddCommand();
        }

        #region Prop AddCommand

        SourceOfFundsListData sourceOfFundData;

        RelayCommand addCommand;

        /// <summary>
        /// Команда добавления источника финансирования
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return addCommand;
            }
        }

        public string HeaderAddCommand
        {
            get
            {
                return "Добавить";
            }
        }

        private void OnAddCommand()
        {
            SourceOfFundItemData data = new SourceOfFundItemData();
            sourceOfFundData.Items.Add(data);
            AddSourceOfFundItemDataViewModel(data);
        }

        #endregion Prop AddCommand

        ObservableCollection<SourceOfFundItemDataViewModel> sourceSourceOfFundData;

        public ObservableCollection<SourceOfFundItemDataViewModel> SourceSourceOfFundData
        {
            get
            {
                return sourceSourceOfFundData;
            }
        }


        /// <summary>
        /// True when this list or any item is modified; setting the value pushes it down to every
        /// item.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                if (!base.IsModifed)
                {
                    return sourceSourceOfFundData.Any(o => o.IsModifed == true);
                }
                return true;
            }
            set
            {
                base.IsModifed = value;
                sourceSourceOfFundData.ForEach(o =>
                {
                    o.IsModifed = value;
                });
            }
        }
    }
}

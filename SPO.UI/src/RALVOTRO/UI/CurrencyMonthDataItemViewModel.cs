/*
 * Wraps a CurrencyMonthDataItem for a bound view, exposing its sum, currency, date and rate as
 * notifying properties that write straight through to the item. Edits to sum, currency or rate
 * call Validate and raise OnRequiredRecalc so a listener can recompute dependent values. The
 * constructor fills the currency list and picks an initial index through the property setters, so
 * change notification runs during construction. CloseCommand clears IsModifed and then raises
 * OnClose.
 */
using System;
using System.Collections.Generic;
using RALVOTRO.Core;
using RALVOTRO.DataClass;
using RALVOTRO.ControlLibraryGreen;

namespace RALVOTRO.UI
{
    public class CurrencyMonthDataItemViewModel : ViewModelBaseGeneric<CurrencyMonthDataItem>
    {
        public event RequiredRecalc OnRequiredRecalc;
        public EventHandler<EventArgs> OnClose;
        public delegate void RequiredRecalc(CurrencyMonthDataItemViewModel sender);

        public CurrencyMonthDataItemViewModel(CurrencyMonthDataItem currencyMonthData)
            : base(currencyMonthData, null)
        {
            // This check runs only after the base constructor has already received the item.
            if (currencyMonthData == null)
                throw new ArgumentNullException("CurrencyMonthDataViewModel.CurrencyMonthData not to be null");
            SelectSourceCurrency();

            closeCommand = new RelayCommand(OnCloseCommand);
        }

        /// <summary>
        /// Clears DataVSViewProps first, so calling this more than once leaves exactly four
        /// entries, each pairing an item field with a view property of the same name.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;

            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("Sum@Sum");
            Item.DataVSViewProps.Add("Currency@Currency");
            Item.DataVSViewProps.Add("Date@Date");
            Item.DataVSViewProps.Add("Rate@Rate");
        }

        /// <summary>
        /// An index of -1 means no selection; only then is one chosen. A blank Currency selects
        /// index 0. A non-blank one is looked up in the list, and the index stays -1 if no entry
        /// matches.
        /// </summary>
        void SelectSourceCurrency()
        {
            SourceCurrencyItems = Globals.DataSetSprs.Currencies;
            if (Item.CurrencyIndex == -1 && string.IsNullOrWhiteSpace(Item.Currency))
                CurrencyIndex = 0;
            if (Item.CurrencyIndex == -1 && !string.IsNullOrWhiteSpace(Item.Currency))
            {
                var f = FuncDirs.SelectItem(SourceCurrencyItems, Item.Currency);
                if (f != null)
                    CurrencyIndex = f.Key;
            }
        }

        #region Sum
        public string Sum
        {
            // Null reads as an empty string, but the setter compares against the raw value.
            // Assigning "" while Item.Sum is null therefore still stores "" and raises every
            // notification.
            get { return Item.Sum == null ? string.Empty : Item.Sum; }
            set
            {
                // Order inside the block is store, notify, Validate, then recalc. Recalc listeners
                // receive this view model with the new value already on Item.
                if (value != Item.Sum)
                {
                    Item.Sum = value;
                    NotifyPropertyChanged("Sum");
                    Validate();
                    if (OnRequiredRecalc != null)
                        OnRequiredRecalc(this);
                    SetIsModifedTrue();
                }
            }
        }

        public Boolean IsShowErrorUnfilledSum { get { return Item.Sum_errorType == ErrorType.Empty; } }
        public string ErrorMessageSum { get { return Item.Sum_errorMessage; } }
        string f_HeaderSum = "Сумма";
        /// <summary>
        /// Unlike the other headers, this one is settable and raises a change notification.
        /// </summary>
        public string HeaderSum
        {
            get { return f_HeaderSum; }
            set
            {
                if (f_HeaderSum != value)
                {
                    f_HeaderSum = value;
                    NotifyPropertyChanged("HeaderSum");
                }
            }
        }
        #endregion

        #region Currency
        public string Currency
        {
            get { return Item.Currency == null ? string.Empty : Item.Currency; }
            set
            {
                // Unlike Sum and Rate, this setter does not call SetIsModifedTrue.
                if (value != Item.Currency)
                {
                    Item.Currency = value;
                    NotifyPropertyChanged("Currency");
                    Validate();
                    if (OnRequiredRecalc != null)
                        OnRequiredRecalc(this);
                }
            }
        }

        public Boolean IsShowErrorUnfilledCurrency { get { return Item.Currency_errorType == ErrorType.Empty; } }
        public string ErrorMessageCurrency { get { return Item.Currency_errorMessage; } }
      
        /// <summary>
        /// Typed as Object for binding. Null maps to -1, and any other value is unboxed with a cast
        /// to int, which throws InvalidCastException for a boxed non-int such as a long.
        /// </summary>
        public Object CurrencyIndex
        {
            get { return Item.CurrencyIndex; }
            set
            {
                int v = -1;
                if (value != null)
                {
                    v = (int) value;
                }
                if (Item.CurrencyIndex != v)
                {
                    Item.CurrencyIndex = v;
                    NotifyPropertyChanged("CurrencyIndex");
                    // Raised with every index change so bindings re-read IsCurrencyIndexEqualRub,
                    // which reads Item.IsRequiredFirstCurrency.
                    NotifyPropertyChanged("IsCurrencyIndexEqualRub");
                    SetIsModifedTrue();
                }
            }
        }
        public string HeaderCurrency { get { return "Валюта"; } }
        #endregion

        #region Date
        public DateTime? Date
        {
            get { return Item.Date; }
            set
            {
                // Compares nullable dates, so clearing a set date to null counts as a change and
                // is validated.
                if ( Item.Date != value)
                {
                    Item.Date = value;
                    NotifyPropertyChanged("Date");
                    Validate();
                    SetIsModifedTrue();
                }
            }
        }

        public Boolean IsShowErrorUnfilledDate { get { return Item.Date_errorType == ErrorType.Empty; } }
        /// <summary>
        /// Separates the empty case from the not-valid case, so a view can show a different cue for
        /// each.
        /// </summary>
        public Boolean IsShowErrorDateValidDate { get { return Item.Date_errorType == ErrorType.NotValid; } }
        public string ErrorMessageDate { get { return Item.Date_errorMessage; } }
        public string HeaderDate { get { return "Дата"; } }
        #endregion

        #region Rate
        public string Rate
        {
            get { return Item.Rate == null ? string.Empty : Item.Rate; }
            set
            {
                if (value != Item.Rate)
                {
                    Item.Rate = value;
                    NotifyPropertyChanged("Rate");
                    Validate();
                    if (OnRequiredRecalc != null)
                        OnRequiredRecalc(this);
                    SetIsModifedTrue();
                }
            }
        }

        public Boolean IsShowErrorUnfilledRate { get { return Item.Rate_errorType == ErrorType.Empty; } }
        public string ErrorMessageRate { get { return Item.Rate_errorMessage; } }

        public string HeaderRate { get { return "Курс"; } }
        #endregion

        #region Source DropDown Collections

        IEnumerable<Item2Prop> sourceCurrencyItems;
        public IEnumerable<Item2Prop> SourceCurrencyItems
        {
            get { return sourceCurrencyItems; }
            set
            {
                // This is a reference comparison, so assigning a different collection with the
                // same contents still notifies and marks the item modified.
                if (sourceCurrencyItems != value)
                {
                    sourceCurrencyItems = value;
                    NotifyPropertyChanged("SourceCurrencyItems");
                    SetIsModifedTrue();
                }
            }
        }

        /// <summary>
        /// Builds a new list of twelve months on every read, keyed 0 for January through 11 for
        /// December.
        /// </summary>
        public IEnumerable<Item2Prop> SourceMonthItems {
            get {
                return new List<Item2Prop>(
                    new Item2Prop[] { 
                        new Item2Prop(0, "Январь"),
                        new Item2Prop(1, "Февраль"), 
                        new Item2Prop(2, "Март"), 
                        new Item2Prop(3, "Апрель"), 
                        new Item2Prop(4, "Май"), 
                        new Item2Prop(5, "Июнь"), 
                        new Item2Prop(6, "Июль"), 
                        new Item2Prop(7, "Август"), 
                        new Item2Prop(8, "Сентябрь"), 
                        new Item2Prop(9, "Октябрь"), 
                        new Item2Prop(10, "Ноябрь"), 
                        new Item2Prop(11, "Декабрь"), 
                    }
                    );
            } 
        }
        #endregion

        public bool IsCurrencyIndexEqualRub
        {
            get
            {
                return Item.IsRequiredFirstCurrency;
            }
        }

        RelayCommand closeCommand;
        public RelayCommand CloseCommand
        {
            get
            {
                return closeCommand;
            }
        }

        /// <summary>
        /// IsModifed is cleared before OnClose is raised, so close handlers see the view model as
        /// unmodified. OnClose is a public delegate field rather than an event, so outside code can
        /// replace it by assignment.
        /// </summary>
        void OnCloseCommand()
        {
            IsModifed = false;

            if (OnClose != null)
                OnClose(this, new EventArgs());
        }
    }
}

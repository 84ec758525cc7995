/*
 * Exposes one currency record (sum, currency, date and rate) to a view. Each editable text or date
 * property writes through to the wrapped CurrencyData. It then raises its change notification,
 * re-runs validation and raises OnChanged. The read-only error properties report the error type
 * and message held on the item. The currency list comes from the global reference data and
 * switches between unallocated metal accounts and ordinary currencies with IsMetalCurrency.
 * SelectSourceCurrency resolves an unset selection index against that list, both at construction
 * and whenever IsMetalCurrency changes.
 */
using System;
using SPO.DataClass;
using System.Collections.Generic;

namespace SPO.UI
{
    /// <summary>
    /// Item is the CurrencyData given to the constructor; every property below reads or writes
    /// through it, except the header text and the currency list, which live in fields of this
    /// class.
    /// </summary>
    public class CurrencyDataViewModel : ViewModelBaseGeneric<CurrencyData>
    {
        #region Приватные члены класса

        /// <summary>
        /// Источник
        /// </summary>
        private IEnumerable<Item2Prop> sourceCurrencyItems;

        /// <summary>
        /// HeaderSum
        /// </summary>
        private string f_HeaderSum = "Сумма";
        #endregion

        #region Конструктор класса

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="currencyData">Данные о валюте</param>
        public CurrencyDataViewModel(CurrencyData currencyData)
            : base(currencyData)
        {
            // The null test runs only after the base constructor has already received the
            // argument; a null record stops construction here, before SelectSourceCurrency would
            // read Item.
            if (currencyData == null)
            {
                throw new ArgumentNullException("CurrencyDataViewModel.CurrencyData not to be null");
            }

            // Picks the currency list and an initial selection; because this goes through the
            // property setters, construction can already raise notifications and set IsModifed.
            SelectSourceCurrency();
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Событие - была произведена модификация данных
        /// </summary>
        public event EventHandler OnChanged;

        /// <summary>
        /// Вызвать событие
        /// </summary>
        private void CallOnChanged()
        {
            // With no subscriber the event field is null, so the test prevents a
            // NullReferenceException when nothing listens.
            if (OnChanged != null)
            {
                OnChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Инициализация проверки правильности данных
        /// </summary>
        public override void InitializeCheckErrors()
        {
            // Pointing the item at this view model lets the data class send its validation results
            // back to it.
            Item.NotifiedView = this;
            // Clearing first keeps repeated calls from piling up entries. Each entry pairs a
            // CurrencyData property with the view-model property that shows it, separated by '@';
            // here the names match one to one.
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("Sum@Sum");
            Item.DataVSViewProps.Add("Currency@Currency");
            Item.DataVSViewProps.Add("Date@Date");
            Item.DataVSViewProps.Add("Rate@Rate");
        }

        /// <summary>
        /// Получить/установить сумму
        /// </summary>
        public string Sum
        {
            get { return Item.Sum ?? string.Empty; }
            set
            {
                // Assigning the current text again raises nothing, skips validation and leaves
                // IsModifed as it was. The getter maps a null Sum to an empty string, but the
                // guard compares the raw value, so writing empty text over null still counts as a
                // change.
                if (Item.Sum != value)
                {
                    Item.Sum = value;
                    NotifyPropertyChanged("Sum");
                    // Validation runs after the new value is stored, so it checks the new text;
                    // OnChanged then tells subscribers that the record was edited.
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отобразить сообщение об ошибке "Незаполненное поле для ввода Сумма"
        /// </summary>
        public bool IsShowErrorUnfilledSum
        {
            // True only for the Unfilled error type; any other error type stored on Sum leaves
            // this false.
            get { return Item.Sum_errorType == ErrorType.Unfilled; }
        }

        /// <summary>
        /// Получить сообщение об ошибке Сумма
        /// </summary>
        public string ErrorMessageSum
        {
            get { return Item.Sum_errorMessage; }
        }

        /// <summary>
        /// Получить/установить заголовок Сумма
        /// </summary>
        public string HeaderSum
        {
            get { return f_HeaderSum; }
            set
            {
                // The header is not part of the data item, so changing it touches neither
                // validation nor IsModifed.
                if (f_HeaderSum != value)
                {
                    f_HeaderSum = value;
                    NotifyPropertyChanged("HeaderSum");
                }
            }
        }

        /// <summary>
        /// Получить/установить валюту
        /// </summary>
        public string Currency
        {
            get { return Item.Currency ?? string.Empty; }
            set
            {
                // Same order as Sum: store, notify, validate, raise OnChanged, mark modified. This
                // setter does not update CurrencyIndex.
                if (Item.Currency != value)
                {
                    Item.Currency = value;
                    NotifyPropertyChanged("Currency");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отобразить сообщение об ошибке "Незаполненное поле для ввода Валюта"
        /// </summary>
        public bool IsShowErrorUnfilledCurrency
        {
            get { return Item.Currency_errorType == ErrorType.Unfilled; }
        }

        /// <summary>
        /// Получить сообщение об ошибке Валюта
        /// </summary>
        public string ErrorMessageCurrency
        {
            get { return Item.Currency_errorMessage; }
        }

        /// <summary>
        /// Получить/установить выбранный индекс валюты
        /// </summary>
        public object CurrencyIndex
        {
            get { return Item.CurrencyIndex; }
            set
            {
                // A null selection becomes -1. Any other value is unboxed as int, so a boxed value
                // of another type throws InvalidCastException.
                int val = -1;
                if (value != null)
                {
                    val = (int)value;
                }
                if (Item.CurrencyIndex != val)
                {
                    Item.CurrencyIndex = val;
                    // IsCurrencyIndexEqualRub is read from the data item, so it is re-announced
                    // whenever the index changes. Unlike the text fields, this setter neither
                    // validates nor raises OnChanged.
                    NotifyPropertyChanged("CurrencyIndex");
                    NotifyPropertyChanged("IsCurrencyIndexEqualRub");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Получить заголовок Валюта
        /// </summary>
        public string HeaderCurrency
        {
            get { return "Валюта"; }
        }

        /// <summary>
        /// Получить/установить дату
        /// </summary>
        public DateTime? Date
        {
            get { return Item.Date; }
            set
            {
                // Nullable comparison: null to null is no change, while null to a date, or a date
                // to null, is a change.
                if (Item.Date != value)
                {
                    Item.Date = value;
                    NotifyPropertyChanged("Date");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отобразить сообщение об ошибке "Незаполненное поле для ввода Дата"
        /// </summary>
        public bool IsShowErrorUnfilledDate
        {
            get { return Item.Date_errorType == ErrorType.Unfilled; }
        }

        /// <summary>
        /// Отобразить сообщение об ошибке "Неправильная дата"
        /// </summary>
        public bool IsShowErrorDateValidDate
        {
            // This is a separate flag for the IncorrectDate error type, so the view can tell a
            // wrong date from an empty one.
            get { return Item.Date_errorType == ErrorType.IncorrectDate; }
        }

        /// <summary>
        /// Получить сообщение об ошибке Дата
        /// </summary>
        public string ErrorMessageDate
        {
            get { return Item.Date_errorMessage; }
        }

        /// <summary>
        /// Получить заголовок Дата
        /// </summary>
        public string HeaderDate
        {
            get { return "Дата"; }
        }

        /// <summary>
        /// Получить/установить курс
        /// </summary>
        public string Rate
        {
            get { return Item.Rate ?? string.Empty; }
            set
            {
                if (Item.Rate != value)
                {
                    Item.Rate = value;
                    NotifyPropertyChanged("Rate");
                    Validate();
                    CallOnChanged();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отобразить сообщение об ошибке "Незаполненное поле для ввода Курс"
        /// </summary>
        public bool IsShowErrorUnfilledRate
        {
            get { return Item.Rate_errorType == ErrorType.Unfilled; }
        }

        /// <summary>
        /// Получить сообщение об ошибке Курс
        /// </summary>
        public string ErrorMessageRate
        {
            get { return Item.Rate_errorMessage; }
        }

        /// <summary>
        /// Получить заголовок Курс
        /// </summary>
        public string HeaderRate
        {
            get { return "Курс"; }
        }

        /// <summary>
        /// Получить/установить источник валюты
        /// </summary>
        public IEnumerable<Item2Prop> SourceCurrencyItems
        {
            get { return sourceCurrencyItems; }
            set
            {
                // Reference comparison: assigning the same list instance is ignored, while any
                // different list marks the record modified. The field starts null, so the first
                // assignment made from the constructor already sets IsModifed unless the chosen
                // list is itself null.
                if (sourceCurrencyItems != value)
                {
                    sourceCurrencyItems = value;
                    NotifyPropertyChanged("SourceCurrencyItems");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Является ли валюта российским рублем
        /// </summary>
        public bool IsCurrencyIndexEqualRub
        {
            // This property only reads the value; the CurrencyIndex and IsMetalCurrency setters
            // re-announce it, since either can change what the item reports.
            get { return Item.IsRequiredFirstCurrency; }
        }

        /// <summary>
        ///  Является ли валюта металлом
        /// </summary>
        public bool IsMetalCurrency
        {
            get { return Item.IsMetalCurrency; }
            set
            {
                if (Item.IsMetalCurrency != value)
                {
                    Item.IsMetalCurrency = value;
                    NotifyPropertyChanged("IsMetalCurrency");
                    NotifyPropertyChanged("IsCurrencyIndexEqualRub");
                    IsModifed = true;
                    // Swapping between metals and currencies replaces the list. The stored index
                    // is recomputed only when it is -1, so an index that was already set now
                    // points into the other list.
                    SelectSourceCurrency();
                }
            }
        }

        /// <summary>
        /// Отобразить EXPANDER
        /// </summary>
        public bool IsExpanded
        {
            // The property returns true on every read, so this property never collapses the
            // expander.
            get { return true; }
        }

        #endregion
        #region Методы

        /// <summary>
        /// Выбор источника валюты
        /// </summary>
        void SelectSourceCurrency()
        {
            // The list is chosen first because the lookup below searches it.
            if (Item.IsMetalCurrency)
            {
                SourceCurrencyItems = Globals.DataSetSprs.UnallocatedMetalAccounts;
            }
            else
            {
                SourceCurrencyItems = Globals.DataSetSprs.Currencies;
            }


            // Case one is no index and no currency text, which selects the first entry: index -1
            // with Currency null becomes 0. The assignment goes through the property, so it
            // notifies and sets IsModifed.
            if (Item.CurrencyIndex == -1 && string.IsNullOrWhiteSpace(Item.Currency))
            {
                CurrencyIndex = 0;
            }

            // Case two is no index but some currency text: the text is looked up in the current
            // list and the found item's Key becomes the index, and with no match the index stays
            // -1. One branch needs blank text and the other non-blank, so at most one runs, and an
            // index other than -1 skips both.
            if (Item.CurrencyIndex == -1 && !string.IsNullOrWhiteSpace(Item.Currency))
            {
                var currency = FuncDirs.SelectItem(SourceCurrencyItems, Item.Currency);
                if (currency != null)
                {
                    CurrencyIndex = currency.Key;
                }
            }
        }

        #endregion
    }
}

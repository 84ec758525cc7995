/*
 * Edits one bank account record in a child editor. Each property reads and writes straight through
 * to Item and raises a change notification. Most setters also re-run Validate, and every setter
 * marks the editor modified. The constructor builds three nested editors: one for the address and
 * two currency editors, for the balance and for the received funds. It also loads the bank and
 * account-type lists from the global reference data and picks the currency list that matches the
 * current account type. Typing a bank name starts a one-shot 1500 ms timer, which filters the bank
 * list on a background task and opens the suggestion drop-down when there are matches. IsModifed
 * combines this editor's flag with the flags of the nested editors.
 */
using SPO.Core;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;

namespace SPO.UI
{
    /// <summary>
    /// Setters write into Item as soon as a value differs, so the data object always holds what the
    /// user last entered.
    /// </summary>
    public class BankAccountDataViewModel : ViewModelBaseChildEditor<BankAccountItemData>
    {
        private AddressSystemDataViewModel addressSystemDataViewModel;
        private CurrencyDataViewModel currencyDataViewModelBalance;
        private CurrencyDataViewModel currencyDataViewModelRecievedFunds;
        /// <summary>
        /// Started by the find command. AutoReset is false, so each start produces a single Elapsed
        /// call 1500 ms later.
        /// </summary>
        private Timer companyTimer;
        /// <summary>
        /// Bank list copied once in the constructor. It is both the combo source and the set that
        /// the name filter searches.
        /// </summary>
        private IEnumerable<Item2Prop> sourceName;
        public RelayCommand textFindCompanyCommand;
        private bool isShowDropDownCompany;
        private IEnumerable<Item2Prop> sourceAccountType;
        /// <summary>
        /// Replaced by SelectCurrencySource with either the ordinary currency list or the
        /// unallocated-metal list, depending on the account type index.
        /// </summary>
        private IEnumerable<Item2Prop> sourceAccountCurrency;

        //
        // создает экземпляры вьюмоделей полей
        //
        public BankAccountDataViewModel(BankAccountItemData bankAccountData, object parameter)
            : base(bankAccountData, parameter)
        {
            // This check runs only after base(...) has already been given the argument, because
            // the base constructor always runs first.
            if (bankAccountData == null) { throw new ArgumentNullException("BankAccountDataViewModel.BankAccountData not to be null"); };
            // parameter must be a string or null; any other type makes this cast throw
            // InvalidCastException.
            Title = (string)parameter;
            addressSystemDataViewModel = new AddressSystemDataViewModel(Item.Address);
            // House number is shown and enabled and building number is shown, while apartment,
            // area and object number are hidden and disabled.
            addressSystemDataViewModel.IsHouseNumberVisible = true;
            addressSystemDataViewModel.IsHouseNumberEnabled = true;
            addressSystemDataViewModel.IsBuildingNumberVisible = true;
            addressSystemDataViewModel.IsApartmentVisible = false;
            addressSystemDataViewModel.IsApartmentEnabled = false;
            addressSystemDataViewModel.IsAreaNumberVisible = false;
            addressSystemDataViewModel.IsAreaNumberEnabled = false;
            addressSystemDataViewModel.IsObjectNumberVisible = false;
            addressSystemDataViewModel.IsObjectNumberEnabled = false;
            // ToList takes a snapshot, so later filtering works on a fixed list rather than
            // re-reading the global set.
            sourceName = Globals.DataSetSprs.Banks.ToList();
            sourceAccountType = Globals.DataSetSprs.TypeAccount;
            // Each currency editor's OnChanged re-runs validation of this record, because edits
            // made inside the nested editor do not pass through this view model's setters.
            currencyDataViewModelBalance = new CurrencyDataViewModel(Item.Balance);
            currencyDataViewModelBalance.OnChanged += currencyDataViewModelBalanceOnChanged;
            currencyDataViewModelRecievedFunds = new CurrencyDataViewModel(Item.RecievedFunds);
            currencyDataViewModelRecievedFunds.OnChanged += CurrencyDataViewModelRecievedFundsOnChanged;
            currencyDataViewModelRecievedFunds.HeaderSum = "Сумма поступивших средств";
            // Must run after both currency editors exist, since it sets IsMetalCurrency on them.
            // At this point the previous source is null, so no reset happens. If the record has
            // index -1 and blank currency text, the index becomes 0, which also sets the modified
            // flag.
            SelectCurrencySource(Item.AccountTypeIndex);
            textFindCompanyCommand = new RelayCommand(OnTextFindCompanyCommand);
            // Debounces the find command: filtering waits 1500 ms after the command fires instead
            // of running on every call.
            companyTimer = new Timer(1500);
            companyTimer.Elapsed += companyTimerElapsed;
            companyTimer.AutoReset = false;
            // The suggestion list starts as the full bank list, until the first filter pass
            // replaces it.
            CompanyCollection = sourceName;
            // Called last so the nested editors exist and their own error checks are initialised
            // along with this one.
            InitializeCheckErrors();
        }

        /// <summary>
        /// Both currency handlers simply re-validate the whole record.
        /// </summary>
        private void CurrencyDataViewModelRecievedFundsOnChanged(object sender, EventArgs e)
        {
            Validate();
        }

        void currencyDataViewModelBalanceOnChanged(object sender, EventArgs e)
        {
            Validate();
        }

        /// <summary>
        /// Инициализировать механизм поиска ошибок
        /// </summary>
        public override void InitializeCheckErrors()
        {
            // The null checks skip nested editors that have not been created yet.
            if (this.addressSystemDataViewModel != null) { this.addressSystemDataViewModel.InitializeCheckErrors(); }
            if (this.currencyDataViewModelBalance != null) { this.currencyDataViewModelBalance.InitializeCheckErrors(); }
            if (this.currencyDataViewModelRecievedFunds != null) { this.currencyDataViewModelRecievedFunds.InitializeCheckErrors(); }
            // свойства в зависимости от которых надо перепроверять коллекцию ошибок
            this.Item.NotifiedView = this;
            // Cleared first so repeated calls do not add duplicate entries. Each entry is two
            // property names joined by '@', here the same name on both sides.
            this.Item.DataVSViewProps.Clear();
            this.Item.DataVSViewProps.Add("Name@Name");
            this.Item.DataVSViewProps.Add("AccountType@AccountType");
            this.Item.DataVSViewProps.Add("AccountCurrency@AccountCurrency");
            this.Item.DataVSViewProps.Add("Date@Date");
            this.Item.DataVSViewProps.Add("CheckDate@CheckDate");
            this.Item.DataVSViewProps.Add("CheckNumber@CheckNumber");
            this.Item.DataVSViewProps.Add("CheckListsCount@CheckListsCount");
        }

        #region Name
        /// <summary>
        /// Наименование банка или иной кредитной организации
        /// </summary>
        public string Name
        {
            // A null name reads as an empty string. The setter compares against the raw Item.Name,
            // so assigning "" when Item.Name is null still counts as a change.
            get => Item.Name ?? string.Empty;
            set
            {
                // Only a real change notifies, validates and marks the editor modified, so
                // re-assigning the same text has no side effects.
                if (Item.Name != value)
                {
                    Item.Name = value;
                    NotifyPropertyChanged("Name");
                    Validate();
                    // Picking or typing a name closes the suggestion list. A pending timer pass
                    // can still reopen it once its filter finishes.
                    IsShowDropDownCompany = false;
                    base.IsModifed = true;
                }
            }
        }
        // сообщения о состоянии данных
        public bool IsShowErrorUnfilledName => Item.Name_errorType == ErrorType.emptyDataType;
        public string ErrorMessageName => Item.Name_errorMessage;

        /// <summary>
        ///  Значчение в справочнике (Номер)
        /// </summary>
        public int NameIndex
        {
            // Index into the bank list. Unlike Name, changing it does not trigger validation.
            get => Item.NameIndex;
            set
            {
                if (Item.NameIndex != value)
                {
                    Item.NameIndex = value;
                    NotifyPropertyChanged("NameIndex");
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderName => "Наименование банка или иной кредитной организации";

        /// <summary>
        /// Источик комбобакса 
        /// </summary>
        public IEnumerable<Item2Prop> SourceName => sourceName;
        #endregion

        #region TextFindCompanyCommand

        public RelayCommand TextFindCompanyCommand => textFindCompanyCommand;

        /// <summary>
        /// Only starts the timer; the actual filtering happens in companyTimerElapsed after the
        /// interval.
        /// </summary>
        private void OnTextFindCompanyCommand() => companyTimer.Start();
        #endregion
        #region CompanyCollection

        public IEnumerable<Item2Prop> CompanyCollection { get; set; }

        /// <summary>
        /// Elapsed is raised by System.Timers.Timer, off the thread that started it. The filter
        /// then runs as a task, and the UI updates happen in its continuation.
        /// </summary>
        private void companyTimerElapsed(object sender, ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // Filters using the value of Name at the moment the task runs, not the value when
                // the command fired.
                return FuncDirs.FindFiltredText(SourceName, this.Name);
            }).ContinueWith(t =>
            {
                // Hidden first so a pass that finds nothing leaves the drop-down closed. For
                // example, a null result or an empty sequence leaves it false, while three matches
                // set it back to true.
                IsShowDropDownCompany = false;
                CompanyCollection = t.Result;
                NotifyPropertyChanged("CompanyCollection");
                // Count() enumerates the filter result; a null result is treated like no matches.
                if (CompanyCollection != null && CompanyCollection.Count() > 0)
                {
                    IsShowDropDownCompany = true;
                }
            });
        }
        #endregion

        #region IsShowDropDownCompany
        public bool IsShowDropDownCompany
        {
            get { return isShowDropDownCompany; }
            set
            {
                // Notifies only on a real change, so repeated false assignments from the setters
                // and the timer raise no events.
                if (isShowDropDownCompany != value)
                {
                    isShowDropDownCompany = value;
                    NotifyPropertyChanged("IsShowDropDownCompany");
                }
            }
        }
        #endregion

        #region Address
        /// <summary>
        /// Содержимое экспендера источник для получения данных о адресе места жительства
        /// </summary>
        public object ContentAddress => addressSystemDataViewModel;
        /// <summary>
        /// Заголовок для экспендера вкл-выкл источник для получения данных о адресе места жительства
        /// </summary>
        public string HeaderAddress => "Адрес банка или иной кредитной организации";

        public bool IsExpandedAddress => true;
        #endregion

        #region AccountTypeExpander
        /// <summary>
        /// Заголовок для экспендера вкл-выкл
        /// </summary>
        public string HeaderAccountTypeExpander => "Вид и валюта счета";
        /// <summary>
        /// Развернуть или свернуть экспендер
        /// </summary>
        public bool IsExpandedAccountTypeExpander => true;
        #endregion

        #region AccountType
        /// <summary>
        /// Вид счета
        /// </summary>
        public string AccountType
        {
            get => Item.AccountType ?? string.Empty;
            set
            {
                if (Item.AccountType != value)
                {
                    Item.AccountType = value;
                    NotifyPropertyChanged("AccountType");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }
        // сообщения о состоянии данных
        public bool IsShowErrorUnfilledAccountType => Item.AccountType_errorType == ErrorType.emptyDataType;
        public string ErrorMessageAccountType => Item.AccountType_errorMessage;

        /// <summary>
        ///  Значчение в справочнике (Номер)
        /// </summary>
        public object AccountTypeIndex
        {
            get => Item.AccountTypeIndex;
            set
            {
                // Combo boxes bind this as object. A null value means no selection and is stored
                // as -1.
                var iValue = -1;
                if (value != null)
                {
                    // Unboxing requires a boxed int; any other non-null type throws
                    // InvalidCastException.
                    iValue = (int)value;
                }

                if (Item.AccountTypeIndex != iValue)
                {
                    Item.AccountTypeIndex = iValue;
                    NotifyPropertyChanged("AccountTypeIndex");
                    base.IsModifed = true;
                    // Re-picks the currency list whenever the type index changes. For example,
                    // going from 2 to 6 swaps in the metal list, clears the chosen currency and
                    // selects index 0.
                    SelectCurrencySource(Item.AccountTypeIndex);
                }
            }
        }

        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderAccountType => "Вид";

        /// <summary>
        /// Источик комбобакса 
        /// </summary>
        public IEnumerable<Item2Prop> SourceAccountType => this.sourceAccountType;
        #endregion

        #region AccountCurrency
        /// <summary>
        /// валюта счета
        /// </summary>
        public string AccountCurrency
        {
            get => Item.AccountCurrency ?? string.Empty;
            set
            {
                if (Item.AccountCurrency != value)
                {
                    Item.AccountCurrency = value;
                    NotifyPropertyChanged("AccountCurrency");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }
        // сообщения о состоянии данных
        public bool IsShowErrorUnfilledAccountCurrency => Item.AccountCurrency_errorType == ErrorType.emptyDataType;
        public string ErrorMessageAccountCurrency => Item.AccountCurrency_errorMessage;

        /// <summary>
        ///  Значчение в справочнике (Номер)
        /// </summary>
        public object AccountCurrencyIndex
        {
            get => Item.AccountCurrencyIndex;
            set
            {
                // Same conversion as AccountTypeIndex: null becomes -1, and any other value must
                // be a boxed int.
                var iValue = -1;
                if (value != null)
                {
                    iValue = (int)value;
                }

                if (Item.AccountCurrencyIndex != iValue)
                {
                    Item.AccountCurrencyIndex = iValue;
                    NotifyPropertyChanged("AccountCurrencyIndex");
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderAccountCurrency => "Валюта";

        /// <summary>
        /// Источик комбобакса 
        /// </summary>
        public IEnumerable<Item2Prop> SourceAccountCurrency => this.sourceAccountCurrency;
        #endregion

        #region Number
        /// <summary>
        /// Номер счета
        /// </summary>
        public string Number
        {
            get => Item.Number ?? string.Empty;
            set
            {
                if (Item.Number != value)
                {
                    Item.Number = value;
                    NotifyPropertyChanged("Number");
                    base.IsModifed = true;
                }
            }
        }
        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderNumber => "Номер счета";

        #endregion
        #region Date
        /// <summary>
        /// Дата открытия счета
        /// </summary>
        public DateTime? Date
        {
            get => Item.Date;
            set
            {
                // Compares nullable dates, so changing between null and a date counts as a change.
                if (Item.Date != value)
                {
                    Item.Date = value;
                    NotifyPropertyChanged("Date");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }
        // Показывать сообщение об ошибке для источника ввода значений
        public bool IsShowErrorUnfilledDate => Item.Date_errorType == ErrorType.emptyDataType;
        public bool IsShowErrorDateValidDate => Item.Date_errorType == ErrorType.modelDataType;
        public string ErrorMessageDate => Item.Date_errorMessage;


        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderDate => "Дата открытия счета";
        #endregion
        #region ContentBalance
        /// <summary>
        /// Содержимое экспендера источник для получения данных о части
        /// </summary>
        public object ContentBalance => this.currencyDataViewModelBalance;

        /// <summary>
        /// Заголовок для экспендера вкл-выкл источник для получения данных о части
        /// </summary>
        public string HeaderContentBalanceExpander => "Остаток на счете";

        public bool IsExpanderContentBalance => true;
        #endregion
        #region AmountFundsReceivedExpander
        /// <summary>
        /// Заголовок для экспендера вкл-выкл источник для получения данных о части
        /// </summary>
        public string HeaderAmountFundsReceivedExpander => "Сумма поступивших на счет денежных средств";

        public bool IsExpanderAmountFundsReceivedExpander => true;

        #endregion
        #region AmountFundsReceived
        /// <summary>
        /// Общая сумма поступлений не превышает общий доход лица и его супруга (супруги) за отчетный период и два предшествующих ему года
        /// </summary>
        public bool IsAmountFundsReceived
        {
            get => Item.IsAmountFundsReceived;
            set
            {
                if (Item.IsAmountFundsReceived != value)
                {
                    Item.IsAmountFundsReceived = value;
                    NotifyPropertyChanged("IsAmountFundsReceived");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }
        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderIsAmountFundsReceived => "Общая сумма поступлений не превышает общий доход лица и его супруга (супруги) за отчетный период и два предшествующих ему года";

        #endregion
        #region ContentRecievedFunds
        /// <summary>
        /// Содержимое экспендера источник для получения данных о части
        /// </summary>
        public object ContentRecievedFunds => this.currencyDataViewModelRecievedFunds;

        #endregion
        #region CheckDate
        /// <summary>
        /// Дата выписки
        /// </summary>
        public DateTime? CheckDate
        {
            get => Item.CheckDate;
            set
            {
                if (Item.CheckDate != value)
                {
                    Item.CheckDate = value;
                    NotifyPropertyChanged("CheckDate");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }
        // Показывать сообщение об ошибке для источника ввода значений
        public bool IsShowErrorUnfilledCheckDate => Item.CheckDate_errorType == ErrorType.emptyDataType;
        public bool IsShowErrorDateValidCheckDate => Item.CheckDate_errorType == ErrorType.modelDataType;
        public string ErrorMessageCheckDate => Item.CheckDate_errorMessage;


        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderCheckDate => "Выписка по счету от";
        #endregion
        #region RegNumber
        /// <summary>
        /// Выписка № (Регистрационный номер)
        /// </summary>
        public string CheckNumber
        {
            get => Item.CheckNumber ?? string.Empty;
            set
            {
                if (Item.CheckNumber != value)
                {
                    Item.CheckNumber = value;
                    NotifyPropertyChanged("CheckNumber");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }
        // сообщения о состоянии данных
        public bool IsShowErrorUnfilledCheckNumber => Item.CheckNumber_errorType == ErrorType.emptyDataType;
        public string ErrorMessageCheckNumber => Item.CheckNumber_errorMessage;

        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderCheckNumber => "Выписка №";
        #endregion
        #region CheckListsCount
        /// <summary>
        /// Количество листов
        /// </summary>
        public string CheckListsCount
        {
            // Unlike the other string properties, this one returns Item.CheckListsCount as is, so
            // it can be null.
            get => Item.CheckListsCount;
            set
            {
                if (Item.CheckListsCount != value)
                {
                    Item.CheckListsCount = value;
                    NotifyPropertyChanged("CheckListsCount");
                    Validate();
                    base.IsModifed = true;
                }
            }
        }
        // сообщения о состоянии данных
        public bool IsShowErrorUnfilledCheckListsCount => Item.CheckListsCount_errorType == ErrorType.emptyDataType;
        public string ErrorMessageCheckListsCount => Item.CheckListsCount_errorMessage;

        /// <summary>
        /// Заголовок для поля
        /// </summary>
        public string HeaderCheckListsCount => "Количество листов";
        #endregion

        /// <summary>
        /// Проверка изменения данных в этом объекте
        /// </summary>
        /// <notes>
        /// Используется для определения нужно ли сохранять данные на закрытии приложения
        /// </notes>
        public override bool IsModifed
        {
            // The ?. with == true treats a missing nested editor as unmodified. Any single
            // modified editor makes the whole record modified.
            get => base.IsModifed ||
                this.addressSystemDataViewModel?.IsModifed == true ||
                this.currencyDataViewModelBalance?.IsModifed == true ||
                this.currencyDataViewModelRecievedFunds?.IsModifed == true;
            set
            {
                // Assigning a value pushes it to every nested editor as well; for example, false
                // clears all four flags together.
                base.IsModifed = value;
                if (this.addressSystemDataViewModel != null) { this.addressSystemDataViewModel.IsModifed = value; }
                if (this.currencyDataViewModelBalance != null) { this.currencyDataViewModelBalance.IsModifed = value; }
                if (this.currencyDataViewModelRecievedFunds != null) { this.currencyDataViewModelRecievedFunds.IsModifed = value; }
            }
        }

        /// <summary>
        /// Index 6 selects the unallocated-metal list and puts both currency editors into metal
        /// mode. Every other index, including -1, selects the ordinary currency list.
        /// </summary>
        private void SelectCurrencySource(int p)
        {
            var previousSource = sourceAccountCurrency;
            if (p == 6)
            {
                sourceAccountCurrency = Globals.DataSetSprs.UnallocatedMetalAccounts;
                currencyDataViewModelBalance.IsMetalCurrency = true;
                currencyDataViewModelRecievedFunds.IsMetalCurrency = true;
            }
            else
            {
                sourceAccountCurrency = Globals.DataSetSprs.Currencies;
                currencyDataViewModelBalance.IsMetalCurrency = false;
                currencyDataViewModelRecievedFunds.IsMetalCurrency = false;
            }
            NotifyPropertyChanged("SourceAccountCurrency");
            // при смене справочника обнуляем выбор в валюте
            if (previousSource != null && !ReferenceEquals(previousSource, sourceAccountCurrency))
            {
                AccountCurrencyIndex = null;
                AccountCurrency = string.Empty;
            }
            // After a reset, or for a new record, the index is -1 and the text is blank, so the
            // first list entry is selected. Only the index is set here, not the AccountCurrency
            // text.
            if (Item.AccountCurrencyIndex == -1 && String.IsNullOrWhiteSpace(AccountCurrency))
            {
                AccountCurrencyIndex = 0;
            }
        }
    }
}

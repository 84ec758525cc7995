namespace RALVOTRO.UI
{
    using RALVOTRO.DataClass;
    using RALVOTRO.ControlLibraryGreen;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Timers;
    using System.Threading.Tasks;

    /// <summary>
    /// ViewModel для данных об Организации
    /// </summary>
    public class OrganizationDataViewModel : ViewModelBaseGeneric<OrganizationData>
    {
        #region Конструктор
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="organizationData">Данные об Организации</param>
        public OrganizationDataViewModel(OrganizationData organizationData)
            : base(organizationData)
        {
            // The check runs after the base constructor has already received the item, so the base
            // class sees a null item before this guard fires.
            if (organizationData == null)
                throw new ArgumentNullException("OrganizationDataViewModel.OrganizationData not to be null");

            // Both lookup lists are copied into lists once here; later filtering works on these
            // copies, not on the live data set.
            sourceOrganizationForm = Globals.DataSetSprs.Org_Legal_Form.ToList();
            sourceCompany = Globals.DataSetSprs.Banks.ToList();

            //Сведения о местонахождении организации
            addressSystemDataViewModel = new AddressSystemDataViewModel(this.Item.Address);
            // The organization address shows house and building numbers but hides and disables
            // area, apartment and object numbers, unlike the property address, whose fields depend
            // on the property type.
            addressSystemDataViewModel.IsHouseNumberVisible = true;
            addressSystemDataViewModel.IsHouseNumberEnabled = true;
            addressSystemDataViewModel.IsBuildingNumberVisible = true;
            addressSystemDataViewModel.IsAreaNumberVisible = false;
            addressSystemDataViewModel.IsAreaNumberEnabled = false;
            addressSystemDataViewModel.IsApartmentVisible = false;
            addressSystemDataViewModel.IsApartmentEnabled = false;
            addressSystemDataViewModel.IsObjectNumberVisible = false;
            addressSystemDataViewModel.IsObjectNumberEnabled = false;

            //Инициализация название контроллов при проверки
            this.InitializeCheckErrors();

            //Организационно-правовая форма
            this.textFindOrganizationFormCommand = new RelayCommand(this.OnTextFindOrganizationFormCommand);
            // A one-shot 1500 ms timer gives search-as-you-type debounce: each command call
            // restarts the wait, and filtering runs only after the user pauses for 1.5 s.
            this.organizationFormTimer = new Timer(1500);
            this.organizationFormTimer.Elapsed += new ElapsedEventHandler(this.organizationFormTimerElapsed);
            // With AutoReset off, the timer fires once per Start, so one pause in typing leads to
            // one filter pass, not a repeating one.
            this.organizationFormTimer.AutoReset = false;

            //Наименование организации
            this.textFindCompanyCommand = new RelayCommand(this.OnTextFindCompanyCommand);
            this.companyTimer = new Timer(1500);
            this.companyTimer.Elapsed += new ElapsedEventHandler(this.companyTimerElapsed);
            this.companyTimer.AutoReset = false;

            //Заполняем источники даных
            this.OrganizationFormCollection = this.SourceOrganizationForm;
            // Both dropdowns start with the full unfiltered list, so they have items before any
            // text is typed.
            this.CompanyCollection = this.SourceCompany;
        }

        /// <summary>
        /// Добавляет элемент справочника в источник для ItemsControl
        /// Используется при подаче на регистрации прав
        /// </summary>
        public void AllElementOrgLegalForm()
        {
            // The list is rebuilt from the data set so that a key removed by
            // ExcludeElementOrgLegalForm comes back.
            this.sourceOrganizationForm = Globals.DataSetSprs.Org_Legal_Form.ToList();
            this.OrganizationFormCollection = this.SourceOrganizationForm;
            // The source and collection properties have no setters that raise notifications, so
            // the change has to be announced by hand.
            this.NotifyPropertyChanged("SourceOrganizationForm");
            this.NotifyPropertyChanged("OrganizationFormCollection");
        }

        /// <summary>
        /// Исключает из справочника элемент "Иное"
        /// Используется для заявления
        /// </summary>
        public void ExcludeElementOrgLegalForm()
        {
            // Key 12 is the "Иное" entry that an applicant may not choose. Only the source is
            // filtered here, and an OrganizationFormIndex that is already set is left unchanged.
            this.sourceOrganizationForm = Globals.DataSetSprs.Org_Legal_Form.
                Where(i => i.Key != 12).
                ToList();
            this.OrganizationFormCollection = this.SourceOrganizationForm;
            this.NotifyPropertyChanged("SourceOrganizationForm");
            this.NotifyPropertyChanged("OrganizationFormCollection");
        }
        #endregion

        #region Событие об изменении

        /// <summary>
        /// Вызывает событие OnChanged, если на него есть подписчики
        /// </summary>
        private void CallOnChanged()
        {
            if (this.OnChanged != null)
                this.OnChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Переопределения

        /// <summary>
        /// Переопределяет на флага о данных + включает вложенные Сведения о месте нахождения
        /// </summary>
        public override bool IsCheckedValidate
        {
            get
            {
                // The nested address model is part of the result, so this is true only when both
                // this model and the address have passed validation.
                return base.IsCheckedValidate && this.addressSystemDataViewModel.IsCheckedValidate;
            }
            set
            {
                base.IsCheckedValidate = value;
                if (this.addressSystemDataViewModel != null)
                    this.addressSystemDataViewModel.IsCheckedValidate = value;
            }
        }

        /// <summary>
        /// Переопределенный метод для присоединения название элементов
        /// и проверки
        /// </summary>
        public override void InitializeCheckErrors()
        {
            // The data object reports its validation results back to this view model, so this link
            // has to exist before Validate is called.
            this.Item.NotifiedView = this;

            //Присоединим имя данных, с именами как на view
            this.Item.DataVSViewProps.Clear();
            // Each entry has the form "data property@view property". Here the names on both sides
            // are the same.
            this.Item.DataVSViewProps.Add("OrganizationForm@OrganizationForm");
            this.Item.DataVSViewProps.Add("Company@Company");

            //Сведения о месте нахождения организации
            if (this.addressSystemDataViewModel != null)
                this.addressSystemDataViewModel.InitializeCheckErrors();
        }

        #region OrganizationForm

        /// <summary>
        /// Организационно-правовая форма
        /// </summary>
        public string OrganizationForm
        {
            get
            {
                return Item.OrganizationForm ?? string.Empty;
            }

            set
            {
                // Equality guards prevent re-validation, change events and the modified flag when
                // the view writes back a value that is unchanged.
                if (Item.OrganizationForm != value)
                {
                    Item.OrganizationForm = value;
                    this.NotifyPropertyChanged("OrganizationForm");

                    // Validation runs before OnChanged, so handlers see error state that is
                    // already up to date.
                    this.Validate();
                    this.CallOnChanged();

                    base.IsModifed = true;                    
                }
            }
        }

        /// <summary>
        /// Отображать данные об ошибке пустомого поля?
        /// </summary>
        public bool IsShowErrorUnfilledOrganizationForm
        {
            get
            {
                return Item.OrganizationForm_errorType == ErrorType.FieldRequired;
            }
        }

        /// <summary>
        /// Сообщение об ошибке о пустом поле
        /// </summary>
        public string ErrorMessageOrganizationForm
        {
            get
            {
                return Item.OrganizationForm_errorMessage;
            }
        }

        /// <summary>
        /// The argument is the selected index within the list currently shown. Subscribers use it
        /// to reject entries such as the "Иное" form.
        /// </summary>
        private void CallOnSelectOrganizationData(int p)
        {
            if (this.OnSelectOrganizationData != null)
                this.OnSelectOrganizationData(this, new OrganizationDataViewModelEventArg() { OrganizationFormIndex = p });
        }

        /// <summary>
        /// Индекс выбранного item-а
        /// </summary>
        public int OrganizationFormIndex
        {
            get
            {
                return Item.OrganizationFormIndex;
            }
            set
            {
                if (Item.OrganizationFormIndex != value)
                {
                    Item.OrganizationFormIndex = value;
                    this.NotifyPropertyChanged("OrganizationFormIndex");
                    // The event fires only when the index actually changes, so selecting the same
                    // item again raises nothing.
                    base.IsModifed = true;

                    //Нужно для заявления при выбора некоторых элементов - выбросит ивент с индексом
                    //Заявитель не может быть: "Иное" - 12 элемент в справочнике Org_Legal_Form
                    this.CallOnSelectOrganizationData(value);
                }
            }
        }

        /// <summary>
        /// Показывать dropdown?
        /// </summary>
        private bool isShowDropDownOrganizationForm = false;

        /// <summary>
        /// Доступность dropdown-списка Организационно-правовая форма
        /// </summary>
        /// <remarks>
        /// WARNING: Для MVP пришлось изменить visibility
        /// Отказать от IsEnabled
        /// </remarks>
        public bool IsShowDropDownOrganizationForm
        {
            get
            {
                return isShowDropDownOrganizationForm;
            }
            set
            {
                if (isShowDropDownOrganizationForm != value)
                {
                    isShowDropDownOrganizationForm = value;
                    this.NotifyPropertyChanged("IsShowDropDownOrganizationForm");
                }
            }
        }

        /// <summary>
        /// Текст для label-а Организационно-правовая форма
        /// </summary>
        public string HeaderOrganizationForm
        {
            get
            {
                return "Организационно-правовая форма";
            }
        }

        /// <summary>
        /// Источник данных для ItemsControl в Организационно-правовой форме
        /// </summary>
        private IList<Item2Prop> sourceOrganizationForm;

        /// <summary>
        /// Источник Организационно-правовой формы из c контекста сущности
        /// </summary>
        public IList<Item2Prop> SourceOrganizationForm
        {
            get
            {
                return sourceOrganizationForm;
            }
        }

        /// <summary>
        /// Активная часть источника для ItemsControl (список организационно-правовых форм)
        /// </summary>
        public IEnumerable<Item2Prop> OrganizationFormCollection { get; set; }

        /// <summary>
        /// Таймер для фильтрации Организационно-правовой формы по ключам,
        /// при бездействии пользователя
        /// </summary>
        private Timer organizationFormTimer;

        /// <summary>
        /// Команда для textFind (таймер на сокращение запросов к targetServer)
        /// Запускает таймер фильтрации OrganizationForm
        /// После обнаружения бездействия пользователя, сообщений о поиске OrganizationForm в Справочнике
        /// </summary>
        public RelayCommand textFindOrganizationFormCommand;

        /// <summary>
        /// Команда для textFind (таймер на сокращение запросов к targetServer)
        /// Запускает таймер фильтрации OrganizationForm
        /// После обнаружения бездействия пользователя, сообщений о поиске OrganizationForm в Справочнике
        /// </summary>
        public RelayCommand TextFindOrganizationFormCommand
        {
            get
            {
                return this.textFindOrganizationFormCommand;
            }
        }

        /// <summary>
        /// Команда для textFind OrganizationForm
        /// </summary>
        private void OnTextFindOrganizationFormCommand()
        {
            // Starting a stopped timer again resets its countdown, so the filter waits until
            // typing has been idle for 1500 ms.
            this.organizationFormTimer.Start();
        }

        /// <summary>
        /// Таймаут таймера перебрасывает на работу с данными из кода
        /// Происходит фильтрация данных
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void organizationFormTimerElapsed(object sender, ElapsedEventArgs e)
        {
            //переносим фильтраци в работу
            Task.Factory.StartNew<IEnumerable<Item2Prop>>(
                () => FuncDirs.FindFiltredText(this.SourceOrganizationForm, this.OrganizationForm)).
                ContinueWith(t =>
                    {
                        //Доступность dropdown-списка Организационно-правовая форма
                        this.IsShowDropDownOrganizationForm = false;
                        // The continuation runs on a thread-pool thread, not the UI dispatcher. It
                        // filters by the text at the moment the timer fires, not the text at the
                        // time of the keystroke.
                        this.OrganizationFormCollection = t.Result;
                        this.NotifyPropertyChanged("OrganizationFormCollection");
                        // The dropdown is hidden first and reopened only when the filter found at
                        // least one match, so an empty result leaves it closed.
                        if (this.OrganizationFormCollection != null && this.OrganizationFormCollection.Count() > 0)
                            this.IsShowDropDownOrganizationForm = true;
                    }
                );
        }

        #endregion

        #region Company

        /// <summary>
        /// Компания
        /// </summary>
        public string Company
        {
            get
            {
                return Item.Company ?? string.Empty;
            }

            set
            {
                if (Item.Company != value)
                {
                    Item.Company = value;
                    this.NotifyPropertyChanged("Company");

                    this.Validate();
                    this.CallOnChanged();

                    //После потери фокуса - запрет
                    this.IsShowDropDownCompany = false;

                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отображать данные об ошибке пустомого поля?
        /// </summary>
        public bool IsShowErrorUnfilledCompany
        {
            get
            {
                return Item.Company_errorType == ErrorType.FieldRequired;
            }
        }

        /// <summary>
        /// Сообщение об ошибке о пустом поле
        /// </summary>
        public string ErrorMessageCompany
        {
            get
            {
                return Item.Company_errorMessage;
            }
        }

        /// <summary>
        /// Индекс выбранного item-а
        /// </summary>
        public int CompanyIndex
        {
            get
            {
                return Item.CompanyIndex;
            }
            set
            {
                if (Item.CompanyIndex != value)
                {
                    Item.CompanyIndex = value;
                    this.NotifyPropertyChanged("CompanyIndex");
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Показывать dropdown?
        /// </summary>
        private bool isShowDropDownCompany = false;

        /// <summary>
        /// Доступность dropdown-списка Компания
        /// </summary>
        /// <remarks>
        /// WARNING: Для MVP пришлось изменить visibility
        /// Отказать от IsEnabled
        /// </remarks>
        public bool IsShowDropDownCompany
        {
            get
            {
                return isShowDropDownCompany;
            }
            set
            {
                if (isShowDropDownCompany != value)
                {
                    isShowDropDownCompany = value;
                    this.NotifyPropertyChanged("IsShowDropDownCompany");
                }
            }
        }

        /// <summary>
        /// Текст для label-а Компания
        /// </summary>
        public string HeaderCompany
        {
            get
            {
                return "Наименование организации";
            }
        }

        /// <summary>
        /// Источник данных для ItemsControl в Компания
        /// </summary>
        private IList<Item2Prop> sourceCompany;

        /// <summary>
        /// Активная часть источника для ItemsControl (список контрагентов)
        /// </summary>
        public IEnumerable<Item2Prop> CompanyCollection { get; set; }

        /// <summary>
        /// Источник наименований организаций из справочника банков
        /// </summary>
        public IList<Item2Prop> SourceCompany
        {
            get
            {
                return sourceCompany;
            }
        }

        /// <summary>
        /// Таймер для фильтрации Компания по ключам,
        /// при бездействии пользователя
        /// </summary>
        private Timer companyTimer;

        /// <summary>
        /// Команда для textFind (таймер на сокращение запросов к targetServer)
        /// Запускает таймер фильтрации Компания
        /// После обнаружения бездействия пользователя, сообщений о поиске Компания в Справочнике
        /// </summary>
        public RelayCommand textFindCompanyCommand;

        /// <summary>
        /// Команда для textFind (таймер на сокращение запросов к targetServer)
        /// Запускает таймер фильтрации Компания
        /// После обнаружения бездействия пользователя, сообщений о поиске Компания в Справочнике
        /// </summary>
        public RelayCommand TextFindCompanyCommand
        {
            get
            {
                return this.textFindCompanyCommand;
            }
        }

        /// <summary>
        /// Команда для textFind Компания
        /// </summary>
        private void OnTextFindCompanyCommand()
        {
            // This works the same way as the organization-form debounce: each call restarts the
            // 1500 ms wait.
            this.companyTimer.Start();
        }

        /// <summary>
        /// Таймаут таймера перебрасывает на работу с данными из кода
        /// Происходит фильтрация данных
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void companyTimerElapsed(object sender, ElapsedEventArgs e)
        {
            //переносим фильтраци в работу
            Task.Factory.StartNew<IEnumerable<Item2Prop>>(
                () => FuncDirs.FindFiltredText(this.SourceCompany, this.Company)).
                ContinueWith(t =>
                {
                    //Доступность dropdown-списка Компания
                    this.IsShowDropDownCompany = false;
                    // The same thread rules apply as for the organization-form filter. An empty
                    // result keeps the company dropdown hidden.
                    this.CompanyCollection = t.Result;
                    this.NotifyPropertyChanged("CompanyCollection");
                    if (this.CompanyCollection != null && this.CompanyCollection.Count() > 0)
                        this.IsShowDropDownCompany = true;
                }
                );
        }

        #endregion

        #region Адрес

        /// <summary>
        /// Элемент "Сведения о месте нахождения заявителя"
        /// </summary>
        public object ContentAddress
        {
            get
            {
                return addressSystemDataViewModel;
            }
        }
        
        /// <summary>
        /// Сведения о месте нахождения заявителя
        /// </summary>
        private AddressSystemDataViewModel addressSystemDataViewModel;

        #endregion

        /// <summary>
        /// Обновляет ModifedFlag данных объекта (ORM) вместе с потомками
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                // The object counts as modified if this model or the nested address has changes.
                return base.IsModifed || (this.addressSystemDataViewModel != null && this.addressSystemDataViewModel.IsModifed);
            }
            set
            {
                base.IsModifed = value;
                // This assumes the address model exists, which the constructor always ensures
                // before any caller can set the flag.
                this.addressSystemDataViewModel.IsModifed = value;
            }
        }
        #endregion

        #region Событие

        /// <summary>
        /// Событие для выбранного OrganizationForm
        /// </summary>
        public event EventHandler<OrganizationDataViewModelEventArg> OnSelectOrganizationData;

        /// <summary>
        /// Событие, что выполнено изменение в данных
        /// В частности используется для пересборки файлов
        /// </summary>
        public event EventHandler OnChanged;

        #endregion
    }
}

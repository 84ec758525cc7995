using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SPO.Core;
using SPO.DataClass;
using System.Timers;
using SPO.ControlLibraryGreen;


namespace SPO.UI {
    /// <summary>
    /// ВМ для PersonalInfo
    /// </summary>
    public class PersonalInfoViewModel : ViewModelBaseGeneric<PersonData> {

        #region Поля

        readonly bool isOnSelf;
        private Timer secondNameTimer;
        private Timer thirdNameTimer;
        private string MemoryFirstNameMale = string.Empty;
        private string MemoryFirstNameFemale = string.Empty;
        private string MemorySecondNameMale = string.Empty;
        /// <summary>
        /// Запоминание введения для моментального сохранения результата при переключении в режим общей ВМ
        /// </summary>
        private string MemorySecondNameFemale = string.Empty;
        private string MemoryThirdNameMale = string.Empty;
        private string MemoryThirdNameFemale = string.Empty;
        /// <summary>
        /// Происходит при изменении свойства "Мужской"
        /// </summary>
        public EventHandler<EventArgs> OnChangeSex = null;

        #endregion

        #region Конструктор

        /// <param name="isOnSelf">true - человек 'S', false - человек 'S1', 'S2'</param>
        public PersonalInfoViewModel(string header, PersonData persondata, bool isOnSelf) : base(persondata) {
            // The null check runs only after the base constructor has already received persondata,
            // so the base sees the null argument before this check can reject it.
            if (persondata == null) {
                throw new ArgumentNullException("PersonalInfoViewModel.PersonalInfoData not be null");
            }
            // Both search switches start on so that typing is filtered from the first keystroke;
            // SetNameCollection turns them off only for the duration of a sex switch.
            this.IsEnabledSearchFunctionSecondName = true;
            this.IsEnabledSearchFunctionThirdName = true;
            // This must run before any property setter below, because the setters call Validate
            // and rely on Item.NotifiedView and DataVSViewProps being in place.
            this.InitializeCheckErrors();
            // isOnSelf has to be assigned before the two Get...Collection calls below, since it
            // chooses between the FIO_names/FIO_patronymic lists and the
            // FIO_names3/FIO_patronymic3 lists.
            this.isOnSelf = isOnSelf;
            if (this.isOnSelf) {
                this.Title = header;
            } else {
                this.Title = "Личные данные лица, в отношении которого представляются сведения";
            }
            // The initial suggestion lists are the full reference lists for the current sex,
            // unfiltered by any typed text.
            this.SecondNamesCollection = this.GetSelectedSecondNameCollection();
            this.ThirdNameCollection = this.GetSelectedThirdNameCollection();
            this.textFindSecondNamesCommand = new RelayCommand(OnTextFindSecondNamesCommand);
            // One-shot 1.5 s timer: with AutoReset false, Elapsed fires once per Start, so
            // filtering runs after a pause in typing rather than on every keystroke.
            this.secondNameTimer = new Timer(1500.0) {
                AutoReset = false
            };
            // Elapsed is raised on a thread-pool thread, not on the UI thread.
            this.secondNameTimer.Elapsed += this.secondNameTimerElapsed;
            this.textFindThirdNamesCommand = new RelayCommand(OnTextFindThirdNamesCommand);
            this.thirdNameTimer = new Timer(1500.0) {
                AutoReset = false
            };
            this.thirdNameTimer.Elapsed += this.thirdNameTimerElapsed;
        }

        /// <summary>
        /// Инициализирует проверку ошибок
        /// </summary>
        public override void InitializeCheckErrors() {
            // Registers this view model as the one the data object reports validation results to;
            // the list is cleared first so that calling this again does not add duplicate entries.
            this.Item.NotifiedView = this;
            this.Item.DataVSViewProps.Clear();
            // Each entry pairs a data property name with a view property name, separated by '@';
            // here the two names are always the same.
            this.Item.DataVSViewProps.Add("FirstName@FirstName");
            this.Item.DataVSViewProps.Add("SecondName@SecondName");
            this.Item.DataVSViewProps.Add("ThirdName@ThirdName");
            this.Item.DataVSViewProps.Add("DateOfBirth@DateOfBirth");
        }

        #endregion

        #region Общие методы

        /// <summary>
        /// Заполнение коллекций ФИО из спрвочников, при измении полы
        /// </summary>
        private void SetNameCollection() {
            // By the time this runs, the Sex setter has already changed Item.Sex. So if Sex is now
            // false, the names on screen were typed while it was male and are saved to the male
            // slots, and the reverse when Sex is now true.
            if (!this.Sex) {
                MemorySecondNameMale = this.SecondName;
                MemoryThirdNameMale = this.ThirdName;
                MemoryFirstNameMale = this.FirstName;
            } else {
                MemorySecondNameFemale = this.SecondName;
                MemoryThirdNameFemale = this.ThirdName;
                MemoryFirstNameFemale = this.FirstName;
            }
            // The lists are rebuilt for the new sex before the names are restored, so the restored
            // text meets the matching suggestion list.
            this.SecondNamesCollection = this.GetSelectedSecondNameCollection();
            this.ThirdNameCollection = this.GetSelectedThirdNameCollection();
            // Search is off while the restored names are written back, so those assignments are
            // not treated as user typing; it is switched back on afterwards.
            this.IsEnabledSearchFunctionSecondName = false;
            this.IsEnabledSearchFunctionThirdName = false;
            // Restores whatever was last typed for the new sex. On the first switch those slots
            // are still string.Empty, so all three names are cleared. Each assignment also
            // validates and marks the data as modified.
            if (this.Sex) {
                this.SecondName = MemorySecondNameMale;
                this.ThirdName = MemoryThirdNameMale;
                this.FirstName = MemoryFirstNameMale;
            } else {
                this.SecondName = MemorySecondNameFemale;
                this.ThirdName = MemoryThirdNameFemale;
                this.FirstName = MemoryFirstNameFemale;
            }
            this.IsEnabledSearchFunctionSecondName = true;
            this.IsEnabledSearchFunctionThirdName = true;
            //Передаем инвормацю о смене пола
            if (this.OnChangeSex != null)
                OnChangeSex(this, new EventArgs());
        }


        /// <summary>
        /// Загружает в коллекцию данные в зависимости от того родственник или муниципальный служашачий, пол мужской или не мужской
        /// </summary>
        /// <returns>Коллекция ФИО</returns>
        private IList<Item3PropString> GetSelectedSecondNameCollection() {
            // Four lists are possible: the declarant's own lists or the relative's lists (the ones
            // with the 3 suffix), each filtered by Gender "male" or "female". ToList gives a
            // snapshot, so later filtering never changes the source.
            if (this.isOnSelf) {
                if (this.Sex) {
                    return Globals.DataSetSprs.FIO_names.Where(p => p.Gender == "male").ToList();
                } else {
                    return Globals.DataSetSprs.FIO_names.Where(p => p.Gender == "female").ToList();
                }
            } else {
                if (this.Sex) {
                    return Globals.DataSetSprs.FIO_names3.Where(p => p.Gender == "male").ToList();
                } else {
                    return Globals.DataSetSprs.FIO_names3.Where(p => p.Gender == "female").ToList();
                }
            }
        }

        /// <summary>
        /// Загружает в коллекцию данные в зависимости от того родственник или муниципальный служашачий, пол мужской или не мужской
        /// </summary>
        /// <returns>Коллекция ФИО</returns>
        private IList<Item3PropString> GetSelectedThirdNameCollection() {
            // Same four-way choice as for surnames, but drawn from the patronymic reference lists.
            if (this.isOnSelf) {
                if (this.Sex) {
                    return Globals.DataSetSprs.FIO_patronymic.Where(p => p.Gender == "male").ToList();
                } else {
                    return Globals.DataSetSprs.FIO_patronymic.Where(p => p.Gender == "female").ToList();
                }
            } else {
                if (this.Sex) {
                    return Globals.DataSetSprs.FIO_patronymic3.Where(p => p.Gender == "male").ToList();
                } else {
                    return Globals.DataSetSprs.FIO_patronymic3.Where(p => p.Gender == "female").ToList();
                }
            }
        }

        #endregion

        #region Имя

        /// <summary>
        /// Имя
        /// </summary>
        public string FirstName {
            get {
                // A null name reads as an empty string, so bindings and filtering never receive
                // null.
                return this.Item.FirstName ?? string.Empty;
            }
            set {
                // Comparing against the raw value but storing the capitalised one means that
                // typing "ivan" stores "Ivan". A later "ivan" still differs from the stored value
                // and runs the setter again.
                if (this.Item.FirstName != value) {
                    this.Item.FirstName = TextBoxWatermark.FirstSymbolUpper(value);
                    this.NotifyPropertyChanged("FirstName");
                    // Validate runs before the modified flag is set, so the error state is already
                    // up to date when the change is flagged.
                    this.Validate();
                    this.SetIsModifedTrue();
                }
            }
        }

        /// <summary>
        /// Видимость сообщения об ошибке не заполнено имя
        /// </summary>
        public bool IsShowErrorUnfilledFirstName {
            get {
                return this.Item.FirstName_errorType == ErrorType.EmptyValue;
            }
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessageFirstName {
            get {
                return this.Item.FirstName_errorMessage;
            }
        }

        #endregion

        #region Фамилия

        IEnumerable<Item3PropString> secondNamesCollection = null;

        /// <summary>
        /// Коллекция фамилий
        /// </summary>
        public IEnumerable<Item3PropString> SecondNamesCollection {
            get {
                return this.secondNamesCollection;
            }
            set {
                this.secondNamesCollection = value;
                this.NotifyPropertyChanged("SecondNamesCollection");
            }
        }

        public RelayCommand textFindSecondNamesCommand;

        /// <summary>
        /// Команда фильтрации фамилии
        /// </summary>
        public RelayCommand TextFindSecondNamesCommand {
            get {
                return this.textFindSecondNamesCommand;
            }
        }

        /// <summary>
        /// Вызывается при изменении текста фамилии, начинает проверку настройки таймера
        /// </summary>
        private void OnTextFindSecondNamesCommand() {
            // Each text change calls Start on the one-shot timer; filtering waits until the timer
            // fires 1.5 s later.
            this.secondNameTimer.Stop();
            this.secondNameTimer.Start();
        }

        /// <summary>
        /// Обрабатывает событие, вызванное тем, что интервал настроенного таймера истек
        /// </summary>
        private void secondNameTimerElapsed(object sender, ElapsedEventArgs e) {

            /* Проверяет окончание ввода фамилии, то есть прошел ли интервал, который прослежен 
             * настроенным таймером задачу и фильтрует текст
             */
            Task<IEnumerable<Item3PropString>>.Factory.StartNew(() =>
                 FuncDirs.FindFiltredText<Item3PropString>(
                     this.GetSelectedSecondNameCollection(),
                     this.SecondName)
            ).ContinueWith(
            t => {
                //коллекция отфильтрованных фамилий
                this.secondNamesCollection = t.Result;
                // The field is written and the change notified directly, without the property
                // setter, from a task continuation that runs off the UI thread.
                this.NotifyPropertyChanged("SecondNamesCollection");
                // The dropdown is only ever opened here, never closed: an empty or null result
                // leaves IsShowDropDownSecondName as it was.
                if (this.secondNamesCollection != null && this.secondNamesCollection.Count() > 0)
                    this.IsShowDropDownSecondName = true;
            });
        }


        private bool isShowDropDownSecondName = false;

        /// <summary>
        /// Показывать ли выпадающий список для фамилии
        /// </summary>
        public bool IsShowDropDownSecondName {
            get {
                return this.isShowDropDownSecondName;
            }
            set {
                // Notifies only on a real change, so setting true again when the list is already
                // open raises nothing.
                if (this.isShowDropDownSecondName != value) {
                    this.isShowDropDownSecondName = value;
                    this.NotifyPropertyChanged("IsShowDropDownSecondName");
                }
            }
        }

        /// <summary>
        /// Фамилия
        /// </summary>
        public string SecondName {
            get {
                return this.Item.SecondName ?? string.Empty;
            }
            set {
                if (this.Item.SecondName != value) {
                    this.Item.SecondName = TextBoxWatermark.FirstSymbolUpper(value);
                    this.NotifyPropertyChanged("SecondName");
                    this.Validate();
                    this.SetIsModifedTrue();
                }
            }
        }

        /// <summary>
        /// Видимость сообщения об ошибке не заполнена фамилия
        /// </summary>
        public bool IsShowErrorUnfilledSecondName {
            get {
                return this.Item.SecondName_errorType == ErrorType.EmptyValue;
            }
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessageSecondName {
            get {
                return this.Item.SecondName_errorMessage;
            }
        }

        #endregion

        #region Отчество

        /// <summary>
        /// Отчество
        /// </summary>
        public string ThirdName {
            get {
                return this.Item.ThirdName ?? string.Empty;
            }
            set {
                if (this.Item.ThirdName != value) {
                    this.Item.ThirdName = TextBoxWatermark.FirstSymbolUpper(value);
                    this.NotifyPropertyChanged("ThirdName");
                    this.Validate();
                    this.SetIsModifedTrue();
                }
            }
        }

        /// <summary>
        /// Видимость сообщения об ошибке не заполнено отчество
        /// </summary>
        public bool IsShowErrorUnfilledThirdName {
            get {
                return this.Item.ThirdName_errorType == ErrorType.EmptyValue;
            }
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessageThirdName {
            get {
                return this.Item.ThirdName_errorMessage;
            }
        }

        #endregion

        #region Мидел нейм

        IEnumerable<Item3PropString> thirdNameCollection = null;

        /// <summary>
        /// Коллекция отчеств
        /// </summary>
        public IEnumerable<Item3PropString> ThirdNameCollection {
            get {
                return this.thirdNameCollection;
            }
            set {
                this.thirdNameCollection = value;
                this.NotifyPropertyChanged("ThirdNameCollection");
            }
        }

        public RelayCommand textFindThirdNamesCommand;
        /// <summary>
        /// Команда фильтрации отчества
        /// </summary>
        public RelayCommand TextFindThirdNamesCommand {
            get {
                return this.textFindThirdNamesCommand;
            }
        }

        /// <summary>
        /// Обрабатывает событие, вызванное тем, что интервал настроенного таймера истек
        /// </summary>
        private void thirdNameTimerElapsed(object sender, ElapsedEventArgs e) {

            /* Проверяет окончание ввода отчества, то есть прошел ли интервал, который прослежен 
             * настроенным таймером задачу и фильтрует текст
             */
            Task<IEnumerable<Item3PropString>>.Factory.StartNew(() =>
                 FuncDirs.FindFiltredText<Item3PropString>(
                     this.GetSelectedThirdNameCollection(),
                     this.ThirdName)
            ).ContinueWith(
            t => {
                //коллекция отфильтрованных отчеств
                this.thirdNameCollection = t.Result;
                // As for surnames: the filtered patronymic list is stored and notified from the
                // continuation's thread.
                this.NotifyPropertyChanged("ThirdNameCollection");
                // Opens the patronymic dropdown only when the filter returned at least one entry,
                // and never closes it.
                if (this.thirdNameCollection != null && this.thirdNameCollection.Count() > 0)
                    this.IsShowDropDownThirdName = true;
            });
        }

        /// <summary>
        /// Вызывается при изменении текста отчества, начинает проверку настройки таймера
        /// </summary>
        private void OnTextFindThirdNamesCommand() {
            // Restarts the 1.5 s wait for patronymic filtering on each text change.
            this.thirdNameTimer.Start();
        }

        private bool isShowDropDownThirdName = false;

        /// <summary>
        /// Показывать ли выпадающий список для отчества
        /// </summary>
        public bool IsShowDropDownThirdName {
            get {
                return this.isShowDropDownThirdName;
            }
            set {
                if (this.isShowDropDownThirdName != value) {
                    this.isShowDropDownThirdName = value;
                    this.NotifyPropertyChanged("IsShowDropDownThirdName");
                }
            }
        }

        #endregion

        #region Пол

        /// <summary>
        /// Пол
        /// </summary>
        public bool Sex {
            get {
                // Every value other than Sex.male reads as false, so it counts as female for the
                // name lists.
                return (this.Item.Sex == SPO.DataClass.Sex.male);
            }
            set {
                // Setting the same value does nothing, so the save-and-restore in SetNameCollection
                // runs only on a real change.
                if (this.Sex == value)
                    return;
                this.Item.Sex = value ? SPO.DataClass.Sex.male : SPO.DataClass.Sex.female;
                this.NotifyPropertyChanged("Sex");
                this.SetIsModifedTrue();
                // This has to come after Item.Sex is written, because SetNameCollection reads the
                // new value to decide which memory slots to save into and which to restore from.
                this.SetNameCollection();
            }
        }

        #endregion

        #region Дата рождения

        /// <summary>
        /// Дата рождения
        /// </summary>
        public DateTime? DateOfBirth {
            get {
                return this.Item.DateOfBirth;
            }
            set {
                // Nullable comparison: switching between null and a date counts as a change, and
                // so does any date that differs.
                if (this.Item.DateOfBirth != value) {
                    this.Item.DateOfBirth = value;
                    this.NotifyPropertyChanged("DateOfBirth");
                    this.Validate();
                    this.SetIsModifedTrue();
                }
            }
        }

        /// <summary>
        /// Видимость сообщения об ошибке не заполена дата роджения
        /// </summary>
        public bool IsShowErrorUnfilledDateOfBirth {
            get {
                return this.Item.DateOfBirth_errorType == ErrorType.EmptyValue;
            }
        }

        /// <summary>
        /// Видимость сообщения об ошибке валидации даты рождения
        /// </summary>
        public bool IsShowErrorDateValidDateOfBirth {
            get {
                // Custom1 is the error type used for a date that is filled in but fails the date
                // check; EmptyValue is reported separately above.
                return this.Item.DateOfBirth_errorType == ErrorType.Custom1;
            }
        }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessageDateOfBirth {
            get {
                return this.Item.DateOfBirth_errorMessage;
            }
        }
        #endregion

        #region Подсказки

        /// <summary>
        /// Имя Тематическй ссылки для открытия подсказки
        /// </summary>
        public string HelpCommand {
            get {
                // The name of the help topic depends only on whether the form is for the declarant
                // or for a relative.
                return (this.isOnSelf) ? "ТЛ_личные_данные_лица" : "ТЛ_личные_данные_родственника";
            }
        }

        /// <summary>
        /// Текст заголовка
        /// </summary>
        public string Descriptions {
            get {
                // The declarant's names are given in the nominative case and a relative's in the
                // genitive, which matches the different reference lists used for suggestions.
                return (this.isOnSelf) ?
                    "Фамилия, имя, отчество указываются в именительном падеже согласно паспорту.\nПри отсутствии отчества соответствующее поле не заполняется." :
                    "Фамилия, имя, отчество указываются в родительном падеже согласно паспорту.\nПри отсутствии отчества соответствующее поле не заполняется.";
            }
        }

        #endregion

        #region Заголовки

        /// <summary>
        /// Заголовок поля "Пол"
        /// </summary>
        public string HeaderSex {
            get {
                return "Пол";
            }
        }

        /// <summary>
        /// Заголовок поля "Имя"
        /// </summary>

        public string HeaderFirstName {
            get {
                return "Имя";
            }
        }

        /// <summary>
        /// Заголовок поля "Фамилия"
        /// </summary>
        public string HeaderSecondName {
            get {
                return "Фамилия";
            }
        }

        /// <summary>
        /// Заголовок поля "Отчество"
        /// </summary>
        public string HeaderThirdName {
            get {
                return "Отчество";
            }
        }

        /// <summary>
        /// Заголовок поля "Дата рождения"
        /// </summary>
        public string HeaderDateOfBirth {
            get {
                return "Дата рождения";
            }
        }

        /// <summary>
        /// Подпись поля мужского пола
        /// </summary>
        public string SexTextVariant1 {
            get {
                return "Мужской";
            }
        }

        /// <summary>
        /// Подпись жеского пола
        /// </summary>
        public string SexTextVariant2 {
            get {
                return "Женский";
            }
        }

        #endregion

        /// <summary>
        /// Признак доступности фнукции поиска ввиде выпадающего списка строк
        /// для фамилии
        /// </summary>
        bool isEnabledSearchFunctionSecondName = false;

        public bool IsEnabledSearchFunctionSecondName {
            get {
                return this.isEnabledSearchFunctionSecondName;
            }
            set {
                this.isEnabledSearchFunctionSecondName = value;
                this.NotifyPropertyChanged("IsEnabledSearchFunctionSecondName");
            }
        }

        /// <summary>
        /// Признак доступности фнукции поиска ввиде выпадающего списка строк
        /// для отчества
        /// </summary>
        bool isEnabledSearchFunctionThirdName = false;

        public bool IsEnabledSearchFunctionThirdName {
            get {
                return this.isEnabledSearchFunctionThirdName;
            }
            set {
                this.isEnabledSearchFunctionThirdName = value;
                this.NotifyPropertyChanged("IsEnabledSearchFunctionThirdName");
            }
        }

        public bool isExpanded { get; set; }


        /// <summary>
        /// The expansion state is kept in the public auto-property isExpanded; only this wrapper
        /// raises the notification.
        /// </summary>
        public bool IsExpanded {
            get { return isExpanded; }
            set {
                isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
            }
        }

    }
}

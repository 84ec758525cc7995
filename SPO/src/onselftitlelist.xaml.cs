/*
 * WPF page for the questionnaire sheet that edits one person's personal details, passport, place
 * of work and addresses, plus the help-type and help-period sections unless the settings mark the
 * person as a member. The constructor routes the sections' change events to one handler that marks
 * the parent page modified and re-runs the fill check. It also wires the date pickers to checks
 * that compare the passport, old passport and birth-certificate dates with each other and with the
 * birth date. The IsLoading flag brackets bulk loads through TLData, FamilyTLData and
 * OnSelectDataSelf, so the fill check runs once, when the load ends. For printing, a caller drives
 * First, GetBlock, Next and Eof over two blocks whose HTML comes from title data supplied by the
 * parent page, while m_returnModel gathers the structured data that GetPrintData hands back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SPO.Main;
using SPO.DataClass;
using System.Text;
using SPO.Print;
using SPO.Controls;

namespace SPO
{
    ///
    /// Анкетные данные
    ///
    public partial class onSelfTitleList : System.Windows.Controls.Page, ISaveList, IFIOInfo, ILoad, IChecks, IPrint2, IFIO
    {
        /// <summary>
        /// Backing event for OnSelectedData; raised only from onSelect, after another person's data
        /// has been loaded into the page.
        /// </summary>
        private event EventHandler<PersonSelectDataEventArgs> onSelectedData;
        public event EventHandler<PersonSelectDataEventArgs> OnSelectedData
        {
            add { this.onSelectedData += value; }
            remove { this.onSelectedData -= value; }
        }

        /// <summary>
        /// Backing event that PlaceWork_OnSelectedPlaceWorkIsHaveWork raises, passing on the
        /// place-of-work control's sender and arguments unchanged.
        /// </summary>
        private event EventHandler<IsHaveWorkEventArgs> onSelectedPlaceWorkIsHaveWork;
        public event EventHandler<IsHaveWorkEventArgs> OnSelectedPlaceWorkIsHaveWork
        {
            add { this.onSelectedPlaceWorkIsHaveWork += value; }
            remove { this.onSelectedPlaceWorkIsHaveWork -= value; }
        }

        /// <summary>
        /// Tooltip texts the date checks put on a date picker's error image; when several checks
        /// fail for one picker, the tooltip holds the text of the last failing check.
        /// </summary>
        private const string errorMessagePassport = "Дата ранее выданного паспорта не может быть позже даты выдачи нового паспорта";
        private const string errorMessageBeetwinDatePassportAndBirthday = "Разница между датой рождения и датой выдачи паспорта должна составлять не менее 14 лет";
        private const string errorMessageBeetwinBirthdayAndGetDateCertificate = "Паспорт обязаны иметь все граждане РФ, достигшие 14-летнего возраста";
        private const string erroeMessageLessDateCertificateThenDayBirth = "Дата выдачи свидетельства о рождении не может быть меньше даты рождения";
        private const string erroeMessageLessDatePassportThenDayBirth = "Дата выдачи паспорта не может быть меньше даты рождения";

        /// <summary>
        /// Fixed caption, the same whatever person or section is shown.
        /// </summary>
        public string caption() { return "Title List"; }

        /// <summary>
        /// Starts true so that change events fired while the constructor wires and initialises the
        /// child controls find IsGoodFill returning the cached value; the constructor's last step
        /// sets it to false.
        /// </summary>
        private bool FIsLoading = true; // Всегда при инициализации!!!
        /// <summary>
        /// Only setting false has side effects: it passes false to the personal, passport,
        /// place-of-work and help controls (the address control is not told) and then recomputes
        /// the fill state. Setting true only stores the flag, so a load must set true, assign the
        /// data, then set false. Example: TLData's setter does exactly that, and IsGoodFill then
        /// runs once.
        /// </summary>
        public bool IsLoading
        {
            get { return FIsLoading; }
            set
            {
                FIsLoading = value;
                if (!FIsLoading)
                {
                    this.personaInfo.IsLoading = FIsLoading;
                    this.passportInfo.IsLoading = FIsLoading;
                    this.placeWork.IsLoading = FIsLoading;
                    this.helpAvailabe.IsLoading = FIsLoading;
                    IsGoodFill();
                }
            }
        }

        /// <summary>
        /// Shared application data: supplies the reference data sets and page object passed to each
        /// child's Init, and ParentPage, which handles navigation, the modified flag and the print
        /// title data.
        /// </summary>
        private SPO.Main.GlobalData gData; // Глобальная структура
        /// <summary>
        /// Structured print data built up over both print blocks; recreated by First and
        /// ResetPrintData and returned by GetPrintData.
        /// </summary>
        private SPO.DataClass.Model m_returnModel;
        /// <summary>
        /// Settings read throughout. IsMember hides the help sections, IsSelf and IsChild change
        /// the passport and work options, BackBt and SelectBt decide button visibility, and Index
        /// is passed to navigation.
        /// </summary>
        private TitleListSettings TLS; // Настройки
        public SPO.DataClass.SectionType Section { get { return this.section; } }
        public int BlockIndex { get { return this.blockIndex; } }

        /// Данные для печати
        private SPO.DataClass.SelfTitleListData m_PrintData;
        /// <summary>
        /// Filer and family-member print data that GetPrintModel rebuilds from the parent page's
        /// title data for non-on-self forms; GetGroupBlock1 and GetGroupBlock2 copy them into
        /// m_returnModel.
        /// </summary>
        private SPO.DataClass.FamilyTitleListData m_PrintDataFamily;
        private SPO.DataClass.SelfTitleListData m_PrintDataOnSelf;

        private SPO.DataClass.SectionType section;

        /// <summary>
        /// Cached result of the last full fill check, returned unchanged while IsLoading is true.
        /// </summary>
        private bool FIsGoodFill = true; // Заполненность страницы

        private bool isChild = false;
        /// <summary>
        /// Created on the first ExpandAll click and reused afterwards, so the set of expanders is
        /// fixed by that first click.
        /// </summary>
        Main.ExpandCollapse EC = null;

        private bool FNeedCheckAgeAndPeriod;

        /// <summary>
        /// Index of the print block to render next: 0 for the heading, identity, work and address
        /// part, 1 for the declared-person and help-period part. Eof reports the end once it passes
        /// 1.
        /// </summary>
        private int blockIndex;
        /// <summary>
        /// Block index from which Back replays. Back stores its new position here, and
        /// ResetCounters puts it back to 0.
        /// </summary>
        private int m_pervblockIndex;

        // Обёртка над данными для печати
        private TitleListData printTLD;
        /// <summary>
        /// Title data for the filer and for the family member, taken from the parent page in First.
        /// The print blocks read names, passport, address, work and help data from these rather
        /// than from the on-screen controls.
        /// </summary>
        private TitleListData printTLDMember;

        /// Конструктор для анкетных данных
        public onSelfTitleList(GlobalData AGlobalData, TitleListSettings ATLS)
        {
            InitializeComponent();

            // All five section expanders start open.
            this.personaInfo.expander.IsExpanded = true;
            this.passportInfo.expander.IsExpanded = true;
            this.placeWork.expander.IsExpanded = true;
            this.addrSys.expander.IsExpanded = true;
            this.helpAvailabe.expander.IsExpanded = true;

            gData = AGlobalData;
            TLS = ATLS;
            this.section = SectionType.SelfTitleList;

            // Every data section routes its change event to OnChange, which marks the page
            // modified and re-checks the fill state.
            this.personaInfo.OnChanged += new EventHandler<RoutedEventArgs>(OnChange);
            this.personaInfo.IsSelf = TLS.IsSelf;
            this.personaInfo.Init(gData.DataSetSprs, gData.Page);
            // A new birth date can invalidate both the passport dates and the certificate date, so
            // this handler re-runs both sets of checks.
            this.personaInfo.datebirth.onSelectedDateChanged += new EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(PersonalInfoDatebirthDayChanged);


            this.passportInfo.OnChanged += new EventHandler<RoutedEventArgs>(OnChange);

            // Toggling "other format" or the old-passport checkbox changes which passport dates
            // count, so each toggle re-runs the passport date checks.
            this.passportInfo.otherformatpassport.OnChanged += new EventHandler<RoutedEventArgs>(OtherFormatOnChanged);
            this.passportInfo.oldpassport.CB_Have.Checked += new RoutedEventHandler(OldPassportChecked);
            this.passportInfo.oldpassport.CB_Have.Unchecked += new RoutedEventHandler(OldPassportUnChecked);

            this.passportInfo.Init(gData.DataSetSprs, gData.Page);

            // A name switch in the personal section is forwarded to the passport section and, for
            // non-members, to the help section further down.
            this.personaInfo.OnSwitchNames += new EventHandler<SwitchNamesEventArgs>(this.passportInfo.onSwitchNames);
            // The current and old passport pickers share one handler, because each check compares
            // the two dates with each other and with the birth date.
            this.passportInfo.date.onSelectedDateChanged += new EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(PassportSelectedDateChanged);
            this.passportInfo.CertificateDate.onSelectedDateChanged += new EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(CertificateSelectedDateChanged);
            this.passportInfo.CertificateOtherFormat.OnChanged += new EventHandler<RoutedEventArgs>(CertificateOfBirthOtherFormatChanged);
            this.passportInfo.oldpassport.date.onSelectedDateChanged += new EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(PassportSelectedDateChanged);



            this.placeWork.OnChanged += new EventHandler<RoutedEventArgs>(OnChange);
            this.placeWork.OnSelectedPlaceWorkIsHaveWork += new EventHandler<IsHaveWorkEventArgs>(PlaceWork_OnSelectedPlaceWorkIsHaveWork);
            this.placeWork.Init(gData.DataSetSprs, gData.Page);

            this.addrSys.OnChanged += new EventHandler<RoutedEventArgs>(OnChange);
            this.addrSys.OnChangedActualResidence += new EventHandler<RoutedEventArgs>(OnChange);
            this.addrSys.OnChangedTemporaryReg += new EventHandler<RoutedEventArgs>(OnChange);
            this.addrSys.Init(gData);


            // Members get no help-type or help-period sections. Both controls are hidden, their
            // change events are not wired, and IsGoodFill, Data and ExpandAll_Click leave them
            // out.
            if (!TLS.IsMember)
            {
                this.typeHelp.OnChanged += new EventHandler<RoutedEventArgs>(OnChange);
                this.helpAvailabe.Init(gData.DataSetSprs, gData.Page);
                this.helpAvailabe.OnChanged += new EventHandler<RoutedEventArgs>(OnChange);
                this.personaInfo.OnSwitchNames += new EventHandler<SwitchNamesEventArgs>(this.helpAvailabe.onSwitchNames);
                this.placeWork.OnChangedSeekOffice += new EventHandler<SeekOfficeEventArgs>(onChangedSeekOffice);
                // Seeking office can only be toggled when the page has no Back button.
                this.placeWork.EnableSeekOffice = !TLS.BackBt;
            }
            else
            {
                this.typeHelp.Visibility = System.Windows.Visibility.Hidden;
                // Hidden visibility alone keeps the control's space in the layout; collapsing the
                // grid row to zero height removes it.
                this.typeHelpRow.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                this.helpAvailabe.Visibility = System.Windows.Visibility.Hidden;
                this.helpAvailabeRow.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
            }
           
            // Country selection and the place-of-work IsOnMember flag are both on only for
            // non-members.
            this.addrSys.IsCountryEnabled = !TLS.IsMember;
            this.placeWork.IsOnMember = !TLS.IsMember;

            if (TLS.IsChild)
            {
                // For a child, the passport section shows a note that passport details are
                // optional and that a birth certificate or other identity document may be given
                // instead.
                this.passportInfo.InfoStr = "Необходимо заполнить согласно паспорту" +
                    ". Паспортные данные на несовершеннолетнего ребенка заполняются только при наличии документа. " +
                    "В случае отсутствия паспорта, рекомендуется указать реквизиты свидетельства о рождении " +
                    "либо иного документа удостоверяющего личность.";
            }

            // The filer cannot mark the passport as another format; anyone else's place of work is
            // flagged as a relative's.
            if (TLS.IsSelf)
            {
                this.passportInfo.EnableOtherFormatPassport = false;
            }
            else
            {
                this.placeWork.IsRelative = true;
            }

            // Ends initialisation: passes IsLoading = false to the child controls and runs the
            // first real fill check.
            IsLoading = false; // Инициализация завершена
        }

        /// <summary>
        /// Unticking "other format" on the birth certificate re-runs its date checks; while it is
        /// ticked, the error state is left as it was.
        /// </summary>
        private void CertificateOfBirthOtherFormatChanged(object sender, RoutedEventArgs e)
        {
            if (!passportInfo.CertificateOtherFormat.IsChecked)
            {
                CheckDateCertificate();
            }
        }

        private void CertificateSelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CheckDateCertificate();
        }

        /// <summary>
        /// Once the old passport is unticked, CheckDatePassport drops the comparison with the old
        /// date, and CheckDateOldPassport finds the box unticked and hides its error image.
        /// </summary>
        private void OldPassportUnChecked(object sender, RoutedEventArgs e)
        {
            CheckDatePassport();
            CheckDateOldPassport();
        }

        /// <summary>
        /// Same as the certificate handler, but for the current passport's other-format flag.
        /// </summary>
        private void OtherFormatOnChanged(object sender, RoutedEventArgs e)
        {
            if (!passportInfo.otherformatpassport.IsChecked)
            {
                CheckDatePassport();
            }
        }

        /// <summary>
        /// Treats a birth-date change as both a passport date change and a certificate date change.
        /// </summary>
        private void PersonalInfoDatebirthDayChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            PassportSelectedDateChanged(sender, e);
            CertificateSelectedDateChanged(sender, e);
        }

        private void PassportSelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            CheckDatePassport();
            CheckDateOldPassport();
        }

        /// <summary>
        /// Checks the old passport's issue date only when the old-passport box is ticked. It is an
        /// error if the old date is on or after the current passport date, earlier than 14 years
        /// after birth, or earlier than birth; each failing test overwrites the tooltip, so the
        /// last one wins. Example: born 10 May, old passport issued 9 May fourteen years later: the
        /// 14-year date, 10 May, is later, so the image shows with the 14-year message.
        /// </summary>
        private void CheckDateOldPassport()
        {
            bool isError = false;
            var oldDate = passportInfo.oldpassport.date;
            DateTime oldPassport;
            DateTime passportDate;
            DateTime oldIssueDate;
            DateTime ageTo14Years;
            DateTime PersonalInfoDatebirth;

            // IsChecked is a nullable bool; null (indeterminate) counts as unticked.
            if (passportInfo.oldpassport.CB_Have.IsChecked != null && passportInfo.oldpassport.CB_Have.IsChecked.Value)
            {
                if (oldDate.SelectedDate != null && passportInfo.date.SelectedDate != null)
                {
                    oldPassport = oldDate.SelectedDate.Value;
                    passportDate = passportInfo.date.SelectedDate.Value;
                    // Equal dates fail too: the former passport must be strictly older than the
                    // current one.
                    if (oldPassport >= passportDate)
                    {
                        isError = true;
                        oldDate.I_errDate.ToolTip = errorMessagePassport;
                    }
                }
            }

            if (passportInfo.oldpassport.CB_Have.IsChecked != null && passportInfo.oldpassport.CB_Have.IsChecked.Value)
            {
                if (oldDate.SelectedDate != null && personaInfo.datebirth.SelectedDate != null)
                {
                    oldIssueDate = oldDate.SelectedDate.Value;
                    // AddYears(14) keeps the month and day; a 29 February birth date maps to 28
                    // February when the target year is not a leap year.
                    ageTo14Years = personaInfo.datebirth.SelectedDate.Value.AddYears(14);
                    if (ageTo14Years > oldIssueDate)
                    {
                        isError = true;
                        oldDate.I_errDate.ToolTip = errorMessageBeetwinDatePassportAndBirthday;
                    }

                    // даты не могут быть раньше дня рождения
                    PersonalInfoDatebirth = personaInfo.datebirth.SelectedDate.Value;
                    // A date before birth is also before the 14-year date, so when this test
                    // fires, the tooltip switches from the 14-year message to this one.
                    if (oldIssueDate < PersonalInfoDatebirth)
                    {
                        isError = true;
                        oldDate.I_errDate.ToolTip = erroeMessageLessDatePassportThenDayBirth;
                    }
                }
            }

            // Called on every path, so the image is hidden again once all tests pass or a needed
            // date is missing.
            oldDate.ShowHideImgErrDate(isError);
        }


        /// <summary>
        /// For an enabled certificate picker with both dates set, it is an error if the certificate
        /// was issued after the 14th birthday or before birth. Example: born 10 May, certificate
        /// issued 11 May fourteen years later: 10 May &lt; 11 May, so the passport-at-14 message
        /// shows. Issue on the 14th birthday itself passes, since the test is strict. A disabled
        /// picker or a missing date leaves no error.
        /// </summary>
        private void CheckDateCertificate()
        {
            bool isError = false;
            SPO.Controls.datePicker c = passportInfo.CertificateDate;
            if (c.IsEnabled)
            {
                if (c.SelectedDate != null && personaInfo.datebirth.SelectedDate != null)
                {
                    DateTime dateCertificate = c.SelectedDate.Value;
                    DateTime ageTo14Years = personaInfo.datebirth.SelectedDate.Value.AddYears(14);

                    if (ageTo14Years < dateCertificate)
                    {
                        isError = true;
                        c.I_errDate.ToolTip = errorMessageBeetwinBirthdayAndGetDateCertificate;
                    }

                    DateTime PersonalInfoDatebirth = personaInfo.datebirth.SelectedDate.Value;
                    if (dateCertificate < PersonalInfoDatebirth)
                    {
                        isError = true;
                        c.I_errDate.ToolTip = erroeMessageLessDateCertificateThenDayBirth;
                    }
                }
            }
            c.ShowHideImgErrDate(isError);
        }



        /// проверка даты последнего паспорта
        private void CheckDatePassport()
        {
            // The current passport picker is checked only while enabled. The first part compares
            // it with the old passport when that box is ticked and dated; the second compares it
            // with the birth date, as CheckDateOldPassport does for the old date. The same message
            // texts are reused, and the last failure sets the tooltip.
            bool isError = false;
            SPO.Controls.datePicker c = passportInfo.date;
            if (c.IsEnabled)
            {

                if (c.SelectedDate != null)
                {
                    if (passportInfo.oldpassport.CB_Have.IsChecked != null && passportInfo.oldpassport.CB_Have.IsChecked.Value)
                    {
                        if (passportInfo.oldpassport.date.SelectedDate != null)
                        {
                            DateTime dateLastPassport = c.SelectedDate.Value;
                            DateTime dataOldPassport = passportInfo.oldpassport.date.SelectedDate.Value;
                            // Example: an old passport issued on the same day as the current one
                            // fails, since the comparison includes equality.
                            if (dataOldPassport >= dateLastPassport)
                            {
                                isError = true;
                                c.I_errDate.ToolTip = errorMessagePassport;
                            }
                        }
                    }
                }
            }


            if (c.IsEnabled)
            {

                if (c.SelectedDate != null && personaInfo.datebirth.SelectedDate != null)
                {
                    DateTime dateLastPassport = c.SelectedDate.Value;
                    DateTime ageTo14Years = personaInfo.datebirth.SelectedDate.Value.AddYears(14);

                    // Example: born 10 May, a passport dated 9 May fourteen years later fails; one
                    // dated 10 May passes.
                    if (ageTo14Years > dateLastPassport)
                    {
                        isError = true;
                        c.I_errDate.ToolTip = errorMessageBeetwinDatePassportAndBirthday;
                    }

                    // даты не могут быть раньше дня рождения
                    DateTime PersonalInfoDatebirth = personaInfo.datebirth.SelectedDate.Value;
                    if (dateLastPassport < PersonalInfoDatebirth)
                    {
                        isError = true;
                        c.I_errDate.ToolTip = erroeMessageLessDatePassportThenDayBirth;
                    }

                }
            }

            c.ShowHideImgErrDate(isError);
        }


        private void OldPassportChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Ticking "has old passport" prefills the old passport's blank surname, name and
            // patronymic from the personal section; fields the user already filled keep their
            // text. Both passport checks then run with the old date counted.
            if (personaInfo != null)
            {

                PersonalInfoData personaData = personaInfo.Data;
                this.passportInfo.oldpassport.surname.Text = string.IsNullOrEmpty(this.passportInfo.oldpassport.surname.Text) ? personaData.SecondName : this.passportInfo.oldpassport.surname.Text;
                this.passportInfo.oldpassport.name.Text = string.IsNullOrEmpty(this.passportInfo.oldpassport.name.Text) ? personaData.FirstName : this.passportInfo.oldpassport.name.Text;
                this.passportInfo.oldpassport.patronymic.Text = string.IsNullOrEmpty(this.passportInfo.oldpassport.patronymic.Text) ? personaData.ThirdName : this.passportInfo.oldpassport.patronymic.Text;
            }

            CheckDatePassport();
            CheckDateOldPassport();
        }

        /// <summary>
        /// Setting a child sets the place-of-work control's IsHaveWork value to the negation of
        /// this flag; reading returns the stored flag.
        /// </summary>
        public bool IsChild
        {
            get { return isChild; }
            set
            {
                isChild = value;
                this.placeWork.IsHaveWork.Value = !value;
            }
        }

        /// <summary>
        /// During a load, returns the cached result without asking the sections. Otherwise asks
        /// every section, including the address control, and the help section only for non-members.
        /// Each section is asked even after one fails, and the result is cached in FIsGoodFill.
        /// </summary>
        public bool IsGoodFill()
        {
            if (IsLoading)
                return FIsGoodFill;

            bool isGoodFill = true;

            if (!personaInfo.IsGoodFill()) isGoodFill = false;
            if (!passportInfo.IsGoodFill()) isGoodFill = false;
            if (!placeWork.IsGoodFill()) isGoodFill = false;
            if (!addrSys.IsGoodFill()) isGoodFill = false;
            if (!TLS.IsMember)
            {
                if (!helpAvailabe.IsGoodFill()) isGoodFill = false;
            }

            FIsGoodFill = isGoodFill;

            return isGoodFill;
        }

        #region Обработчики событий

        private void BtNext_Click(object sender, RoutedEventArgs e)
        {
            // The sheet's index from the settings tells the parent page where to move from.
            gData.ParentPage.GoNext(TLS.Index);
        }
        private void BtPrev_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.GoBack(TLS.Index);
        }
        private void MetodInfo_Click(object sender, RoutedEventArgs e)
        {
            // The method help shown is chosen by MethodList.TitleList cast to int.
            gData.ParentPage.ShowMethodWin((int)MethodList.TitleList);
        }
        #endregion Обработчики событий

        #region Методы для имени файла

        /// Получить часть строки имени файла шаблона: "Анкетные данные. Фамилия"
        /// Строка имени файла
        public string GetFileNameTemplate()
        {
            // Delegated to the personal data, which builds the name part of the template file
            // name.
            return personaInfo.Data.GetFileNameTemplate();
        }

        /// Получить часть строки имени файла шаблона: "Фамилия"
        /// Фамилия

        public string GetFIOSurName()
        {
            return personaInfo.Data.SecondName;
        }

        /// Получить часть строки имени файла шаблона: "Имя"
        /// Имя

        public string GetFIOName()
        {
            return personaInfo.Data.FirstName;
        }

        ///
        /// Получить часть строки имени файла шаблона: дату установки осмотров
        /// дату осмотров
        public string GetStateOn()
        {
            // Today's date in the current culture's short date format.
            return DateTime.Now.ToShortDateString();
        }

        ///
        /// Получить часть строки имени файла шаблона: дату результата помощи
        /// дата результата помощи
        public string GetReportDate()
        {
            // The help period's end date in short format, or, when none is set, the date one year
            // before today. Example: called on 15 March with no end date, it returns 15 March of
            // the previous year.
            if (helpAvailabe.Data.Period.DateTo != null)
            {
                DateTime to = helpAvailabe.Data.Period.DateTo.Value;

                return to.ToShortDateString();
            }
            else
            {
                DateTime now = DateTime.Now;
                return now.AddYears(-1).ToShortDateString();
            }

        }



        /// Полчение обёртки для сохранения на диск
        public TitleListData Data
        {
            get
            {
                // A new TitleListData snapshot is built on each read, with the personal, passport
                // and work sections and all three addresses with their flags. Only for non-members
                // are the reference type and help data added; for members they keep whatever a new
                // TitleListData holds.
                TitleListData TLD = new TitleListData();

                TLD.IsMember = TLS.IsMember;
                TLD.PersonalInfo = personaInfo.Data;
                TLD.PassportInfo = passportInfo.Data;
                TLD.PlaceWorkData = placeWork.Data;

                TLD.IsPermamentAddress = addrSys.IsPermanentAddress;
                TLD.Address = addrSys.Data;

                TLD.IsTemporaryAddress = addrSys.IsTemporaryAddress;
                TLD.TemporaryAddress = addrSys.DataTemporaryReg;
                TLD.MatchesActualAddress = addrSys.MatchesActualAddress;
                TLD.ActualAddress = addrSys.DataActualResidence;

                if (!TLS.IsMember)
                {
                    // The reference info carries only the help type selected in typeHelp.
                    TLD.ReferenceInfo = new ReferenceInfoData() { Type = this.typeHelp.Value };
                    TLD.HelpAvailableData = helpAvailabe.Data;
                }

                return TLD;
            }
        }

        #endregion Методы для имени файла

        #region Методы для модифицированности страницы

        /// Устанавливает\Запрашивает состояние изменённости страницы
        private bool IsModifed
        {
            get
            {
                // Read from the parent page.
                return this.gData.ParentPage.GetModifed();
            }
            set
            {
                // Setting true first refreshes the fill state (the cached value while loading),
                // then forwards the flag to the parent page when there is one.
                if (value) IsGoodFill();

                if (this.gData.ParentPage != null)
                {
                    this.gData.ParentPage.SetModifed(value);
                }
            }
        }

        #endregion Методы для модифицированности страницы

        #region Методы для печати

        /// Проверяет, может ли человек работать. 
        /// Влияет на заполнение анкеты по собственноручки на основного лица.
        /// true - если да
        public bool IsHavePlaceOfWork()
        {
            // Taken from the place-of-work section's IsWorking flag.
            return placeWork.Data.IsWorking;
        }

        /// Запрашивает адрес места регистрации
        /// Экземпляр адреса места резистрации
        public SPO.DataClass.AddressSystemData GetPlaceOfReg()
        {
            // The address control's registration address data.
            return this.addrSys.Data;
        }

        #endregion Методы для печати


        #region Методы для отображения данных

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The "other person" button shows only when the settings allow selection. Back is
            // enabled when allowed and hidden otherwise, and Next is always enabled.
            if (!TLS.SelectBt)
            {
                this.BtOtherPerson.Visibility = System.Windows.Visibility.Hidden;
            }
            if (TLS.BackBt)
            {
                this.BtPrev.IsEnabled = true;
            }
            else
            {
                this.BtPrev.Visibility = System.Windows.Visibility.Hidden;
            }
            BtNext.IsEnabled = true;
        }

        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            // The expander list is built on the first click and includes the address expander; the
            // help expander is added only for non-members. Each click then calls DoIt on the same
            // ExpandCollapse.
            if (EC == null)
            {
                var expander = new List<System.Windows.Controls.Expander>(){
                     personaInfo.expander, 
                     passportInfo.expander, 
                     placeWork.expander, 
                     addrSys.expander
                };
                if (!TLS.IsMember)
                {
                    expander.Add(helpAvailabe.expander);
                }
                EC = new Main.ExpandCollapse(expander);
            }
            EC.DoIt();
        }

        /// <summary>
        /// Any change in any wired section marks the page modified, and the setter also re-runs the
        /// fill check.
        /// </summary>
        private void OnChange(object sender, System.Windows.RoutedEventArgs e) { IsModifed = true; }



        public bool EnableOldPassport { get { return passportInfo.EnableOldPassport; } set { passportInfo.EnableOldPassport = value; } }
        #endregion Методы для отображения данных



        private void PlaceWork_OnSelectedPlaceWorkIsHaveWork(object sender, IsHaveWorkEventArgs e)
        {
            // Re-raises the place-of-work event to this page's subscribers; nothing happens when
            // there are none.
            if (onSelectedPlaceWorkIsHaveWork != null) onSelectedPlaceWorkIsHaveWork(sender, e);
        }


        private void onSelect(object sender, SPO.Main.PersonSelectDataEventArgs e)
        {
            // Handler for the person-selection dialog, which ignores a selection without a model.
            // Otherwise the model's self data replaces every section through TLData, which
            // brackets the load with IsLoading. The page is then marked modified, and the event is
            // passed on to OnSelectedData subscribers.
            if (e.Model != null)
            {
                TLData = e.Model.SelfTitleData;
                IsModifed = true;
                if (onSelectedData != null) onSelectedData(sender, e);
            }
        }

        public void OnSelectDataSelf(object sender, PersonSelectDataEventArgs e)
        {
            // The help data is replaced by a new object built from only Period, StateOn and To of
            // the selected model's help, the one its declaration is about (the relative's in a
            // spouse or child declaration, where the filer's sheet has none). Other help fields
            // take whatever a new HelpAvailableData holds, and the other sections stay as they are.
            // IsLoading brackets the assignment so the fill check runs once, at the end.
            if (e.Model != null)
            {
                // старт загрузки данных
                IsLoading = true;

                helpAvailabe.Data = new HelpAvailableData()
                {
                    Period = e.Model.CurrentPersonData.HelpAvailable.Period,
                    StateOn = e.Model.CurrentPersonData.HelpAvailable.StateOn,
                    To = e.Model.CurrentPersonData.HelpAvailable.To,
                };
                // конец загрузки данных
                IsLoading = false;


                IsModifed = true;
            }
        }

        private void BtOtherPerson_Click(object sender, RoutedEventArgs e)
        {
            // Opens the person selection; onSelect receives the chosen model.
            SPO.Main.PersonSelectData psd = new SPO.Main.PersonSelectData();
            psd.OnSelect += new EventHandler<Main.PersonSelectDataEventArgs>(onSelect);
            psd.Select();
        }

        public void SetHelpFor(SPO.DataClass.HelpAvailableData HAD)
        {
            // Before the help section is replaced, the incoming object's GetFIOFromSelf is given
            // the current help data. The incoming object then becomes the help section's data.
            HAD.GetFIOFromSelf(helpAvailabe.Data);
            helpAvailabe.Data = HAD;
        }
        public string ListCaption { set { this.TB_ListCaption.Text = value; } }

        private void onChangedSeekOffice(object sender, SeekOfficeEventArgs e)
        {
            // Ignored while loading, so loaded data keeps its own dates. Switching seek-office on
            // sets the help's state date to the first day of the previous month; switching it off
            // restores the help control's default. Example: on 15 March the result is 1 February;
            // on 10 January, AddMonths(-1) gives December of the previous year, so the date is 1
            // December.
            if (!IsLoading)
            {
                if (e.IsSeekOffice)
                {
                    DateTime date = DateTime.Now.AddMonths(-1);
                    // Определяю 1 день предыдущего месяца
                    date = new DateTime(date.Year, date.Month, 1);
                    // устанавливаем даты в помощи
                    helpAvailabe.SetStateOn(date);
                }
                else
                {
                    // Восстанавливаем дту
                    helpAvailabe.SetDefaultStateOn();
                }
            }
        }

        #region Методы для вкладки "Анкетные данные"
        /// <summary>
        /// Title of the personal section.
        /// </summary>
        public string PersonalInfoTitle { set { this.personaInfo.title = value; } }
        /// <summary>
        /// This method and PersonalInfoMethodInfo both pass their text to the same
        /// PersonalMethodInfo call.
        /// </summary>
        public void SetPersonalInfoTitleMethodInfo(string value)
        {
            this.personaInfo.PersonalMethodInfo(value);
        }
        public void PersonalInfoMethodInfo(string method) { this.personaInfo.PersonalMethodInfo(method); }

        #endregion Методы для вкладки "Анкетные данные"


        public Note[] GetNotes()
        {
            // The sheet contributes no notes.
            return new Note[0];
        }

        #region IPrint2 Members
        /// Инициализация печати
        public void First(Print2 print2)
        {
            // получаем вспомогательные данные
            printTitleData ptd;
            // Starts a print pass: takes the filer and member title data from the parent page,
            // rewinds to block 0, clears m_PrintData so the next GetBlock reloads it from the
            // screen, and starts an empty result model. GetBlock calls this itself whenever it is
            // at block 0.
            ptd = this.gData.ParentPage.GetPrintTitleData();
            this.printTLD = ptd.TLD;
            this.printTLDMember = ptd.TLDMember;
            blockIndex = 0;
            this.m_PrintData = null;
            m_returnModel = new Model();
        }

        public bool Eof()
        {
            // Two blocks, indexes 0 and 1; true once Next has moved past 1.
            return blockIndex > 1;
        }

        public void Next()
        {
            blockIndex++;
        }

        public void ResetCounters()
        {
            // Makes the next Back replay from block 0.
            m_pervblockIndex = 0;
        }

        public void Back(Print2 print2)
        {
            // Steps back one block by replaying. First resets the print data, then every block
            // from m_pervblockIndex up to the one before the current one is rendered again, which
            // rebuilds m_returnModel to that point. Example: with blockIndex 2 and
            // m_pervblockIndex 0, indexTmp is 1, so block 0 is rendered, the loop stops at 1, and
            // both blockIndex and m_pervblockIndex end as 1.
            int indexTmp = blockIndex - 1;
            First(print2);
            blockIndex = m_pervblockIndex;
            while (blockIndex < indexTmp)
            {
                GetBlock(print2);
                blockIndex++;
            }
            m_pervblockIndex = blockIndex;
        }

        /// Получение печатной формы
        public PrintResult GetBlock(Print2 print2)
        {
            // Returns null for any index other than 0 or 1. At index 0, First runs again, so a
            // pass started at block 0 always resets the print data. m_PrintData is read from the
            // screen through TLData only when it is null, so at index 1 an existing m_PrintData,
            // such as the empty one ResetPrintData sets, is kept.
            PrintResult ret = null;
            if (blockIndex == 0) First(print2);
            if (m_PrintData == null)
                m_PrintData = TLData;
            switch (blockIndex)
            {
                case 0: ret = GetGroupBlock1(print2); break;
                case 1: ret = GetGroupBlock2(print2); break;
            }
            return ret;
        }

        private Model GetModelGroupBlock(int block, Print2 print2)
        {
            //  !!! Дублирование данных

            switch (block)
            {
                // Block 1 gives the filer's identity, address and work sections: for family and
                // child forms taken from m_PrintDataOnSelf with help data and an on-self reference
                // type, otherwise from m_PrintData. A null source gives a model without that
                // section.
                case 1:
                    if (print2.code == FormCode.FamilyCoverSheet
                        || print2.code == FormCode.ChildCoverSheet)
                    {
                        return new Model()
                        {
                            Form = print2.code,
                            Version = Const.VersionMain,
                            SelfTitleData = (m_PrintDataOnSelf != null ? new SelfTitleListData()
                            {
                                Type = m_PrintDataOnSelf.Type,
                                PersonalInfo = m_PrintDataOnSelf.PersonalInfo,
                                PassportInfo = m_PrintDataOnSelf.PassportInfo,
                                AddressInfo = m_PrintDataOnSelf.AddressInfo,
                                PlaceWork = m_PrintDataOnSelf.PlaceWork,
                                HelpAvailable = m_PrintDataOnSelf.HelpAvailable,
                                RefType = FormCode.OnSelfCoverSheet
                            } : null)
                        };
                    }
                    else
                        return new Model()
                        {
                            Form = print2.code,
                            Version = Const.VersionMain,
                            SelfTitleData = (m_PrintData != null
                                ? new SelfTitleListData()
                                    {
                                        Type = m_PrintData.Type,
                                        PersonalInfo = m_PrintData.PersonalInfo,
                                        PassportInfo = m_PrintData.PassportInfo,
                                        AddressInfo = m_PrintData.AddressInfo,
                                        PlaceWork = m_PrintData.PlaceWork
                                    }
                                : null)
                        };
                // Block 2 gives the member's data for family and child forms, or only the help
                // data otherwise; any other block number gives an empty model.
                case 2:
                    if (print2.code == FormCode.FamilyCoverSheet
                        || print2.code == FormCode.ChildCoverSheet)
                    {
                        return new Model()
                        {
                            Form = print2.code,
                            Version = Const.VersionMain,
                            FamilyMemberData = (m_PrintDataFamily != null ? new FamilyTitleListData()
                            {
                                Type = m_PrintDataFamily.Type,
                                PersonalInfo = m_PrintDataFamily.PersonalInfo,
                                PassportInfo = m_PrintDataFamily.PassportInfo,
                                AddressInfo = m_PrintDataFamily.AddressInfo,
                                PlaceWork = m_PrintDataFamily.PlaceWork,
                                HelpAvailable = m_PrintDataFamily.HelpAvailable,
                                RefType = print2.code
                            } : null)
                        };
                    }
                    else
                        return new Model()
                        {
                            Form = print2.code,
                            Version = Const.VersionMain,
                            SelfTitleData = (m_PrintData != null ? new SelfTitleListData()
                            {

                                HelpAvailable = m_PrintData.HelpAvailable
                            } : null)
                        };
                default:
                    return new Model();
            }
        }

        private PrintResult GetGroupBlock1(Print2 print2)
        {
            // Blocks 1 to 6 are rendered first. Each calls GetPrintModel, which, for non-on-self
            // forms with both title data objects present, rebuilds m_PrintDataOnSelf before the
            // copy that follows reads it.
            StringBuilder sb = new StringBuilder();
            sb.Append(GetBlock1(print2).Html);
            sb.Append(GetBlock2(print2).Html);
            sb.Append(GetBlock3(print2).Html);
            sb.Append(GetBlock4(print2).Html);
            sb.Append(GetBlock5(print2).Html);
            sb.Append(GetBlock6(print2).Html);
            // Created if missing so the field assignments below have a target; the branches may
            // still set it back to null.
            if (m_returnModel.SelfTitleData == null) m_returnModel.SelfTitleData = new SelfTitleListData();
            if (print2.code == FormCode.FamilyCoverSheet
                        || print2.code == FormCode.ChildCoverSheet)
            {
                // For family and child forms, the filer's data is tagged as on-self. Otherwise it
                // comes from m_PrintData without the help fields, which block 1 adds. A null
                // source leaves SelfTitleData null.
                m_returnModel.Form = print2.code;
                m_returnModel.Version = Const.VersionMain;
                if (m_PrintDataOnSelf != null)
                {
                    m_returnModel.SelfTitleData.Type = m_PrintDataOnSelf.Type;
                    m_returnModel.SelfTitleData.PersonalInfo = m_PrintDataOnSelf.PersonalInfo;
                    m_returnModel.SelfTitleData.PassportInfo = m_PrintDataOnSelf.PassportInfo;
                    m_returnModel.SelfTitleData.IsPermanentAddress = m_PrintDataOnSelf.IsPermanentAddress;
                    m_returnModel.SelfTitleData.AddressInfo = m_PrintDataOnSelf.AddressInfo;
                    m_returnModel.SelfTitleData.IsTemporaryAddress = m_PrintDataOnSelf.IsTemporaryAddress;
                    m_returnModel.SelfTitleData.TemporaryAddress = m_PrintDataOnSelf.TemporaryAddress;
                    m_returnModel.SelfTitleData.MatchesActualAddress = m_PrintDataOnSelf.MatchesActualAddress;
                    m_returnModel.SelfTitleData.ActualAddress = m_PrintDataOnSelf.ActualAddress;
                    m_returnModel.SelfTitleData.PlaceWork = m_PrintDataOnSelf.PlaceWork;
                    m_returnModel.SelfTitleData.IsHelpAvailable = m_PrintDataOnSelf.IsHelpAvailable;
                    m_returnModel.SelfTitleData.HelpAvailable = m_PrintDataOnSelf.HelpAvailable;
                    m_returnModel.SelfTitleData.RefType = FormCode.OnSelfCoverSheet;
                }
                else
                {
                    m_returnModel.SelfTitleData = null;
                }
            }
            else
            {
                m_returnModel.Form = print2.code;
                m_returnModel.Version = Const.VersionMain;
                if (m_PrintData != null)
                {
                    m_returnModel.SelfTitleData.Type = m_PrintData.Type;
                    m_returnModel.SelfTitleData.PersonalInfo = m_PrintData.PersonalInfo;
                    m_returnModel.SelfTitleData.PassportInfo = m_PrintData.PassportInfo;
                    m_returnModel.SelfTitleData.IsPermanentAddress = m_PrintData.IsPermanentAddress;
                    m_returnModel.SelfTitleData.AddressInfo = m_PrintData.AddressInfo;
                    m_returnModel.SelfTitleData.IsTemporaryAddress = m_PrintData.IsTemporaryAddress;
                    m_returnModel.SelfTitleData.TemporaryAddress = m_PrintData.TemporaryAddress;
                    m_returnModel.SelfTitleData.MatchesActualAddress = m_PrintData.MatchesActualAddress;
                    m_returnModel.SelfTitleData.ActualAddress = m_PrintData.ActualAddress;
                    m_returnModel.SelfTitleData.PlaceWork = m_PrintData.PlaceWork;
                }
                else
                {
                    m_returnModel.SelfTitleData = null;
                }
            }
            return new PrintResult()
            {
                Html = sb.ToString(),
                PrintModel = GetPrintModel(print2)
            };
        }

        private PrintResult GetGroupBlock2(Print2 print2)
        {
            // Renders blocks 7 to 9 and adds to the model that block 0 left in m_returnModel.
            StringBuilder sb = new StringBuilder();
            sb.Append(GetBlock7(print2).Html);
            sb.Append(GetBlock8(print2).Html);
            sb.Append(GetBlock9(print2).Html);

            if (m_returnModel.FamilyMemberData == null) m_returnModel.FamilyMemberData = new FamilyTitleListData();
            // Block 0 may have left SelfTitleData null when its source was missing, so both
            // sections are recreated before the assignments.
            if (m_returnModel.SelfTitleData == null) m_returnModel.SelfTitleData = new SelfTitleListData();
            if (print2.code == FormCode.FamilyCoverSheet
                        || print2.code == FormCode.ChildCoverSheet)
            {
                // For family and child forms, the member data from m_PrintDataFamily goes into
                // FamilyMemberData, tagged with the form code. Otherwise only the help flag and
                // help data are added to the filer's SelfTitleData. A null source sets that
                // section to null.
                if (m_PrintDataFamily != null)
                {
                    m_returnModel.FamilyMemberData.Type = m_PrintDataFamily.Type;
                    m_returnModel.FamilyMemberData.PersonalInfo = m_PrintDataFamily.PersonalInfo;
                    m_returnModel.FamilyMemberData.PassportInfo = m_PrintDataFamily.PassportInfo;
                    m_returnModel.FamilyMemberData.IsPermanentAddress = m_PrintDataFamily.IsPermanentAddress;
                    m_returnModel.FamilyMemberData.AddressInfo = m_PrintDataFamily.AddressInfo;
                    m_returnModel.FamilyMemberData.IsTemporaryAddress = m_PrintDataFamily.IsTemporaryAddress;
                    m_returnModel.FamilyMemberData.TemporaryAddress = m_PrintDataFamily.TemporaryAddress;
                    m_returnModel.FamilyMemberData.MatchesActualAddress = m_PrintDataFamily.MatchesActualAddress;
                    m_returnModel.FamilyMemberData.ActualAddress = m_PrintDataFamily.ActualAddress;
                    m_returnModel.FamilyMemberData.PlaceWork = m_PrintDataFamily.PlaceWork;
                    m_returnModel.FamilyMemberData.IsHelpAvailable = m_PrintDataFamily.IsHelpAvailable;
                    m_returnModel.FamilyMemberData.HelpAvailable = m_PrintDataFamily.HelpAvailable;
                    m_returnModel.FamilyMemberData.RefType = print2.code;
                }
                else
                {
                    m_returnModel.FamilyMemberData = null;
                }
            }
            else
            {
                if (m_PrintData != null)
                {
                    m_returnModel.SelfTitleData.IsHelpAvailable = m_PrintData.IsHelpAvailable;
                    m_returnModel.SelfTitleData.HelpAvailable = m_PrintData.HelpAvailable;
                }
                else
                {
                    m_returnModel.SelfTitleData = null;
                }
            }
            return new PrintResult()
            {
                Html = sb.ToString(),
                PrintModel = GetPrintModel(print2)
            };
        }

        ///
        /// Заголовок печатной формы
        public string GetHeader(Print2 print2)
        {
            string s = string.Empty;
            // Only a marker comment; no markup is opened here.
            s += "<!--header TitleList-->\n";
            return s;
        }

        ///
        /// Нижний колонтитул печатной формы
        public string GetFooter(Print2 print2)
        {
            string s = string.Empty;
            // Emits a closing div tag followed by a footer marker comment.
            s += "</div>";
            s += "<!--footer TitleList-->\n";
            return s;
        }

        private Model GetPrintModel(Print2 print2)
        {
            // === Формирование данных для печати в случае выделения в печать членов семьи и при коррекции данных в письме, как полученнные от системы, так и введённые ранее. ===
            if (print2.code != FormCode.OnSelfCoverSheet && (printTLD != null && printTLDMember != null))
            {
                m_PrintDataOnSelf = new SelfTitleListData()
                {
                    IsPermanentAddress = printTLD.IsPermamentAddress,
                    AddressInfo = printTLD.Address,
                    IsTemporaryAddress = printTLD.IsTemporaryAddress,
                    TemporaryAddress = printTLD.TemporaryAddress,
                    MatchesActualAddress = printTLD.MatchesActualAddress,
                    ActualAddress = printTLD.ActualAddress,
                    HelpAvailable = printTLD.HelpAvailableData,
                    IsHelpAvailable = !printTLD.IsMember,
                    PassportInfo = printTLD.PassportInfo,
                    PersonalInfo = printTLD.PersonalInfo,
                    PlaceWork = printTLD.PlaceWorkData,
                    Type = printTLD.ReferenceInfo
                };

                m_PrintDataFamily = new FamilyTitleListData()
                {
                    IsPermanentAddress = printTLDMember.IsPermamentAddress,
                    AddressInfo = printTLDMember.Address,
                    IsTemporaryAddress = printTLDMember.IsTemporaryAddress,
                    TemporaryAddress = printTLDMember.TemporaryAddress,
                    MatchesActualAddress = printTLDMember.MatchesActualAddress,
                    ActualAddress = printTLDMember.ActualAddress,
                    HelpAvailable = printTLDMember.HelpAvailableData,
                    IsHelpAvailable = !printTLDMember.IsMember,
                    PassportInfo = printTLDMember.PassportInfo,
                    PersonalInfo = printTLDMember.PersonalInfo,
                    PlaceWork = printTLDMember.PlaceWorkData,
                    Type = printTLDMember.ReferenceInfo
                };
                // -----
                return new Model()
                {
                    SelfTitleData = m_PrintDataOnSelf,
                    FamilyMemberData = m_PrintDataFamily
                };
            }
            else
            {
                return new Model()
                {
                    SelfTitleData = m_PrintData
                };
            }
        }

        /// Получение текущего экрана в печатной форме
        /// (для анкетных данных надо как минимум два этого метода)
        private PrintResult GetBlock1(Print2 print2)
        {
            // Heading block: one row of two cells. The left cell lists the print's position title,
            // name, print date, version and identifier; the right cell holds the approval lines.
            // Only print2 is read, not the title data.
            TagBuilder tbFIO = new TagBuilder();
            tbFIO.Root.Attribute("align", "left").Style("width", "180px").Style("padding", "10px 0px 0px 20px");
            tbFIO
                .CreateTable(tbFIO.Root)
                    .Row(rr =>
                    {
                        rr.Column(cc => cc.InnerText(print2.Dolgnost).Attribute("align", "center"));
                    })
                    .Row(rr =>
                    {
                        rr.Column(cc => cc.InnerText(print2.FIO).Attribute("align", "center"));
                    })
                    .Row(rr =>
                    {
                        rr.Column(cc => cc.InnerText(print2.Str_dt_print).Attribute("align", "center"));
                    })
                    .Row(rr =>
                    {
                        rr.Column(cc => cc.InnerText(print2.Str_version).Attribute("align", "center"));
                    })
                    .Row(rr =>
                    {
                        rr.Column(cc => cc.InnerText(print2.Str_guid).Attribute("align", "center"));
                    }).Class("TitleHeader");

            // Right-hand approval heading: centred lines rendered with the TitleHeader2 class.
            TagBuilder tbUpHead = new TagBuilder();
            tbUpHead.Root.Attribute("align", "right").Style("width", "500px").Style("padding", "10px 0px 0px 10px");
            tbUpHead.CreateTable(tbUpHead.Root)
                .Row(rr =>
                 {
                     rr.Column(cc => cc.InnerText("УТВЕРЖДЕНА").Attribute("align", "center"));
                 })
                .Row(rr =>
                 {
                     rr.Column(cc => cc.InnerText("Указом Президента").Attribute("align", "center"));
                 })
                .Row(rr =>
                 {
                     rr.Column(cc => cc.InnerText("Российской Федерации").Attribute("align", "center"));
                 })
                .Row(rr =>
                 {
                     rr.Column(cc => cc.InnerText("от 23 июня 2014 г. N 460").Attribute("align", "center"));
                 }).Class("TitleHeader2");

            StringBuilder sbTable = new StringBuilder();
            // The two TagBuilder tables sit side by side in one row of a full-width outer table.
            sbTable.Append(print2.div(htmlAlignType.right, 0));
            sbTable.Append(print2.table(true, false, "100%"));
            sbTable.Append("<tr>");
            sbTable.Append("<td style=\"padding: 0px;\">");
            sbTable.Append(tbFIO.Render());
            sbTable.Append("</td>\n");
            sbTable.Append("<td style=\"padding: 0px;\">");
            sbTable.Append(tbUpHead.Render());
            sbTable.Append("</td>\n");
            sbTable.Append("</tr>\n");
            sbTable.Append(print2.table(false));
            sbTable.Append(print2.div());

            return new PrintResult()
            {
                Html = sbTable.ToString(),
                PrintModel = GetPrintModel(print2)
            };
        }
        private PrintResult GetBlock2(Print2 print2)
        {
            string s = string.Empty;
            s = print2.div(htmlAlignType.right, 10);
            s += print2.table(true, false, "100%");
            HelpAvailableData HelpAvailable;
            // Addressee line: "В" followed by the help's To value, taken from the filer's data for
            // the on-self sheet and from the member's data for every other code. A non-breaking
            // space holds the line when the help data is missing.
            if (print2.code == FormCode.OnSelfCoverSheet)
            {
                HelpAvailable = printTLD.HelpAvailableData;
            }
            else
            {
                HelpAvailable = printTLDMember.HelpAvailableData;
            }
            s += "<tr>";
            s += print2.td("В", htmlAlignType.left, 0, 15, htmlConst.CellBorderBottomWhite() + "; vertical-align: top", false);
            s += print2.td(HelpAvailable != null ? HelpAvailable.To.ToHTML() : "&nbsp", htmlAlignType.none, 0, 0, htmlConst.CellBorderBottomBlack(), false);
            s += "</tr>\n";
            s += "<tr>" + print2.td("&nbsp;", htmlAlignType.left, 0, 15, htmlConst.CellBorderBottomWhite(), false);
            s += print2.td("<small>(указывается наименование кадрового подразделения федерального государственного органа, иного органа или организации)</small>", htmlAlignType.center, 0, 0, string.Empty, false) + "</tr>\n";
            s += print2.table(false);
            s += print2.div();
            return new PrintResult()
            {
                Html = s,
                PrintModel = GetPrintModel(print2)
            };
        }
        private PrintResult GetBlock3(Print2 print2)
        {
            // Fixed bold, centred title lines of the certificate.
            string s = string.Empty;
            s = print2.div(htmlAlignType.center, 10);
            s += print2.table(true, false, "100%");
            s += "<tr>" + print2.td("<b>СПРАВКА</b>", htmlAlignType.center) + "</tr>\n";
            s += "<tr>" + print2.td("<b>о доходах, расходах, об имуществе и обязательствах имущественного характера</b>", htmlAlignType.center) + "</tr>\n";
            s += print2.table(false);
            s += print2.div();
            return new PrintResult()
            {
                Html = s,
                PrintModel = GetPrintModel(print2)
            };
        }
        private PrintResult GetBlock4(Print2 print2)
        {
            string s = string.Empty;
            s = print2.div(htmlAlignType.right, 10);
            s += print2.table(true, false, "100%");
            // Always the filer's name and passport text from printTLD, even on family and child
            // forms, with true passed to GetFIOAndPassport; a non-breaking space fills the line
            // when it is empty.
            string FIOAndPassport = printTLD.GetFIOAndPassport(true);
            s += "<tr>";
            s += print2.td("Я,", htmlAlignType.right, 0, 10, htmlConst.CellBorderBottomWhite() + "; vertical-align: top", false);
            s += print2.td(!string.IsNullOrEmpty(FIOAndPassport) ? FIOAndPassport.ToHTML() : "&nbsp", htmlAlignType.none, 0, 0, htmlConst.CellBorderBottomBlack(), false);
            s += "</tr>\n";
            s += "<tr>" + print2.td("&nbsp;", htmlAlignType.left, 0, 10, htmlConst.CellBorderBottomWhite(), false);
            s += print2.td("<small>(фамилия, имя, отчество, дата рождения, серия и номер паспорта,  дата выдачи и орган, выдавший паспорт)</small>", htmlAlignType.center, 2, 0) + "</tr>\n";
            s += print2.table(false);
            s += print2.div();
            return new PrintResult()
            {
                Html = s,
                PrintModel = GetPrintModel(print2)
            };
        }
        private PrintResult GetBlock5(Print2 print2)
        {
            string s = string.Empty;
            s = print2.div(htmlAlignType.right, 10);
            s += print2.table(true, false, "100%");
            // The filer's place of work from printTLD, converted with ToHTML and spanning the page
            // width.
            string work_info = printTLD.GetPlaceWorkDataToString().ToHTML();
            s += "<tr>";
            s += print2.td(work_info, htmlAlignType.none, 0, print2.page_width, htmlConst.CellBorderBottomBlack(), false);
            s += "</tr>\n";
            s += "<tr>" + print2.td("<small>(место работы (службы), занимаемая (замещаемая) должность; в случае отсутствия основного места работы (службы) - род занятий; должность, на замещение которой претендует гражданин (если применимо))</small>", htmlAlignType.center, 2, 0) + "</tr>\n";
            s += print2.table(false);
            s += print2.div();
            return new PrintResult()
            {
                Html = s,
                PrintModel = GetPrintModel(print2)
            };
        }
        private PrintResult GetBlock6(Print2 print2)
        {
            string s = string.Empty;
            s = print2.div(htmlAlignType.right, 10);
            s += print2.table(true, false, "100%");
            s += "<tr>";
            // The filer's registration address from printTLD, inserted into the fixed lead-in
            // text.
            s += print2.td(string.Format("зарегистрированный по адресу: {0}", printTLD.GetAddressToString()), htmlAlignType.left, 0, print2.page_width, htmlConst.CellBorderBottomBlack(), false);
            s += "</tr>\n";
            s += "<tr>";
            s += print2.td("<small>(адрес места регистрации)</small>", htmlAlignType.center, 0, print2.page_width);
            s += "</tr>\n";
            s += print2.table(false);
            s += print2.div();
            return new PrintResult()
            {
                Html = s,
                PrintModel = GetPrintModel(print2)
            };
        }
        private PrintResult GetBlock7(Print2 print2)
        {
            string s = string.Empty;
            int index = 0;
            int page_width = print2.page_width;
            s = print2.div(htmlAlignType.right, 10);
            s += print2.table(true, false, "100%");
            s += "<tr>";
            // Picks the lead-in that underlines whose data is reported: the filer for the on-self
            // sheet, a spouse for family, the child for the child sheet, and no one for other
            // codes.
            switch (print2.code)
            {
                case FormCode.OnSelfCoverSheet:
                    {
                        s += print2.td("сообщаю сведения о доходах, расходах <u>своих</u>, супруги, супруга, несовершеннолетнего ребенка (нужное подчеркнуть)", htmlAlignType.left, 0, page_width);
                        break;
                    }
                case FormCode.FamilyCoverSheet:
                    {
                        // A husband underlines "супруга"; a missing member sex counts as a wife.
                        if (print2.FamilyMemberSex.GetValueOrDefault(Sex.Female) == Sex.Male)
                        {
                            s += print2.td("сообщаю сведения о доходах, расходах своих, супруги, <u>супруга</u>, несовершеннолетнего ребенка (нужное подчеркнуть)", htmlAlignType.left, 0, page_width);
                        }
                        else
                        {
                            s += print2.td("сообщаю сведения о доходах, расходах своих, <u>супруги</u>, супруга, несовершеннолетнего ребенка (нужное подчеркнуть)", htmlAlignType.left, 0, page_width);
                        }
                        break;
                    }
                case FormCode.ChildCoverSheet:
                    {
                        s += print2.td("сообщаю сведения о доходах, расходах своих, супруги (супруга), <u>несовершеннолетнего ребенка</u> (нужное подчеркнуть)", htmlAlignType.left, 0, page_width);
                        break;
                    }
                default:
                    {
                        s += print2.td("сообщаю сведения о доходах, расходах своих, супруги (супруга), несовершеннолетнего ребенка (нужное подчеркнуть)", htmlAlignType.left, 0, page_width);
                        break;
                    }
            }

            s += "</tr>";
            // Captions in the same order as listInfo; the loop pairs them by index, so both lists
            // must keep three entries in matching order.
            List<string> list = new List<string>()
            {
                "<small>(фамилия, имя, отчество, год рождения, серия и номер паспорта, дата выдачи и орган, выдавший паспорт)</small>",
                "<small>(адрес места регистрации)</small>",
                "<small>(основное место работы (службы), занимаемая (замещаемая) должность, в случае отсутствия основного места работы - род занятий)</small>"
            };
            // Every non-on-self code fills the three lines with the member's name and passport,
            // address and work. GetFIOAndPassport gets false here, while the filer's line in
            // GetBlock4 passes true. The on-self sheet prints blank underlined lines instead.
            if (print2.code != FormCode.OnSelfCoverSheet)
            {
                List<string> listInfo = new List<string>()
                {
                    printTLDMember.GetFIOAndPassport(false),
                    printTLDMember.GetAddressToString(),
                    printTLDMember.GetPlaceWorkDataToString().ToHTML()
                };

                for (index = 0; index < listInfo.Count; index++)
                {
                    s += "<tr>" + print2.td(listInfo[index].ToHTML(), htmlAlignType.none, 0, page_width, htmlConst.CellBorderBottomBlack(), false) + "</tr>\n";
                    s += "<tr>" + print2.td(list[index].ToHTML(), htmlAlignType.center, 0, page_width) + "</tr>\n";
                }
            }
            else
            {
                foreach (var _item in list)
                {
                    s += "<tr>";
                    s += print2.td("&nbsp;", htmlAlignType.left, 0, page_width, htmlConst.CellBorderBottomBlack(), false);
                    s += "</tr>";
                    s += "<tr>" + print2.td(_item, htmlAlignType.center, 0, page_width) + "</tr>\n";
                }
            }
            s += print2.table(false);
            s += print2.div();
            return new PrintResult()
            {
                Html = s,
                PrintModel = GetPrintModel(print2)
            };
        }
        private PrintResult GetBlock8(Print2 print2)
        {
            string s = string.Empty;
            s = print2.div(htmlAlignType.right, 10);
            s += print2.table(true, false, "100%");
            // The period line and the name of the person whose property is declared come from the
            // filer's help data for the on-self sheet and from the member's otherwise. Without
            // help data, the period and name stay blank.
            HelpAvailableData HelpAvailable;
            if (print2.code == FormCode.OnSelfCoverSheet)
            {
                HelpAvailable = printTLD.HelpAvailableData;
            }
            else
            {
                HelpAvailable = printTLDMember.HelpAvailableData;
            }

            if (HelpAvailable != null)
            {
                s += "<tr>";
                s += print2.td("за отчетный период с " + HelpAvailable.GetPeriodFrom() + " по " + HelpAvailable.GetPeriodTo() + " об имуществе, принадлежащем ", htmlAlignType.left, 0, print2.page_width, htmlConst.CellBorderBottomWhite());
                s += "</tr>\n";
                s += "<tr>" + print2.td(HelpAvailable.GetStr().ToHTML(), htmlAlignType.left, 0, print2.page_width, htmlConst.CellBorderBottomBlack()) + "</tr>\n";
            }
            else
            {
                s += "<tr>";
                s += print2.td("за отчетный период с " + string.Empty + " г. по " + string.Empty + " г. об имуществе, принадлежащем ", htmlAlignType.left, 0, print2.page_width, htmlConst.CellBorderBottomWhite());
                s += "</tr>\n";
                s += "<tr>" + print2.td("&nbsp;", htmlAlignType.left, 0, print2.page_width, htmlConst.CellBorderBottomBlack()) + "</tr>";
            }
            s += "<tr>" + print2.td("<small>(фамилия, имя, отчество)</small>", htmlAlignType.center, 0, print2.page_width) + "</tr>\n";
            s += print2.table(false);
            s += print2.div();
            return new PrintResult()
            {
                Html = s,
                PrintModel = GetPrintModel(print2)
            };
        }
        private PrintResult GetBlock9(Print2 print2)
        {
            string s = string.Empty;
            int page_width = 0;
            s = print2.div(htmlAlignType.right, 10, 0, false);
            s += print2.table(true, false, "100%");
            string DateActual = string.Empty;
            // The "as of" date is the help's StateOn in the long date pattern ("D") of the ru-RU
            // culture, so the month is spelled out in Russian. It stays blank when there is no
            // help data or no date, and page_width is passed as 0 here, unlike in the other
            // blocks.
            HelpAvailableData HelpAvailable;
            if (print2.code == FormCode.OnSelfCoverSheet)
            {
                HelpAvailable = printTLD.HelpAvailableData;
            }
            else
            {
                HelpAvailable = printTLDMember.HelpAvailableData;
            }
            if (HelpAvailable != null)
            {
                if (HelpAvailable.StateOn != null)
                {
                    DateActual = HelpAvailable.StateOn.Value.ToString("D", System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU"));
                }
            }

            s += "<tr>";
            s += print2.td("на праве собственности, о вкладах в банках, ценных бумагах, об обязательствах имущественного характера по состоянию на " + DateActual, htmlAlignType.left, 0, page_width, "padding-bottom: 0px");
            s += "</tr>";
            s += print2.table(false);
            s += print2.div();
            return new PrintResult()
            {
                Html = s,
                PrintModel = GetPrintModel(print2)
            };
        }
        private bool IsMember(Print2 print2)
        {
            // True for the family and child sheet codes, false for the on-self sheet and any other
            // code.
            bool IsMember = false;
            switch (print2.code)
            {
                case FormCode.FamilyCoverSheet:
                    IsMember = true;
                    break;
                case FormCode.ChildCoverSheet:
                    IsMember = true;
                    break;
                case FormCode.OnSelfCoverSheet:
                    break;
                default:
                    break;
            }
            return IsMember;
        }
        public bool IsTable()
        {
            // The sheet prints as flowing blocks rather than as a table.
            return false;
        }
        public string GetFIO()
        {
            // The name comes from the personal data's ToString.
            return this.personaInfo.Data.ToString();
        }
        public string GetDolgnost()
        {
            // Position title for the print heading: candidate when seek-office is ticked, official
            // otherwise. An indeterminate (null) box counts as unticked.
            string dolgnost = "Должностное лицо";
            if (this.placeWork.CB_SeekOffice.IsChecked != null) if (this.placeWork.CB_SeekOffice.IsChecked.Value) dolgnost = "Кандидат";
            return dolgnost;
        }
        #endregion

        public SelfTitleListData TLData
        {
            get
            {
                // Snapshot of every section as self data. Unlike Data, help data is included for
                // members too, with IsHelpAvailable false for them.
                return new SelfTitleListData()
                {
                    Type = new ReferenceInfoData() { Type = this.typeHelp.Value },
                    PersonalInfo = personaInfo.Data,
                    PassportInfo = passportInfo.Data,
                    PlaceWork = placeWork.Data,
                    IsPermanentAddress = this.addrSys.IsPermanentAddress,
                    AddressInfo = this.addrSys.Data,
                    IsTemporaryAddress = this.addrSys.IsTemporaryAddress,
                    TemporaryAddress = this.addrSys.DataTemporaryReg,
                    MatchesActualAddress = this.addrSys.MatchesActualAddress,
                    ActualAddress = this.addrSys.DataActualResidence,
                    HelpAvailable = helpAvailabe.Data,
                    IsHelpAvailable = !TLS.IsMember
                };
            }
            set
            {
                // Loads all sections with IsLoading set, so the fill check runs once at the end. A
                // null value loads nothing but still re-runs the check, and a missing Type loads
                // ReferenceType.NotDefined.
                IsLoading = true;
                if (value != null)
                {
                    this.typeHelp.Value = value.Type != null ? value.Type.Type : ReferenceType.NotDefined;
                    personaInfo.Data = value.PersonalInfo;
                    passportInfo.Data = value.PassportInfo;
                    placeWork.Data = value.PlaceWork;
                    this.addrSys.IsPermanentAddress = value.IsPermanentAddress;
                    this.addrSys.Data = value.AddressInfo;
                    this.addrSys.IsTemporaryAddress = value.IsTemporaryAddress;
                    this.addrSys.DataTemporaryReg = value.TemporaryAddress;
                    this.addrSys.MatchesActualAddress = value.MatchesActualAddress;
                    this.addrSys.DataActualResidence = value.ActualAddress;
                    this.helpAvailabe.Data = value.HelpAvailable;
                }
                IsLoading = false;
            }
        }

        public FamilyTitleListData FamilyTLData
        {
            get
            {
                // Same mapping as TLData, but into family-member data; the getter and setter match
                // TLData field for field.
                return new FamilyTitleListData()
                {
                    Type = new ReferenceInfoData() { Type = this.typeHelp.Value },
                    PersonalInfo = personaInfo.Data,
                    PassportInfo = passportInfo.Data,
                    PlaceWork = placeWork.Data,
                    IsPermanentAddress = this.addrSys.IsPermanentAddress,
                    AddressInfo = this.addrSys.Data,
                    IsTemporaryAddress = this.addrSys.IsTemporaryAddress,
                    TemporaryAddress = this.addrSys.DataTemporaryReg,
                    MatchesActualAddress = this.addrSys.MatchesActualAddress,
                    ActualAddress = this.addrSys.DataActualResidence,
                    HelpAvailable = helpAvailabe.Data,
                    IsHelpAvailable = !TLS.IsMember
                };
            }
            set
            {
                IsLoading = true;
                if (value != null)
                {
                    typeHelp.Value = value.Type != null ? value.Type.Type : ReferenceType.NotDefined;
                    personaInfo.Data = value.PersonalInfo;
                    passportInfo.Data = value.PassportInfo;
                    placeWork.Data = value.PlaceWork;
                    this.addrSys.IsPermanentAddress = value.IsPermanentAddress;
                    this.addrSys.Data = value.AddressInfo;
                    this.addrSys.IsTemporaryAddress = value.IsTemporaryAddress;
                    this.addrSys.DataTemporaryReg = value.TemporaryAddress;
                    this.addrSys.MatchesActualAddress = value.MatchesActualAddress;
                    this.addrSys.DataActualResidence = value.ActualAddress;
                    this.helpAvailabe.Data = value.HelpAvailable;
                }
                IsLoading = false;
            }
        }

        #region IPrint2 Members


        public IEnumerable<SPO.DataClass.BaseData> GetPrintData(Print2 print2)
        {
            // The model built up by the group blocks is returned as the single print data item.
            return new BaseData[] { m_returnModel };
        }
        public Sex Sex
        {
            // Taken from the personal section's data.
            get { return personaInfo.Data.Sex; }
        }

        public ReferenceType RefType
        {
            // The help type currently selected in typeHelp.
            get { return typeHelp.Value; }
        }

        public void ResetPrintData()
        {
            // Replaces the print data with empty objects rather than null. GetBlock at index 1
            // then keeps the empty m_PrintData instead of reading the screen, while GetBlock at
            // index 0 calls First, which sets it back to null.
            m_PrintData = new SelfTitleListData();
            m_PrintDataOnSelf = new SelfTitleListData();
            m_PrintDataFamily = new FamilyTitleListData();
            m_returnModel = new Model();
        }


        #endregion
    }
}

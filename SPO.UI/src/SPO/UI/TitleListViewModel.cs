/*
 * Edits one title sheet of the declaration, for either the declarant or a family member, and also
 * prints it. It takes one TitleList_Data record from the global model and wraps its parts in child
 * view models: personal data, passport, work place, help-available period, three addresses and
 * additional information. PropertyChanged events from the children come back to this class. There
 * a change in one part revalidates another, refreshes the header error flags, or keeps the
 * permanent, temporary and actual-address switches consistent with each other. The printable HTML
 * header is produced in two blocks, driven by First, GetBlock, Next and Eof, and those calls also
 * collect a Model of the printed data that GetPrintData hands out. IsModifed is read from all
 * child view models together and written down to each of them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SPO.DataClass;
using SPO.UI.HtmlTag;
using SPO.UI.ViewModel;
using SPO.UI.Validation;
using SPO.UI.DataClassesExtension;
using SPO.UI.Xml;
using System.Windows;
using SPO.UI.MethodsWindows;

namespace SPO.UI
{
    /// <summary>
    /// Serves as an editable section through the base view-model type, as a print source with block
    /// iteration, and as a source of the current block index. Item is the shared record that every
    /// child view model edits in place.
    /// </summary>
    public class TitleListViewModel : ViewModelBasePart<TitleList_Data>, IFIO, IPrint, SPO.UI.Sections.IBlockIndex
    {
        /// <summary>
        /// Raised at the end of OnChangeStateOnDateIfIsClaim, after the state-on date may have
        /// moved, so listeners can refresh anything tied to the report date.
        /// </summary>
        public event EventHandler OnChangedReportDate;

        /// <summary>
        /// The constructor flag picks which global record is edited. It can differ from the
        /// IsOnSelf property, which reads the global form code instead.
        /// </summary>
        private readonly bool isOnSelf;
        private readonly bool isChild;

        /// <summary>
        /// The child view models are kept in fields for four reasons: their handlers can be
        /// detached, their Validate can be called from another part's handler, the IsModifed
        /// override can read and write them, and ExpandAll can toggle them.
        /// </summary>
        private TitleListHeaderViewModel titleListHeaderViewModel;
        private PersonalInfoViewModel personalInfoViewModel;
        private PassportInfoDataViewModel passportInfoDataViewModel;
        private PlaceWorkDataViewModel placeWorkDataViewModel;
        private HelpAvailableDataViewModel helpAvailableDataViewModel;
        private AddressSystemDataViewModel permanentAddressSystemDataViewModel;
        private AddressSystemDataViewModel temporaryAddressSystemDataViewModel;
        private AddressSystemDataViewModel actialAddressSystemDataViewModel;
        private AdditionalInformationViewModel additionalInformationViewModel;
        /// <summary>
        /// These hold whatever object the view binds to for the two sections. The constructor
        /// stores the help-available and additional-information view models here.
        /// </summary>
        private object contentHelpAvailableData;
        private object contentAdditionalInformation;
        /// <summary>
        /// Print cursor. 0 selects the group with blocks 1 to 6, 1 selects blocks 7 to 9, and any
        /// value above 1 makes Eof true.
        /// </summary>
        private int blockIndex;
        /// <summary>
        /// Block index that Back remembers between calls. ResetCounters sets it back to 0.
        /// </summary>
        private int m_pervblockIndex;
        /// <summary>
        /// Declarant and family-member print data, fetched from the main view model in First. Each
        /// block builder picks one of them by the print form code.
        /// </summary>
        private TitleListData printTLD;
        private TitleListData printTLDMember;
        /// <summary>
        /// Data reported when the form is not a member or child form. GetBlock fills it from Item
        /// whenever First has cleared it.
        /// </summary>
        private TitleList_Data m_PrintData;
        /// <summary>
        /// Model collected during printing and returned by GetPrintData. First replaces it with an
        /// empty Model at the start of each pass.
        /// </summary>
        private SPO.DataClass.Model m_returnModel;
        /// <summary>
        /// Both copies are rebuilt by GetPrintModel on every block call for member and child forms,
        /// then stored into m_returnModel by the group builders.
        /// </summary>
        private TitleList_Data m_PrintDataOnSelf; //Данные на себя
        private TitleList_Data m_PrintDataFamily; //Данные на семью


        /// <summary>
        /// Re-entrancy guard for the personal-info and passport handlers. While it is false, both
        /// handlers ignore events, so a Validate call made by one of them cannot start a validation
        /// back in the other.
        /// </summary>
        private bool isNotify = true;

        /// <summary>
        /// The order here matters. Both flags must be stored before CreateFactoryDataItem runs,
        /// because it reads isOnSelf to pick the record. Every child view model is then built over
        /// parts of that same Item.
        /// </summary>
        public TitleListViewModel(string title, bool isOnSelf, bool isChild, Action<bool> goback, Action<bool> goforward)
            : base(title, goback, goforward)
        {
            // A missing goforward callback makes construction fail with ArgumentNullException.
            if (goforward == null)
                throw new ArgumentNullException("TitleListViewModel.goforward");

            this.isOnSelf = isOnSelf;
            this.isChild = isChild;

            Item = CreateFactoryDataItem();

            // The header view model is built over Item.Type and is also published as
            // HeaderContent.
            titleListHeaderViewModel = new TitleListHeaderViewModel(Item.Type);
            HeaderContent = titleListHeaderViewModel;

            personalInfoViewModel = new PersonalInfoViewModel(PersonData.Desc, Item.PersonalInfo, this.isOnSelf);
            ContentPersonalInfo = personalInfoViewModel;
            // Validating right after creation shows errors for an already loaded record before any
            // input. The handler is attached only after this first Validate, so nothing this call
            // raises reaches it.
            personalInfoViewModel.Validate();
            personalInfoViewModel.PropertyChanged += PersonalInfoViewModelPropertyChanged;

            // The passport part receives the personal part as well, together with both constructor
            // flags. It gets validated at once and, like personal info, is subscribed afterwards.
            passportInfoDataViewModel = new PassportInfoDataViewModel(PassportData.Desc, this.isOnSelf, this.isChild, Item.PassportInfo, Item.PersonalInfo);
            ContentPassportInfo = passportInfoDataViewModel;
            passportInfoDataViewModel.Validate();
            passportInfoDataViewModel.PropertyChanged += PassportInfoDataViewModelPropertyChanged;

            // The work-place part is not validated here. Its IsClaim changes later drive the
            // state-on date through PlaceWorkDataViewModelPropertyChanged.
            placeWorkDataViewModel = new PlaceWorkDataViewModel(WorkPlaceData.Desc, this.isOnSelf, this.isChild, Item.PlaceWork);
            ContentPlaceWorkData = placeWorkDataViewModel;
            placeWorkDataViewModel.PropertyChanged += PlaceWorkDataViewModelPropertyChanged;

            // The help-available view model is handed personalInfoViewModel, so the personal part
            // has to be built before this line.
            helpAvailableDataViewModel = new HelpAvailableDataViewModel(HelpAvailableData.Desc, Item.HelpAvailable, personalInfoViewModel);
            // Defaults go into the record before the help view model is published. Only missing
            // dates are replaced, so dates already loaded are kept.
            SetDefaultPeriod(Item.HelpAvailable);

            //Основание для обязательного заполнения нового блока раздела 2 	
            Item.IsHelpAvailable = Globals.ModelInstance.Form == FormCode.OnSelf || (Globals.ModelInstance.Form != FormCode.OnSelf && !isOnSelf);

            ContentHelpAvailableData = helpAvailableDataViewModel;

            // The flag set a few lines above is false only when the global form code is not OnSelf
            // and this instance was built with isOnSelf true. For example, an OnMember form on the
            // declarant's instance gives false, so the help block is not validated there.
            if (IsHelpAvailable)
            {
                helpAvailableDataViewModel.Validate();
            }
            
            // Each address is built by the same Initialize method that the match setters call
            // later, so first construction and every rebuild follow one path.
            InitializePermanentAddress();
            InitializeTemporaryAddress();
            InitializeActualAddress();

            //additionalInformation
            additionalInformationViewModel = new AdditionalInformationViewModel(SPO.DataClass.AdditionalInformation.Desc, Item.AdditionalInfo);
            ContentAdditionalInformation = additionalInformationViewModel;

            // isExpandedAddressTitle starts as false, so ExpandAll's all-expanded test fails at
            // this point and every section opens expanded.
            ExpandAll();
        }

        /// <summary>
        /// Rebuilds the actual-address view model over Item.ActualAddress. Both match setters call
        /// this whenever MatchActualAddressSwitch changes.
        /// </summary>
        protected void InitializeActualAddress()
        {
            // The handler is detached from the old instance before it is replaced, so a discarded
            // view model no longer triggers header refreshes on this class.
            if(actialAddressSystemDataViewModel!=null)
            {
                actialAddressSystemDataViewModel.PropertyChanged -= ActialAddressSystemDataViewModelPropertyChanged;
            }
            actialAddressSystemDataViewModel = new AddressSystemDataViewModel(
                Item.ActualAddress
                );

            // Country, area number and object number are hidden, and area number, object number
            // and apartment are disabled. The same six settings appear in all three Initialize
            // methods.
            actialAddressSystemDataViewModel.IsCountryVisible = false;
            actialAddressSystemDataViewModel.IsAreaNumberVisible = false;
            actialAddressSystemDataViewModel.IsAreaNumberEnabled = false;
            actialAddressSystemDataViewModel.IsObjectNumberVisible = false;
            actialAddressSystemDataViewModel.IsObjectNumberEnabled = false;
            actialAddressSystemDataViewModel.IsApartmentEnabled = false;

            // The handler is attached only after the flags are set, so those assignments trigger
            // no header refresh.
            actialAddressSystemDataViewModel.PropertyChanged += ActialAddressSystemDataViewModelPropertyChanged;

            // Validation runs only when the switch is NotEqual or None. When the actual address is
            // matched to permanent or temporary, or the switch holds any other value such as
            // Vagrancy, the new instance is not validated here.
            if (Item.MatchActualAddressSwitch == ActualAddressMatchTypes.NotEqual || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.None)
            {
                actialAddressSystemDataViewModel.Validate();
            }
            // The rebuild swaps the object behind ContentActualAddress, so the view must be told
            // to read the property again.
            NotifyPropertyChanged("ContentActualAddress");
        }

        /// <summary>
        /// Rebuilds the temporary-address view model over Item.TemporaryAddress, in the same way as
        /// the actual address. TemporaryIsEqualActualAddress calls it after changing the switch.
        /// </summary>
        protected void InitializeTemporaryAddress()
        {
            if (temporaryAddressSystemDataViewModel != null)
            {
                temporaryAddressSystemDataViewModel.PropertyChanged -= TemporaryAddressSystemDataViewModelPropertyChanged;
            }

            temporaryAddressSystemDataViewModel = new AddressSystemDataViewModel(
                Item.TemporaryAddress
                );

            // These are the same six visibility and enabled settings as for the other two
            // addresses, in a different order.
            temporaryAddressSystemDataViewModel.IsCountryVisible = false;

            temporaryAddressSystemDataViewModel.IsAreaNumberEnabled = false;
            temporaryAddressSystemDataViewModel.IsAreaNumberVisible = false;

            temporaryAddressSystemDataViewModel.IsObjectNumberVisible = false;
            temporaryAddressSystemDataViewModel.IsObjectNumberEnabled = false;

            temporaryAddressSystemDataViewModel.IsApartmentEnabled = false;

            temporaryAddressSystemDataViewModel.PropertyChanged += TemporaryAddressSystemDataViewModelPropertyChanged;

            // Validation runs only when temporary registration is marked present and the temporary
            // address's own match switch is None. Otherwise the new instance is left unvalidated.
            if (IsTemporaryAddress && Item.MatchTemporaryAddressSwitch == ActualAddressMatchTypes.None)
            {
                temporaryAddressSystemDataViewModel.Validate();
            }
            NotifyPropertyChanged("ContentTemporaryAddress");
        }

        /// <summary>
        /// Rebuilds the permanent-address view model over Item.AddressInfo.
        /// PermanentIsEqualActualAddress calls it after changing the switch.
        /// </summary>
        protected void InitializePermanentAddress()
        {
            if (permanentAddressSystemDataViewModel != null)
            {
                permanentAddressSystemDataViewModel.PropertyChanged -= PermanentAddressSystemDataViewModelPropertyChanged;
            }

            permanentAddressSystemDataViewModel = new AddressSystemDataViewModel(
                Item.AddressInfo
                );

            permanentAddressSystemDataViewModel.IsCountryVisible = false;
            permanentAddressSystemDataViewModel.IsAreaNumberVisible = false;
            permanentAddressSystemDataViewModel.IsAreaNumberEnabled = false;
            permanentAddressSystemDataViewModel.IsObjectNumberVisible = false;
            permanentAddressSystemDataViewModel.IsObjectNumberEnabled = false;
            permanentAddressSystemDataViewModel.IsApartmentEnabled = false;


            permanentAddressSystemDataViewModel.PropertyChanged += PermanentAddressSystemDataViewModelPropertyChanged;

            // Validation runs only when permanent registration is marked present and the permanent
            // address's own match switch is None.
            if (IsPeramanentAddress && Item.MatchAddressInfoSwitch == ActualAddressMatchTypes.None)
            {
                permanentAddressSystemDataViewModel.Validate();
            }

            NotifyPropertyChanged("ContentPermanentAddress");
        }

        /// <summary>
        /// Re-runs InitializeCheckErrors on each address view model that exists. Unlike the
        /// Initialize methods, it keeps the current instances and their subscriptions.
        /// </summary>
        public void ReInitializeBindingViewAddress()
        {
            if (actialAddressSystemDataViewModel != null)
            {
                actialAddressSystemDataViewModel.InitializeCheckErrors();
            }
            if (temporaryAddressSystemDataViewModel != null)
            {
                temporaryAddressSystemDataViewModel.InitializeCheckErrors();
            }
            if (permanentAddressSystemDataViewModel != null)
            {
                permanentAddressSystemDataViewModel.InitializeCheckErrors();
            }
        }

        /// <summary>
        /// Reports the global form code, not the isOnSelf argument. For example, a family form
        /// opened on the declarant's instance gives false here while the field is true.
        /// </summary>
        public bool IsOnSelf
        {
            get { return Globals.ModelInstance.Form == FormCode.OnSelf; }
        }

        #region Обработка логики

        /// <summary>
        /// Picks the declarant's record or the family member's record from Globals.ModelInstance by
        /// the isOnSelf field.
        /// </summary>
        public override TitleList_Data CreateFactoryDataItem()
        {
            if (isOnSelf)
            {
                return Globals.ModelInstance.SelfTitleData;
            }
            return Globals.ModelInstance.FamilyMemberData;
        }

        /// <summary>
        /// Only IsClaim changes matter, and only while the help block is active. The date is
        /// adjusted first, so the Validate call that follows checks the new date.
        /// </summary>
        private void PlaceWorkDataViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsHelpAvailable && e.PropertyName == "IsClaim")
            {
                OnChangeStateOnDateIfIsClaim();
                helpAvailableDataViewModel.Validate();                
            }
        }

        /// <summary>
        /// Дата "По состоянию на" если претендент на должность).
        /// </summary>
        /// <returns></returns>
        protected DateTime GetStateOnIsClaim()
        {
            DateTime dt = DateTime.Now;
            // Example: in March the result is 1 February of the same year. In January the previous
            // month would be 0, so the year steps back by one and December is used.
            if(dt.Month == 1)
            {
                return new DateTime(dt.Year-1, 12, 1);
            }
            return new DateTime(dt.Year, dt.Month - 1, 1);
        }

        /// <summary>
        /// Изменений даты в зависимости от выбранного чекбокса претендент или замещает должность
        /// </summary>
        protected virtual void OnChangeStateOnDateIfIsClaim()
        {
            // If IsClaim is set and the date is empty or equals the year-end default, the date
            // becomes the first day of the previous month. If that branch does not apply, an empty
            // date or one equal to the claim default is set to 31 December of the previous year. A
            // date equal to neither computed value stays as it is.
            if (placeWorkDataViewModel.IsClaim &&
                (helpAvailableDataViewModel.StateOn == null || helpAvailableDataViewModel.StateOn.Value == GetStateOn()))
            {
                helpAvailableDataViewModel.StateOn = GetStateOnIsClaim();
            }
            else if(helpAvailableDataViewModel.StateOn == null || helpAvailableDataViewModel.StateOn.Value == GetStateOnIsClaim())
            {
                helpAvailableDataViewModel.StateOn = GetStateOn();
            }

            // The event is raised even when neither branch changed the date.
            if (OnChangedReportDate != null)
            {
                OnChangedReportDate(this, EventArgs.Empty);
            }
        }

        private void PassportInfoDataViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (isNotify)
            {
                // Any of these passport date or format changes can change the personal-info
                // checks, so personal info is revalidated. The flag is cleared around the call so
                // the personal-info handler ignores whatever that validation raises.
                if (e.PropertyName == "PassportDate" || e.PropertyName == "PreviewPassportDate" ||
                    e.PropertyName == "CertificateOfBirthDate" || e.PropertyName == "IsUseOtherFormatPassport" || e.PropertyName == "IsUseOtherFormatCertificateOfBirth")
                {
                    isNotify = false;
                    personalInfoViewModel.Validate();
                    isNotify = true;
                }
            }
        }

        private void PersonalInfoViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of date of birth revalidates the passport part. Like the passport
            // handler, it checks isNotify and clears it around the call.
            if (isNotify && e.PropertyName == "DateOfBirth")
            {
                isNotify = false;
                passportInfoDataViewModel.Validate();
                isNotify = true;
            }
        }

        /// <summary>
        /// A change in the actual address only affects the header warning, which is computed from
        /// the record's errorType.
        /// </summary>
        private void ActialAddressSystemDataViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderActualAddress");
        }

        /// <summary>
        /// Changes to the temporary or permanent address also refresh the actual-address warning,
        /// because the actual address can be matched to either one.
        /// </summary>
        private void TemporaryAddressSystemDataViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderTemporaryAddress");
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderActualAddress");
        }

        private void PermanentAddressSystemDataViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderPeramanentAddress");
            NotifyPropertyChanged("IsShowErrorUnfilledHeaderActualAddress");
        }

        /// <summary>
        /// Fills only missing dates. StateOn and the period end default to 31 December of the
        /// previous year, and the period start defaults to 1 January of that year; with today in
        /// year Y, the period becomes 1 January to 31 December of Y-1. Dates that are already set
        /// are written back unchanged.
        /// </summary>
        private void SetDefaultPeriod(HelpAvailableData helpAvailableData)
        {
            //задание значений по умолчанию
            helpAvailableData.StateOn = helpAvailableData.StateOn == null ? GetStateOn() : helpAvailableData.StateOn.GetValueOrDefault();
            helpAvailableData.Period.DateFrom = helpAvailableData.Period.DateFrom == null ? GetDateFrom() : helpAvailableData.Period.DateFrom.GetValueOrDefault();
            helpAvailableData.Period.DateTo = helpAvailableData.Period.DateTo == null ? GetDateTo() : helpAvailableData.Period.DateTo.GetValueOrDefault();
        }

        /// <summary>
        /// Метод возвращает дату период не периодичекского события помошь
        /// доступна по состоянию на 31.12 предыдующего года
        /// </summary>
        /// <returns>31.12 предыдующего года</returns>
        private DateTime? GetStateOn()
        {
            // The state-on default is the same date as the period end, so
            // OnChangeStateOnDateIfIsClaim can compare against either one.
            return GetDateTo();
        }

        /// <summary>
        /// Метод возвращает дату period_to диапазона для периодических событий
        /// помошь доступна за период с 01.01 предыдующего года по 31.12 предыдущего года
        /// </summary>
        /// <returns>31.12 предыдующего года</returns>
        private DateTime? GetDateTo()
        {
            // Computed from DateTime.Today, so the default follows the current calendar year and
            // no date stored in the record.
            int year = DateTime.Today.Year - 1;
            return new DateTime(year, 12, 31);
        }

        /// <summary>
        /// Метод возвращает дату period_from диапазона для периодических событий
        /// помошь доступна за период с 01.01 предыдующего года по 31.12 предыдущего года
        /// </summary>
        /// <returns>01.01 предыдующего года</returns>
        private DateTime? GetDateFrom()
        {
            int year = DateTime.Today.Year - 1;
            return new DateTime(year, 1, 1);
        }
        #endregion Обработка логики

        /// <summary>
        /// Общие данные портрета анкеты
        /// </summary>
        public PersonalInfoViewModel ContentPersonalInfo
        {
            get { return personalInfoViewModel; }
            set
            {
                personalInfoViewModel = value;
                NotifyPropertyChanged("ContentPersonalInfo");
            }
        }

        /// <summary>
        /// Паспортные данные
        /// </summary>
        public PassportInfoDataViewModel ContentPassportInfo
        {
            get { return passportInfoDataViewModel; }
            set
            {
                passportInfoDataViewModel = value;
                NotifyPropertyChanged("ContentPassportInfo");
            }
        }

        /// <summary>
        /// Место работы, службы, должность
        /// </summary>
        public PlaceWorkDataViewModel ContentPlaceWorkData
        {
            get { return placeWorkDataViewModel; }
            set
            {
                placeWorkDataViewModel = value;
                NotifyPropertyChanged("ContentPlaceWorkData");
            }
        }

        /// <summary>
        /// Метод возвращает Место регистрации заголовок для этапа
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public string AdressTitle
        {
            get
            {
                return "Место регистрации";
            }
        }

        /// <summary>
        /// Setting this lowercase property directly raises no notification. The wrapper below adds
        /// the PropertyChanged call, and ExpandAll goes through the wrapper.
        /// </summary>
        public bool isExpandedAddressTitle { get; set; }
        public bool IsExpandedAddressTitle
        { get { return isExpandedAddressTitle; }
            set { isExpandedAddressTitle = value; NotifyPropertyChanged("IsExpandedAddressTitle"); }
        }

        /// <summary>
        /// These header and caption properties return fixed texts for binding and read no state.
        /// </summary>
        public string HeaderTabPermanentAddress
        {
            get { return "Постоянная регистрация"; }
        }

        public string HeaderTabTemporaryAddress
        {
            get { return "Временная регистрация"; }
        }

        public string HeaderTabActualAddress
        {
            get { return "Адрес фактического проживания"; }
        }

        public string HeaderIsPeramanentAddress
        {
            get { return "Наличие"; }
        }

        /// <summary>
        /// Presence of permanent registration, stored in Item. Through CheckedIsTemporary the
        /// setter keeps at least one registration present, and it then revalidates the whole
        /// section.
        /// </summary>
        public bool IsPeramanentAddress
        {
            get { return Item.IsPermanentAddress; }
            set
            {
                Item.IsPermanentAddress = value;
                // This runs before the notifications below, so the view reads the temporary flag
                // and match switch after they have been corrected.
                CheckedIsTemporary(value);
                NotifyPropertyChanged("IsPeramanentAddress");
                NotifyPropertyChanged("IsEnabledPermanentAddress");
                NotifyPropertyChanged("IsEnabledActualAddress");
                // Marks this level as modified directly, because no child address view model was
                // edited.
                base.IsModifed = true;

                Validate();
                NotifyPropertyChanged("IsShowErrorUnfilledHeaderTemporaryAddress");
                NotifyPropertyChanged("IsShowErrorUnfilledHeaderPeramanentAddress");
            }
        }

        /// <summary>
        /// Example: unchecking permanent while temporary is also off sets IsTemporaryAddress to
        /// true. That setter calls CheckedIsPermanent(true), which does nothing for true, so the
        /// two setters do not call each other endlessly. If the actual address was matched to
        /// permanent, the match is cleared through PermanentIsEqualActualAddress.
        /// </summary>
        private void CheckedIsTemporary(bool value)
        {
            if (!value && !IsTemporaryAddress)
            {
                IsTemporaryAddress = true;
            }
            if (!value && Item.MatchActualAddressSwitch == ActualAddressMatchTypes.Permanent)
            {
                PermanentIsEqualActualAddress = false;
            }
        }

        /// <summary>
        /// True when the permanent address record carries ErrorType.NoFilled. It drives the warning
        /// shown in the tab header.
        /// </summary>
        public bool IsShowErrorUnfilledHeaderPeramanentAddress
        {
            get { return Item.AddressInfo.errorType == ErrorType.NoFilled; }
        }

        /// <summary>
        /// Постоянная регистрация
        /// </summary>
        public object ContentPermanentAddress
        {
            // Returns the instance built most recently by InitializePermanentAddress, so it
            // changes after every rebuild.
            get { return permanentAddressSystemDataViewModel; }
        }

        public string HeaderIsEqualActualAddress
        {
            get { return "Совпадает с фактическим адресом проживания"; }
        }

        public string TextVariant1IsPeramanentAddress
        {
            get { return "Имеется"; }
        }

        public string TextVariant2IsPeramanentAddress
        {
            get { return "Отсутствует"; }
        }

        /// <summary>
        /// Совпадает с фактическим адресом проживания у постоянной регистарции
        /// </summary>
        public bool PermanentIsEqualActualAddress
        {
            // Permanent and temporary both read and write the same MatchActualAddressSwitch, so at
            // most one of them can match the actual address at a time.
            get { return Item.MatchActualAddressSwitch  == ActualAddressMatchTypes.Permanent  ; }
            set
            {
                // Clearing writes None whatever the switch held before. A Temporary or NotEqual
                // value is replaced as well.
                if (value)
                {
                    Item.MatchActualAddressSwitch = ActualAddressMatchTypes.Permanent;
                }
                else
                {
                    Item.MatchActualAddressSwitch = ActualAddressMatchTypes.None;
                }
                //Изменим данные на форме
                base.IsModifed = true;
                NotifyPropertyChanged("PermanentIsEqualActualAddress");
                NotifyPropertyChanged("TemporaryIsEqualActualAddress");
                NotifyPropertyChanged("IsEnabledPermanentAddress");
                NotifyPropertyChanged("IsEnabledActualAddress");

                // The actual and permanent view models are rebuilt because whether each of them
                // validates depends on the switch that just changed. Validate then checks the
                // section again on the new instances.
                InitializeActualAddress();
                InitializePermanentAddress();
                Validate();
                NotifyPropertyChanged("IsShowErrorUnfilledHeaderActualAddress");
                // Hook for derived classes, called after the actual address has been rebuilt.
                NotifyPropertyActualAddress();
            }
        }

        /// <summary>
        /// Mirror of IsPeramanentAddress. Clearing temporary forces permanent on and drops "actual
        /// equals temporary". Like the permanent setter, it sets IsModifed itself.
        /// </summary>
        public bool IsTemporaryAddress
        {
            get { return Item.IsTemporaryAddress; }
            set
            {
                Item.IsTemporaryAddress = value;
                // Mirrors CheckedIsTemporary. It must run before the notifications so the view
                // sees the corrected permanent flag.
                CheckedIsPermanent(value);
                NotifyPropertyChanged("IsTemporaryAddress");
                NotifyPropertyChanged("IsEnabledTemporaryAdress");
                NotifyPropertyChanged("IsEnabledActualAddress");
                base.IsModifed = true;

                Validate();
                NotifyPropertyChanged("IsShowErrorUnfilledHeaderTemporaryAddress");
                NotifyPropertyChanged("IsShowErrorUnfilledHeaderPeramanentAddress");
            }
        }

        /// <summary>
        /// Counterpart of CheckedIsTemporary. Clearing temporary while permanent is also off turns
        /// permanent on, and that setter's call to CheckedIsTemporary(true) does nothing. A
        /// Temporary match on the actual address is cleared.
        /// </summary>
        private void CheckedIsPermanent(bool value)
        {
            if (!value && !IsPeramanentAddress)
            {
                IsPeramanentAddress = true;
            }
            if (!value && Item.MatchActualAddressSwitch == ActualAddressMatchTypes.Temporary)
            {
                TemporaryIsEqualActualAddress = false;
            }
        }

        /// <summary>
        /// True when the temporary address record carries ErrorType.NoFilled. It drives the warning
        /// in the tab header.
        /// </summary>
        public bool IsShowErrorUnfilledHeaderTemporaryAddress
        {
            get { return Item.TemporaryAddress.errorType == ErrorType.NoFilled; }
        }
        /// <summary>
        /// Временная регистрация
        /// </summary>
        public object ContentTemporaryAddress
        {
            get { return temporaryAddressSystemDataViewModel; }
        }


        /// <summary>
        /// Reads the same shared switch as PermanentIsEqualActualAddress, but compares it with
        /// Temporary. Clearing it likewise writes None whatever the switch held.
        /// </summary>
        public bool TemporaryIsEqualActualAddress
        {
            get { return Item.MatchActualAddressSwitch  == ActualAddressMatchTypes.Temporary; }
            set
            {
                if (value)
                {
                    Item.MatchActualAddressSwitch = ActualAddressMatchTypes.Temporary;
                }
                else
                {
                    Item.MatchActualAddressSwitch = ActualAddressMatchTypes.None;
                }
                
                //Изменим данные на форме
                base.IsModifed = true;
                // Unlike the permanent setter, this one raises its notifications after the
                // rebuild, so the view reads the flags after the new instances exist.
                InitializeActualAddress();
                InitializeTemporaryAddress();
                Validate();
                NotifyPropertyChanged("TemporaryIsEqualActualAddress");
                NotifyPropertyChanged("PermanentIsEqualActualAddress");
                NotifyPropertyChanged("IsEnabledTemporaryAdress");
                NotifyPropertyChanged("IsEnabledActualAddress");
                NotifyPropertyChanged("IsShowErrorUnfilledHeaderActualAddress");
                NotifyPropertyActualAddress();
            }
        }
        /// <summary>
        /// Адрес фактического проживания
        /// </summary>
        public object ContentActualAddress
        {
            get { return actialAddressSystemDataViewModel; }
        }

        /// <summary>
        /// Header warning for the actual address, taken from its errorType.
        /// </summary>
        public bool IsShowErrorUnfilledHeaderActualAddress
        {
            get { return Item.ActualAddress.errorType == ErrorType.NoFilled; }
        }

        /// <summary>
        /// Permanent address fields are editable only when permanent registration is present and is
        /// not mirrored as the actual address.
        /// </summary>
        public bool IsEnabledPermanentAddress
        {
            get { return IsPeramanentAddress && !PermanentIsEqualActualAddress; }
        }

        /// <summary>
        /// The same rule for temporary registration: it must be present and must not be mirrored as
        /// the actual address.
        /// </summary>
        public bool IsEnabledTemporaryAdress
        {
            get { return IsTemporaryAddress && !TemporaryIsEqualActualAddress; }
        }

        /// <summary>
        /// The actual address is editable for None, NotEqual and the three special cases. It is
        /// locked for Permanent, Temporary and any other switch value.
        /// </summary>
        public bool IsEnabledActualAddress
        {
            get { return Item.MatchActualAddressSwitch == ActualAddressMatchTypes.None || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.NotEqual
                || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.StayingAtHospital || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.Vagrancy 
                || Item.MatchActualAddressSwitch == ActualAddressMatchTypes.ServingTheSentence; }
        }

        /// <summary>
        /// Empty here. Both match setters call it last, so derived classes can raise their own
        /// notifications there.
        /// </summary>
        protected virtual void NotifyPropertyActualAddress()
        {
            
        }

        /// <summary>
        /// Сведения о доходах и расходах, об имуществе и обязательствах имущественного характера
        /// </summary>
        public object ContentHelpAvailableData
        {
            get { return contentHelpAvailableData; }
            set
            {
                contentHelpAvailableData = value;
                NotifyPropertyChanged("ContentHelpAvailableData");
            }
        }

        /// <summary>
        /// Turning the help block on or off runs Validate again, so its errors appear or disappear
        /// with it.
        /// </summary>
        public bool IsHelpAvailable
        {
            get { return Item.IsHelpAvailable; }
            set
            {
                Item.IsHelpAvailable = value;
                NotifyPropertyChanged("IsHelpAvailable");
                Validate();
            }
        }

        /// <summary>
        /// Дополнительные сведения
        /// </summary>
        public object ContentAdditionalInformation
        {
            get { return contentAdditionalInformation; }
            set
            {
                contentAdditionalInformation = value;
                NotifyPropertyChanged("ContentAdditionalInformation");
            }
        }

        /// <summary>
        /// The name text comes from the personal-info part's ToString.
        /// </summary>
        public string GetFIO()
        {
            return Item.PersonalInfo.ToString();
        }

        /// <summary>
        /// Returns one of two labels: the candidate label when the work-place part has IsClaim set,
        /// the position-holder label otherwise.
        /// </summary>
        public string GetDolgnost()
        {
            string tmp = "Должностное лицо";
            if (Item.PlaceWork.IsClaim)
            {
                tmp = "Кандидат";
            }
            return tmp;
        }

        /// <summary>
        /// Пол для каждой модели
        /// </summary>
        public Sex Sex
        {
            get { return Item.PersonalInfo.Sex; }
        }

        /// <summary>
        /// Reference type read from the header part of the record.
        /// </summary>
        public ReferenceType RefType
        {
            get { return Item.Type.Type; }
        }

        public TitleList_Data TLData
        {
            get { return Item; }
        }

        /// <summary>
        /// Starts a print pass. It loads both declarant and member data from the main view model,
        /// moves the cursor to block 0, clears m_PrintData and starts an empty Model. GetBlock
        /// calls it at index 0, and Back calls it too.
        /// </summary>
        public void First(Print print)
        {
            var printdata = Globals.MainViewModel.GetPrintTitleData();
            printTLD = printdata.TLD;
            printTLDMember = printdata.TLDMember;
            blockIndex = 0;
            m_PrintData = null;
            m_returnModel = new Model();
        }

        /// <summary>
        /// A pass has two blocks, indexes 0 and 1, so Eof becomes true after Next has been called
        /// twice.
        /// </summary>
        public bool Eof()
        {
            return blockIndex > 1;
        }

        public void Next()
        {
            blockIndex++;
        }

        /// <summary>
        /// Expected sequence: GetBlock and Next are called until Eof is true. Because GetBlock
        /// itself calls First at index 0, each pass reloads the print data even when the caller has
        /// already called First.
        /// </summary>
        public PrintResult GetBlock(Print print)
        {
            PrintResult rslt = null;
            
            if (blockIndex == 0)
            {
                this.First(print);
            }

            // Once First has cleared it, the current Item becomes the data for forms that are not
            // member or child forms.
            if (m_PrintData == null)
                m_PrintData = this.TLData;

            // Indexes outside 0 and 1 fall through the switch, and null is returned.
            switch (blockIndex)
            {
                case 0:
                    rslt = GetGroupBlock1(print);
                    break;
                case 1:
                    rslt = GetGroupBlock2(print);
                    break;
            }
 
            return rslt;
        }

        /// <summary>
        /// Печать группы блоков
        /// </summary>
        /// <param name="print"></param>
        /// <returns></returns>
        private PrintResult GetGroupBlock1(Print print)
        {
            // Blocks are appended in page order. Each block also calls GetPrintModel, which
            // refreshes m_PrintDataOnSelf and m_PrintDataFamily before the branch below reads
            // them.
            StringBuilder strBld = new StringBuilder();
            strBld.Append(GetBlock1(print).Html);
            strBld.Append(GetBlock2(print).Html);
            strBld.Append(GetBlock3(print).Html);
            strBld.Append(GetBlock4(print).Html);
            strBld.Append(GetBlock5(print).Html);
            strBld.Append(GetBlock6(print).Html);

            //Создаем параметры для вывода в коллекцию
            if (print.code == FormCode.OnMember || print.code == FormCode.OnSon)
            {
                // Member and child forms store the declarant copy built by GetPrintModel. The
                // other forms store the record chosen in GetBlock.
                m_returnModel.Form = print.code;
                m_returnModel.Version = Const.VersionMain;
                if (m_PrintDataOnSelf != null)
                    m_returnModel.SelfTitleData = m_PrintDataOnSelf; //Данные на себя    
                else
                    m_returnModel.SelfTitleData = null;
            }
            else
            {
                m_returnModel.Form = print.code;
                m_returnModel.Version = Const.VersionMain;
                if (m_PrintData != null)
                    m_returnModel.SelfTitleData = m_PrintData; //Данные на себя    
                else
                    m_returnModel.SelfTitleData = null;
            }

            // PrintModel gets a new Model built by GetPrintModel, separate from m_returnModel.
            return new PrintResult() { Html = strBld.ToString(), PrintModel = GetPrintModel(print) };
        }

        private PrintResult GetGroupBlock2(Print print)
        {
            // The second group of the header: whose data is reported, the reporting period, and
            // the state-on date.
            StringBuilder strBld = new StringBuilder();
            strBld.Append(GetBlock7(print).Html);
            strBld.Append(GetBlock8(print).Html);
            strBld.Append(GetBlock9(print).Html);

            //Создаем параметры для вывода в коллекцию
            if (print.code == FormCode.OnMember || print.code == FormCode.OnSon)
            {
                // Member and child forms store the member copy that GetPrintModel rebuilt during
                // the three blocks above.
                if (m_PrintDataFamily != null)
                    m_returnModel.FamilyMemberData = m_PrintDataFamily; //Данные на семью    
                else
                    m_returnModel.FamilyMemberData = null;
            }
            else
            {
                // For other forms only the help-available part is copied onto the SelfTitleData
                // set by GetGroupBlock1. This relies on block 0 having run first on the same
                // m_returnModel, and GetBlock's index order provides that.
                if (m_PrintData != null)
                {
                    m_returnModel.SelfTitleData.IsHelpAvailable = m_PrintData.IsHelpAvailable;
                    m_returnModel.SelfTitleData.HelpAvailable = m_PrintData.HelpAvailable;
                }
                else
                    m_returnModel.SelfTitleData = null;
            }

            return new PrintResult() { Html = strBld.ToString(), PrintModel = GetPrintModel(print) };
        }

        //Шапка документа
        private PrintResult GetBlock1(Print print)
        {
            #region Левый блок
            // Left table: one centered line each for the position label, name, print date text,
            // version and identifier, styled by the TitleHeader class.
            TagBuilder tb0 = new TagBuilder();
            tb0.Root.Attribute("align", "left").Style("width", "180px").Style("padding", "10px 0px 0px 20px");
            tb0.CreateTable(tb0.Root).
                Row(rr => { rr.Column(cc => cc.InnerText(print.Dolgnost).Attribute("align", "center")); }).
                Row(rr => { rr.Column(cc => cc.InnerText(print.FIO).Attribute("align", "center")); }).
                Row(rr => { rr.Column(cc => cc.InnerText(print.Str_dt_print).Attribute("align", "center")); }).
                Row(rr => { rr.Column(cc => cc.InnerText(print.Str_version).Attribute("align", "center")); }).
                Row(rr => { rr.Column(cc => cc.InnerText(print.Str_guid).Attribute("align", "center")); }).Class("TitleHeader");
#endregion Левый блок

            #region Правый блок
            // Right table: fixed approval lines, styled by the TitleHeader2 class.
            TagBuilder tb1 = new TagBuilder();
            tb1.Root.Attribute("align", "right").Style("width", "500px").Style("padding", "10px 0px 0px 10px");

            tb1.CreateTable(tb1.Root).
                Row(rr => { rr.Column(cc => cc.InnerText("УТВЕРЖДЕНА").Attribute("align", "center")); }).
                Row(rr => { rr.Column(cc => cc.InnerText("Указом Президента").Attribute("align", "center")); }).
                Row(rr => { rr.Column(cc => cc.InnerText("Российской Федерации").Attribute("align", "center")); }).
                Row(rr => { rr.Column(cc => cc.InnerText("от 23 июня 2014 г. N 460").Attribute("align", "center")); }).Class("TitleHeader2");
#endregion 

            // The two tables go into two zero-padded cells of one full-width row, wrapped in a
            // right-aligned div.
            StringBuilder strBld = new StringBuilder();
            strBld.Append(print.div(htmlAlignType.right, 0, ""));
            strBld.Append(print.table(true, false, "100%"));
            strBld.Append("<tr>");
            strBld.Append("<td style=\"padding: 0px;\">");
            strBld.Append(tb0.Render());
            strBld.Append("</td>\n");
            strBld.Append("<td style=\"padding: 0px;\">");
            strBld.Append(tb1.Render());
            strBld.Append("</td>\n");
            strBld.Append("</tr>\n");
            strBld.Append(print.table(false));
            strBld.Append(print.div());


            return new PrintResult() { Html = strBld.ToString(), PrintModel = GetPrintModel(print) };
        }

        private PrintResult GetBlock2(Print print)
        {
            string html = string.Empty;

            html = print.div(htmlAlignType.right, 10, "");
            html += print.table(true, false, "100%");

            // The recipient organisation comes from the declarant's data on the own form and from
            // the member's data on every other form. GetBlock8 and GetBlock9 repeat this choice.
            HelpAvailableData availableData;
            if (print.code == FormCode.OnSelf)
            {
                availableData = printTLD.HelpAvailableData;
            }
            else
            {
                availableData = printTLDMember.HelpAvailableData;
            }
            html += "<tr>";
            html += print.td("В", htmlAlignType.left, 0, 15, htmlConst.CellBorderBottomWhite() + "; vertical-align: top");
            // A missing help-available part leaves the underlined cell blank. Otherwise To is
            // converted with ToHTML.
            html += print.td(availableData != null ? availableData.To.ToHTML() : "&nbsp", htmlAlignType.none, 0, 0, htmlConst.CellBorderBottomBlack());
            html += "</tr>\n";

            html += "<tr>" + print.td("&nbsp;", htmlAlignType.left, 0, 15, htmlConst.CellBorderBottomWhite());
            html += print.td("<small>(указывается наименование кадрового подразделения федерального государственного органа, иного органа или организации)</small>", htmlAlignType.center) + "</tr>\n";
            html += print.table(false);
            html += print.div();

            return new PrintResult() { Html = html, PrintModel = GetPrintModel(print) };
        }

        private PrintResult GetBlock3(Print print)
        {
            var html = string.Empty;

            html = print.div(htmlAlignType.center, 10, "");
            html += print.table(true, false, "100%");

            // The superscripts 1 and 2 refer to the two notes that GetNotes returns with the same
            // numbers.
            html += "<tr>" + print.td("<b>СПРАВКА</b><sup>1</sup>", htmlAlignType.center) + "</tr>\n";
            html += "<tr>" + print.td("<b>о доходах, расходах, об имуществе и обязательствах имущественного характера</b><sup>2</sup>", htmlAlignType.center) + "</tr>\n";

            html += print.table(false);
            html += print.div();

            return new PrintResult() { Html = html, PrintModel = GetPrintModel(print) };
        }

        private PrintResult GetBlock4(Print print)
        {
            string html = string.Empty;

            html = print.div(htmlAlignType.right, 10, "");
            html += print.table(true, false, "100%");

            // This line always shows printTLD, on every form code. The family member's identity
            // appears later, in GetBlock7.
            var passportinfo = printTLD.GetFIOAndPassport(true);
            html += "<tr>";
            html += print.td("Я,", htmlAlignType.right, 0, 10, htmlConst.CellBorderBottomWhite() + "; vertical-align: top");
            // An empty identity string prints a blank underlined cell.
            html += print.td(!string.IsNullOrEmpty(passportinfo) ? passportinfo.ToHTML() : "&nbsp", htmlAlignType.none, 0, 0, htmlConst.CellBorderBottomBlack());
            html += "</tr>\n";

            html += "<tr>" + print.td("&nbsp;", htmlAlignType.left, 0, 10, htmlConst.CellBorderBottomWhite());
            html += print.td("<small>(фамилия, имя, отчество, дата рождения, серия и номер паспорта,  дата выдачи и орган, выдавший паспорт)</small>", htmlAlignType.center, 2) + "</tr>\n";
            html += print.table(false);
            html += print.div();

            return new PrintResult() { Html = html, PrintModel = GetPrintModel(print) };
        }

        /// <summary>
        /// Also always from printTLD; an empty work-place text becomes a non-breaking space in the
        /// cell.
        /// </summary>
        private PrintResult GetBlock5(Print print)
        {
            string html = string.Empty;

            html = print.div(htmlAlignType.right, 10, "");
            html += print.table(true, false, "100%");

            // The work-place text spans the page width above a black bottom border, and its
            // caption sits in the row below.
            string workdatatring = printTLD.GetPlaceWorkDataToString().ToHTML();
            html += "<tr>";
            html += print.td(workdatatring, htmlAlignType.none, 0, print.page_width, htmlConst.CellBorderBottomBlack());
            html += "</tr>\n";

            html += "<tr>" + print.td("<small>(место работы (службы), занимаемая (замещаемая) должность; в случае отсутствия основного места работы (службы) - род занятий; должность, на замещение которой претендует гражданин (если применимо))</small>", htmlAlignType.center, 2) + "</tr>\n";
            html += print.table(false);
            html += print.div();

            return new PrintResult() { Html = html, PrintModel = GetPrintModel(print) };
        }

        private PrintResult GetBlock6(Print print)
        {
            string html = string.Empty;

            html = print.div(htmlAlignType.right, 10, "");
            html += print.table(true, false, "100%");

            html += "<tr>";
            // The registration address is always the declarant's, from printTLD, whatever the form
            // code.
            html += print.td("зарегистрированный по адресу: " + printTLD.GetAddressToString(), htmlAlignType.left, 0, print.page_width, htmlConst.CellBorderBottomBlack());
            html += "</tr>\n";
            html += "<tr>";
            html += print.td("<small>(адрес места регистрации)</small>", htmlAlignType.center, 0, print.page_width);
            html += "</tr>\n";
            html += print.table(false);
            html += print.div();


            return new PrintResult() { Html = html, PrintModel = GetPrintModel(print) };
        }

        /// <summary>
        /// States whose data follows. One option is underlined according to the form code, then
        /// three underlined lines follow, for identity, address and work place, each with a
        /// caption.
        /// </summary>
        private PrintResult GetBlock7(Print print)
        {
            string html = string.Empty;
            int borderWidth = print.page_width;

            html = print.div(htmlAlignType.right, 10, "");
            html += print.table(true, false, "100%");

            html += "<tr>";
            switch (print.code)
            {
                case FormCode.OnSelf:
                    html += print.td("сообщаю сведения о доходах, расходах <u>своих</u>, супруги, супруга, несовершеннолетнего ребенка (нужное подчеркнуть)", htmlAlignType.left, 0, borderWidth);
                    break;
                case FormCode.OnMember:
                    // On the member form a Male member underlines the husband option. Any other
                    // Sex value underlines the wife option.
                    if (printTLDMember.PersonalInfo.Sex == Sex.Male)
                    {
                        html += print.td("сообщаю сведения о доходах, расходах своих, супруги, <u>супруга</u>, несовершеннолетнего ребенка (нужное подчеркнуть)", htmlAlignType.left, 0, borderWidth);
                    }
                    else
                    {
                        html += print.td("сообщаю сведения о доходах, расходах своих, <u>супруги</u>, супруга, несовершеннолетнего ребенка (нужное подчеркнуть)", htmlAlignType.left, 0, borderWidth);
                    }
                    break;
                case FormCode.OnSon:
                    html += print.td("сообщаю сведения о доходах, расходах своих, супруги (супруга), <u>несовершеннолетнего ребенка</u> (нужное подчеркнуть)", htmlAlignType.left, 0, borderWidth);
                    break;
                // Any other form code prints the sentence with nothing underlined.
                default:
                    html += print.td("сообщаю сведения о доходах, расходах своих, супруги (супруга), несовершеннолетнего ребенка (нужное подчеркнуть)", htmlAlignType.left, 0, borderWidth);
                    break;
            }

            html += "</tr>";

            var metalist1 = new List<string> { "<small>(фамилия, имя, отчество, год рождения, серия и номер паспорта, дата выдачи и орган, выдавший паспорт)</small>", "<small>(адрес места регистрации)</small>", "<small>(основное место работы (службы), занимаемая (замещаемая) должность, в случае отсутствия основного места работы - род занятий)</small>" };
            // Member and child forms fill the three lines from printTLDMember. metalist2 lines up
            // with metalist1 by index: identity, address, work place.
            if (print.code != FormCode.OnSelf)
            {
                var metalist2 = new List<string> { printTLDMember.GetFIOAndPassport(false), printTLDMember.GetAddressToString(), printTLDMember.GetPlaceWorkDataToString().ToHTML() };

                for (int i = 0; i < metalist2.Count; i++)
                {
                    html += "<tr>" + print.td(metalist2[i].ToHTML(), htmlAlignType.none, 0, borderWidth, htmlConst.CellBorderBottomBlack()) + "</tr>\n";
                    html += "<tr>" + print.td(metalist1[i].ToHTML(), htmlAlignType.center, 0, borderWidth) + "</tr>\n";
                }
            }
            else
            {
                // On the own form the three lines stay blank, with only their captions printed.
                foreach (var item in metalist1)
                {
                    html += "<tr>";
                    html += print.td("&nbsp;", htmlAlignType.left, 0, borderWidth, htmlConst.CellBorderBottomBlack());
                    html += "</tr>";
                    html += "<tr>" + print.td(item, htmlAlignType.center, 0, borderWidth) + "</tr>\n";
                }
            }

            html += print.table(false);
            html += print.div();
            return new PrintResult() { Html = html, PrintModel = GetPrintModel(print) };
        }

        /// <summary>
        /// Prints the reporting period and the line for the owner's name, from the help-available
        /// part picked by form code.
        /// </summary>
        private PrintResult GetBlock8(Print print)
        {
            string html = string.Empty;

            html = print.div(htmlAlignType.right, 10, "");
            html += print.table(true, false, "100%");

            HelpAvailableData availableData;
            if (print.code == FormCode.OnSelf)
            {
                availableData = printTLD.HelpAvailableData;
            }
            else
            {
                availableData = printTLDMember.HelpAvailableData;
            }
            // With data present, the period comes from GetPeriodFrom and GetPeriodTo and the name
            // line from GetStr. Without it, the dates are empty and the name line is blank.
            if (availableData != null)
            {
                html += "<tr>";
                html += print.td("за отчетный период с " + availableData.GetPeriodFrom() + " по " + availableData.GetPeriodTo() + " об имуществе, принадлежащем ", htmlAlignType.left, 0, print.page_width, htmlConst.CellBorderBottomWhite());
                html += "</tr>\n";
                html += "<tr>" + print.td(availableData.GetStr().ToHTML(), htmlAlignType.left, 0, print.page_width, htmlConst.CellBorderBottomBlack()) + "</tr>\n";
            }
            else
            {
                html += "<tr>";
                html += print.td("за отчетный период с " + string.Empty + " г. по " + string.Empty + " г. об имуществе, принадлежащем ", htmlAlignType.left, 0, print.page_width, htmlConst.CellBorderBottomWhite());
                html += "</tr>\n";
                html += "<tr>" + print.td("&nbsp;", htmlAlignType.left, 0, print.page_width, htmlConst.CellBorderBottomBlack()) + "</tr>";
            }
            html += "<tr>" + print.td("<small>(фамилия, имя, отчество)</small>", htmlAlignType.center, 0, print.page_width) + "</tr>\n";

            html += print.table(false);
            html += print.div();

            return new PrintResult() { Html = html, PrintModel = GetPrintModel(print) };
        }

        private PrintResult GetBlock9(Print print)
        {
            string html = string.Empty;
            // Width 0 is passed for the single cell of this block.
            int tempAddWidth = 0;
            html = print.div(htmlAlignType.right, 10, 0, false, "");
            html += print.table(true, false, "100%");

            string dt1 = string.Empty;
            HelpAvailableData availableData;
            if (print.code == FormCode.OnSelf)
            {
                availableData = printTLD.HelpAvailableData;
            }
            else
            {
                availableData = printTLDMember.HelpAvailableData;
            }
            // The state-on date is printed in the long ru-RU format: day, month name and year,
            // without the time. It stays empty when the part or its date is missing.
            if (availableData != null && availableData.StateOn != null)
            {
                dt1 = availableData.StateOn.Value.ToString("D", System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU")); //Дата с обрезанием времени, так как нам время по заданию не требуется
            }
            html += "<tr>";
            html += print.td("на праве собственности, о вкладах в банках, ценных бумагах, об обязательствах имущественного характера по состоянию на " + dt1, htmlAlignType.left, 0, tempAddWidth, "padding-bottom: 0px");
            html += "</tr>";

            html += print.table(false);
            html += print.div();

            return new PrintResult() { Html = html, PrintModel = GetPrintModel(print) };
        }

        /// <summary>
        /// Builds the Model that describes the printed data. For forms other than the own form,
        /// with both sources loaded, it also replaces m_PrintDataOnSelf and m_PrintDataFamily with
        /// fresh records mapped field by field; the group builders depend on that side effect.
        /// </summary>
        private Model GetPrintModel(Print print)
        {
            if (print.code != FormCode.OnSelf && printTLD != null && printTLDMember != null)
            {
                // Fields are assigned straight from the print data. Only the actual-address match
                // is cast to ActualAddressMatchTypes.
                m_PrintDataOnSelf = new TitleList_Data
                {
                    IsPermanentAddress = printTLD.IsPermamentAddress,
                    MatchAddressInfoType = printTLD.MatchAddressInfoType,
                    AddressInfo = printTLD.Address,

                    IsTemporaryAddress = printTLD.IsTemporaryAddress,
                    MatchTemporaryAddressType = printTLD.MatchTemporaryAddressType,
                    TemporaryAddress = printTLD.TemporaryAddress,

                    MatchActualAddressSwitch = (ActualAddressMatchTypes)printTLD.MatchesActualAddress,
                    ActualAddress = printTLD.ActualAddress,

                    HelpAvailable = printTLD.HelpAvailableData,
                    IsHelpAvailable = printTLD.IsHelpAvailible,

                    PassportInfo = printTLD.PassportInfo,
                    PersonalInfo = printTLD.PersonalInfo,
                    PlaceWork = printTLD.PlaceWorkData,
                    Type = printTLD.ReferenceInfo,
                    AdditionalInfo = printTLD.AdditionalInfo
                };

                // Maps the member's print data the same way as the declarant's record above.
                m_PrintDataFamily = new TitleList_Data
                {
                    IsPermanentAddress = printTLDMember.IsPermamentAddress,
                    MatchAddressInfoType = printTLDMember.MatchAddressInfoType,
                    AddressInfo = printTLDMember.Address,

                    IsTemporaryAddress = printTLDMember.IsTemporaryAddress,
                    MatchTemporaryAddressType = printTLDMember.MatchTemporaryAddressType,
                    TemporaryAddress = printTLDMember.TemporaryAddress,

                    MatchActualAddressSwitch = (ActualAddressMatchTypes)printTLDMember.MatchesActualAddress,
                    ActualAddress = printTLDMember.ActualAddress,

                    HelpAvailable = printTLDMember.HelpAvailableData,
                    IsHelpAvailable = printTLDMember.IsHelpAvailible,

                    PassportInfo = printTLDMember.PassportInfo,
                    PersonalInfo = printTLDMember.PersonalInfo,
                    PlaceWork = printTLDMember.PlaceWorkData,
                    Type = printTLDMember.ReferenceInfo,
                    AdditionalInfo = printTLDMember.AdditionalInfo
                };

                return new Model
                {
                    SelfTitleData = m_PrintDataOnSelf,
                    FamilyMemberData = m_PrintDataFamily
                };
            }
            // On the own form, or when print data is not loaded, only SelfTitleData is set, from
            // m_PrintData. It can be null before GetBlock has run.
            return new Model
                {
                    SelfTitleData = m_PrintData
                };
        }

        /// <summary>
        /// The header emits only an HTML marker comment.
        /// </summary>
        public string GetHeader(Print print)
        { 
            string result = string.Empty;

            result += "<!--header TitleList-->\n";

            return result;
        }

        /// <summary>
        /// The footer emits a closing div tag and then a marker comment.
        /// </summary>
        public string GetFooter(Print print)
        {
            string result = string.Empty;

            result += "</div>";

            result += "<!--footer TitleList-->\n";
            return result;
        }

        /// <summary>
        /// Moves the cursor back by replaying blocks from the remembered index. Example: with
        /// m_pervblockIndex 0 and blockIndex 2, tmb is 1. First resets everything, block 0 is
        /// rebuilt, blockIndex becomes 1, the loop ends, and 1 is remembered.
        /// </summary>
        public void Back(Print print)
        {
            int tmb = blockIndex - 1;
            First(print);
            blockIndex = m_pervblockIndex;
            // Each replayed GetBlock call also rebuilds the print data and m_returnModel up to the
            // target block.
            while (blockIndex < tmb)
            {
                GetBlock(print);
                blockIndex++;
            }
            m_pervblockIndex = blockIndex;
        }

        /// <summary>
        /// This section is printed as header text, not as a table.
        /// </summary>
        public bool IsTable()
        {
            return false;
        }


        /// <summary>
        /// Clears the index that Back remembers, so the next Back replays from block 0.
        /// </summary>
        public void ResetCounters()
        {
            m_pervblockIndex = 0;
        }

        public SectionType Section
        {
            get
            {
                return SPO.DataClass.SectionType.Anketa;
            }
        }

        /// <summary>
        /// Returns the Model filled by the group builders, as a single-element array.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print print)
        {
            return new BaseData[]
                           {
                               m_returnModel
                           };
        }

        /// <summary>
        /// Replaces all collected print data with empty records. m_PrintData is no longer null
        /// afterwards, but the next GetBlock at index 0 calls First, which clears it again.
        /// </summary>
        public void ResetPrintData()
        {
            m_PrintData = new TitleList_Data();
            m_PrintDataOnSelf = new TitleList_Data();
            m_PrintDataFamily = new TitleList_Data();
            m_returnModel = new Model();
        }

        /// <summary>
        /// Footnote texts, numbered to match the superscripts printed by GetBlock3.
        /// </summary>
        public Note[] GetNotes()
        {
            return new Note[]
                       {
                           new Note()
                               {
                                   Number = 1,
                                   Message =
                                       "Заполняется собственноручно или с использованием специализированного программного обеспечения в порядке, установленном нормативными правовыми актами Российской Федерации."
                               },
                           new Note()
                               {
                                   Number = 2,
                                   Message =
                                       "Сведения представляются лицом, замещающим должность, осуществление полномочий по которой влечет за собой обязанность представлять такие сведения (гражданином, претендующим на замещение такой должности), отдельно на себя, на супругу (супруга) и на каждого несовершеннолетнего ребенка."
                               }
                       };
        }

        /// <summary>
        /// This section prints no signature block.
        /// </summary>
        public bool IsSignature
        {
            get { return false; }
        }
        
        /// <summary>
        /// The section counts as modified when the base flag or any of the nine child view models
        /// says so. The null checks keep the getter working while some children are still unset.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed || 
                (personalInfoViewModel != null && personalInfoViewModel.IsModifed) || 
                (passportInfoDataViewModel != null && passportInfoDataViewModel.IsModifed) || 
                (placeWorkDataViewModel != null && placeWorkDataViewModel.IsModifed) || 
                (helpAvailableDataViewModel != null && helpAvailableDataViewModel.IsModifed) ||
                (permanentAddressSystemDataViewModel != null && permanentAddressSystemDataViewModel.IsModifed) ||
                (temporaryAddressSystemDataViewModel != null && temporaryAddressSystemDataViewModel.IsModifed) ||
                (actialAddressSystemDataViewModel != null && actialAddressSystemDataViewModel.IsModifed) ||
                (additionalInformationViewModel != null && additionalInformationViewModel.IsModifed) ||
                (titleListHeaderViewModel != null && titleListHeaderViewModel.IsModifed);
            }
            // Setting pushes the same value to the base and to every existing child. For example,
            // false clears all ten flags, so the getter then returns false.
            set
            {
                base.IsModifed = value;
                if (personalInfoViewModel != null) personalInfoViewModel.IsModifed = value;
                if (passportInfoDataViewModel != null) passportInfoDataViewModel.IsModifed = value;
                if (placeWorkDataViewModel != null) placeWorkDataViewModel.IsModifed = value;
                if (helpAvailableDataViewModel != null) helpAvailableDataViewModel.IsModifed = value;

                if (permanentAddressSystemDataViewModel != null) permanentAddressSystemDataViewModel.IsModifed = value;
                if (temporaryAddressSystemDataViewModel != null) temporaryAddressSystemDataViewModel.IsModifed = value;
                if (actialAddressSystemDataViewModel != null) actialAddressSystemDataViewModel.IsModifed = value;

                if (additionalInformationViewModel != null) additionalInformationViewModel.IsModifed = value;

                if (titleListHeaderViewModel != null) titleListHeaderViewModel.IsModifed = value;
            }
        }

        /// <summary>
        /// Holds a value only while a help window is open.
        /// </summary>
        private TitleListMethodWindow HelpWindow
        { get; set; }

        /// <summary>
        /// Opens at most one help window. Further commands while it is open do nothing.
        /// </summary>
        public override void OnOpenHelpCommand(object paremeter)
        {
            if (HelpWindow == null)
            {
                HelpWindow = new TitleListMethodWindow();
                HelpWindow.Closed += Help_Closed;
                HelpWindow.Show();
            }
        }

        /// <summary>
        /// Clearing the reference on close lets the next help command open a new window.
        /// </summary>
        void Help_Closed(object sender, EventArgs e)
        {
            HelpWindow = null;
        }

        /// <summary>
        /// Toggle: everything collapses only when the address title and all five child sections are
        /// expanded. Any collapsed section makes the call expand everything.
        /// </summary>
        protected override void ExpandAll()
        {
            if (IsExpandedAddressTitle && personalInfoViewModel.IsExpanded && passportInfoDataViewModel.IsExpanded
                && placeWorkDataViewModel.IsExpanded && helpAvailableDataViewModel.IsExpanded && additionalInformationViewModel.IsExpanded)
            {
                IsExpandedAddressTitle = false;
                personalInfoViewModel.IsExpanded = false;
                passportInfoDataViewModel.IsExpanded = false;
                helpAvailableDataViewModel.IsExpanded = false;
                placeWorkDataViewModel.IsExpanded = false;
                additionalInformationViewModel.IsExpanded = false;
            }
            else
            {
                IsExpandedAddressTitle = true;
                personalInfoViewModel.IsExpanded = true;
                passportInfoDataViewModel.IsExpanded = true;
                helpAvailableDataViewModel.IsExpanded = true;
                placeWorkDataViewModel.IsExpanded = true;
                additionalInformationViewModel.IsExpanded = true;
            }
        }

        /// <summary>
        /// Exposes the print cursor through the block-index interface. It is read-only, and only
        /// First, Next and Back move it.
        /// </summary>
        public int BlockIndex
        {
            get { return blockIndex; }
        }
    }
}

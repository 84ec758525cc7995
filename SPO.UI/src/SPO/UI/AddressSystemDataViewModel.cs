/*
 * Binds one AddressSystemData record to an address form with three parts: a country box with
 * delayed, filtered suggestions; a chain of combo boxes that walks the FIAS address hierarchy; and
 * free-text fields for house, building, apartment, index, plot, object number and additional info.
 * The constructor fills the country list, defaults the country, builds the combo chain from the
 * record's ReferenceId and applies the country rule once. Picking or clearing a combo rewrites
 * ReferenceId and then trims or rebuilds the chain. A non-default country disables the hierarchy
 * and detail controls and can make additional info required. Buffered enable flags restore the
 * caller's settings when the default country returns.
 */
using SPO.Core;
using SPO.DataClass;
using SPO.UI.TableViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace SPO.UI
{
    /// <summary>
    /// Item comes from the base class and is the edited AddressSystemData. Address returns the same
    /// object, so writes through either name land on one record. Validate, IsModifed and
    /// NotifyPropertyChanged also come from the base.
    /// </summary>
    internal class AddressSystemDataViewModel : ViewModelBaseGeneric<AddressSystemData>
    {
        #region Properties

        /// <summary>
        /// Коллекция для ViewModel для выбора адреса
        /// </summary>
        private ObservableCollection<AddressComboBoxViewModel> _AddressCollections;

        /// <summary>
        /// Exposed as TextChangedCountryCommand. Each execution only starts countryTimer, so the
        /// country filter runs from the timer rather than directly from the text change.
        /// </summary>
        private ControlLibraryGreen.RelayCommand textChangedCountryCommand;
        /// <summary>
        /// Each instance has its own timer, created in its constructor. The Elapsed handler runs
        /// on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer countryTimer;

        #endregion

        #region ctor

        /// <summary>
        /// Must run before FillAddressCollections, which adds to _AddressCollections without
        /// creating it. It also loads the country list and sets the fixed Russian field captions.
        /// </summary>
        private void InitializeCollections()
        {
            FillCountryCollection();
            _AddressCollections = new ObservableCollection<AddressComboBoxViewModel>();

            #region заголовки элементов адреса
            CaptionHouseNumber = "Дом(владение)";
            CaptionBuildingNumber = "Корпус(строение)";
            CaptionApartment = "Квартира";
            CaptionIndex = "Индекс";
            CaptionAreaNumber = "№ участка (владение)";
            CaptionObjectNumber = "Номер объекта";
            CaptionAdditionalInfo = "Дополнение или другой формат адреса";
            #endregion

        }

        /// <summary>
        /// These hold the last values written through the matching Is...Enabled setters.
        /// CountryBlock ANDs them with visibility and the country rule when it writes Item's flags,
        /// so a field the caller disabled stays disabled after the default country re-enables the
        /// rest. Index and building number have no buffer, and CountryBlock does not touch their
        /// Item flags.
        /// </summary>
        bool bufferIsApartmentEnabled = true;
        bool bufferIsHouseNumberEnabled = true;
        bool bufferIsObjectNumberEnabled = true;
        bool bufferIsAreaNumberEnabled = true;
        bool bufferIsAdditionalInfoEnabled = true;

        /// <summary>
        /// Help text for the form, in Russian. It repeats the additional-info caption literally, so
        /// a change to CaptionAdditionalInfo in InitializeCollections needs the same change here.
        /// </summary>
        private string _desc = "Адрес регистрации указывается по состоянию на дату представления справки, на основании записи в паспорте или ином документе, подтверждающем регистрацию по месту жительства\r\n" +
                               "Адрес временной регистрации(если есть) указывается в скобках. Если нет постоянной регистрации, указывается временная (по паспорту). Если служащий (работник), член его семьи не проживает по адресу регистрации, в скобках указывается адрес фактического проживания.\r\n" +
                               "Если нужного элемента адреса нет в справочнике адресов (например, нет нужной улицы), данные сведения следует указать в поле \"" + "Дополнение или другой формат адреса" + "\".";

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="_address"></param>
        public AddressSystemDataViewModel(AddressSystemData _address)
            : base(_address, null)
        {
            #region actions

            textChangedCountryCommand = new ControlLibraryGreen.RelayCommand(OnTextChangedCountryCommand);

            // With AutoReset false, each Start produces a single Elapsed call 1500 ms later rather
            // than a repeating tick.
            countryTimer = new System.Timers.Timer(1500);
            countryTimer.Elapsed += countryTimerElapsed;
            countryTimer.AutoReset = false;
            #endregion


            // Creates _AddressCollections, so it has to come before the FillAddressCollections
            // call at the end of the constructor.
            InitializeCollections();

            #region default show values

            // IsCountryVisible is still false here, so the CheckCountry call inside the IsEnabled
            // setter returns without blocking anything. The effective country check happens at the
            // end of FillAddressCollections.
            IsEnabled = true;

            IsCountryVisible = true;
            IsApartmentVisible = true;
            IsAreaNumberVisible = true;
            IsBuildingNumberVisible = true;
            IsAdditionalInfoVisible = true;
            IsHouseNumberVisible = true;

            IsIndexVisible = true;
            IsObjectNumberVisible = true;
            // These setters also store the buffer values that CountryBlock reads, so they must be
            // set before FillAddressCollections applies the country rule.
            IsHouseNumberEnabled = true;
            IsAreaNumberEnabled = true;
            IsObjectNumberEnabled = true;
            IsApartmentEnabled = true;

            IsDescriprionVisible = true;
            #endregion

            #region default empty check
            // The collection is still empty at this point, so this only stores the flag that
            // FillAddressCollections copies into the lower-level and trailing boxes it creates.
            IsAddressCollectionsEmptyCheck = false;
            #endregion

            // Starts as not required. CountryBlock turns it on when the first country check finds
            // a non-default country and additional info is visible.
            Item.IsDopInfoRequired = false;


            // Created before FillAddressCollections. Its final CheckCountry call is the same
            // routine this command runs.
            countrySelectionChanged = new ControlLibraryGreen.RelayCommand(CheckCountry);
            

            // An empty country reads as an empty string, which does not equal the default, so
            // CheckCountry would block the hierarchy. Writing the default first prevents that on a
            // new record.
            if (string.IsNullOrEmpty(Item.Country))
            {
                Item.Country = Globals.Countries.DefaultCountry;
            }


            // Builds the combo chain for the existing ReferenceId and ends with CheckCountry,
            // which sets the enabled state of the boxes just built.
            FillAddressCollections();
        }

        /// <summary>
        /// Points the record back at this view model and rebuilds its list of data-to-view property
        /// pairs, each written as dataName@viewName. Clearing first keeps repeated calls from
        /// accumulating duplicate entries. Country has no pair in this list.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("AdditionalInfo@AddressAdditionalInfo");
            Item.DataVSViewProps.Add("AreaNumber@AddressAreaNumber");
            Item.DataVSViewProps.Add("BuildingNumber@AddressBuildingNumber");
            Item.DataVSViewProps.Add("Apartment@AddressApartment");
            Item.DataVSViewProps.Add("HouseNumber@AddressHouseNumber");
            Item.DataVSViewProps.Add("Index@AddressIndex");
            Item.DataVSViewProps.Add("ObjectNumber@AddressObjectNumber");
        }


        #endregion

        #region AddressCollections

        /// <summary>
        /// Коллекция viewmodel для комбобокса данных по адресу
        /// из структуры БД, с которой работает view
        /// </summary>
        public ObservableCollection<AddressComboBoxViewModel> AddressCollections
        {
            get { return _AddressCollections; }
            private set
            {
                // The setter is private and raises no notification. After construction the same
                // collection instance is kept and changed in place, so a bound view sees Add,
                // Remove and Clear through the collection's own events.
                _AddressCollections = value;
            }
        }

        #endregion

        #region Страптановки для отображения
        /// <summary>
        /// коллекция доступных для текущего режима работы стран
        /// в режиме работы с одной страной вернтся только Россвия
        /// </summary>
        private IEnumerable<string> countryCollection;
        public IEnumerable<string> CountryCollection
        {
            get { return countryCollection; }
            set
            {
                // Notifies only when a different collection instance is assigned.
                // countryTimerElapsed writes the backing field directly and notifies
                // unconditionally.
                if (countryCollection != value)
                {
                    countryCollection = value;
                    NotifyPropertyChanged(nameof(CountryCollection));
                }
            }
        }
        /// <summary>
        /// данные о странах в списке
        /// </summary>
        private void FillCountryCollection()
        {
            // Resets the suggestions to the full list in Globals.Countries, the same object that
            // supplies DefaultCountry.
            CountryCollection =  Globals.Countries;
        }
        #endregion

        #region Данные

        /// <summary>
        /// Данные для ViewModel
        /// на основании ID заполняем ViewModels
        /// для комбобоксов
        /// </summary>
        private void FillAddressCollections()
        {
            // With a stored reference, this builds one box per element that GetAllParents returns,
            // then an empty trailing box if the referenced element has children. Without a
            // reference it adds only one root-level box. For example, a chain A, B, C gives boxes
            // listing the roots with A selected, A's children with B, and B's children with C. A
            // fourth, empty box listing the referenced element's children follows if there are
            // any.
            if (Address.ReferenceId != Guid.Empty)
            {

                // l[0] is read without a count check, so a non-empty ReferenceId must yield at
                // least one chain element.
                var l = Globals.FIASList.GetAllParents(Address.ReferenceId).ToList();
                var itm = new AddressComboBoxViewModel();
                // The first level always lists the root elements, the children of Guid.Empty,
                // whatever the chain holds.
                itm.FiasItems = Globals.FIASList.GetChildren(Guid.Empty).ToList();
                itm.Text = l[0].MapPrefix(false);
                itm.SelectedItem = l[0];

                _AddressCollections.Add(itm);

                // Every box built in this method gets both handlers, so a change at any level
                // reaches the selection and clear logic below.
                _AddressCollections[0].OnClear += new AddressComboBoxViewModel.Clear(AddressControlViewModel_OnClear);
                _AddressCollections[0].OnSelectionChanged +=
                    new AddressComboBoxViewModel.SelectionChanged(AddressControlViewModel_OnSelectionChanged);


                if (l.Count > 1)
                {
                    for (int x = 1; x < l.Count; x++)
                    {
                        itm = new AddressComboBoxViewModel();
                        // Level x lists the children of the element chosen one level above and
                        // preselects the chain's element x.
                        itm.FiasItems = Globals.FIASList.GetChildren(l[x - 1].ID).ToList();
                        itm.Text = l[x].MapPrefix(false);
                        itm.SelectedItem = l[x];
                        // Lower-level boxes take the current empty-check flag, which keeps them
                        // consistent with IsAddressCollectionsEmptyCheck.
                        itm.IsEmptyCheck = isAddressCollectionsEmptyCheck;
                        _AddressCollections.Add(itm);

                        _AddressCollections[x].OnClear += new AddressComboBoxViewModel.Clear(AddressControlViewModel_OnClear);
                        _AddressCollections[x].OnSelectionChanged +=
                            new AddressComboBoxViewModel.SelectionChanged(AddressControlViewModel_OnSelectionChanged);
                    }
                }
                // Offers the next level down. An unselected box is appended only when the
                // referenced element has children, so a leaf element ends the chain.
                var l1 = Globals.FIASList.GetChildren(Address.ReferenceId).ToList();
                if (l1 != null && l1.Count != 0)
                {
                    _AddressCollections.Add(new AddressComboBoxViewModel());

                    var i = _AddressCollections.Count - 1;
                    _AddressCollections[i].FiasItems = l1;
                    _AddressCollections[i].Text = "Элемент адреса";
                    _AddressCollections[i].IsEmptyCheck = isAddressCollectionsEmptyCheck;

                    _AddressCollections[i].OnClear += new AddressComboBoxViewModel.Clear(AddressControlViewModel_OnClear);
                    _AddressCollections[i].OnSelectionChanged += new AddressComboBoxViewModel.SelectionChanged(AddressControlViewModel_OnSelectionChanged);
                }
            }
            else
            {
                // Without a reference, the chain starts over with a single unselected box of root
                // elements. If the root list is empty, no box is added.
                var l = Globals.FIASList.GetChildren(Guid.Empty).ToList();
                if (l != null && l.Count != 0)
                {
                    _AddressCollections.Add(new AddressComboBoxViewModel());

                    var i = _AddressCollections.Count - 1;
                    _AddressCollections[i].FiasItems = l;
                    _AddressCollections[i].Text = "Элемент адреса";
                    _AddressCollections[i].IsEmptyCheck = isAddressCollectionsEmptyCheck;

                    _AddressCollections[i].OnClear += new AddressComboBoxViewModel.Clear(AddressControlViewModel_OnClear);
                    _AddressCollections[i].OnSelectionChanged += new AddressComboBoxViewModel.SelectionChanged(AddressControlViewModel_OnSelectionChanged);
                }
            }

            // Runs after every rebuild so the new boxes get the enabled state that matches the
            // current country.
            CheckCountry();
        }


        /// <summary>
        /// privat for block recursion events
        /// </summary>
        private bool isEventHandled;


        /// <summary>
        /// EVENTS
        /// при изменени состояния выбора комбобокса
        /// перегенериуется модель комбобокса адреса
        /// с последующей перегенерацией коллекций (рекурсия)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="itm"></param>
        void AddressControlViewModel_OnSelectionChanged(AddressComboBoxViewModel sender, FIASItem itm)
        {
            // Guards against re-entry. Building boxes inside FillAddressCollections may raise
            // selection events again, and the flag makes such nested calls skip the chain logic
            // and only set IsModifed.
            if (!isEventHandled)
            {
                isEventHandled = true;

                // Gives the position of the changed box in the chain, which is used to find the
                // level above when the box is emptied.
                var _curAdrPrt = _AddressCollections.IndexOf(sender);

                //если выбран пустой элемент
                if (itm == null)
                {
                    // Emptying box n makes the element selected in box n-1 the reference and
                    // removes every box after n. Emptying the first box clears the reference to
                    // Guid.Empty. For example, with four boxes, emptying index 1 sets ReferenceId
                    // to box 0's selection and removes boxes 3 and 2, keeping the emptied box 1
                    // for a new pick.
                    if (_curAdrPrt > 0)
                        Address.ReferenceId = _AddressCollections[_curAdrPrt - 1].SelectedItem.ID;
                    else
                        Address.ReferenceId = System.Guid.Empty;

                    if (_curAdrPrt < _AddressCollections.Count - 1)
                    {
                        for (int i = _AddressCollections.Count - 1; i > _curAdrPrt; i--)
                        {
                            _AddressCollections.Remove(_AddressCollections[i]);
                        }
                    }
                }
                else if (Address.ReferenceId != itm.ID) //если выбрано новое значение
                {
                    // A new pick replaces the reference, and the whole chain is rebuilt from it so
                    // the lower levels and the trailing box match the new element. Picking the
                    // element already referenced changes nothing in the chain.
                    Address.ReferenceId = itm.ID;
                    _AddressCollections.Clear();
                    FillAddressCollections();
                }

                // Reset after the rebuild so the next user change is handled again.
                isEventHandled = false;

            }

            // This sits outside the guard, so nested events also mark the record as modified.
            IsModifed = true;
        }

        /// <summary>
        /// Trims the chain the same way as an emptied selection, but without the re-entry guard.
        /// The reference moves to the previous box's selection, or to Guid.Empty for the first box,
        /// and all boxes after the cleared one are removed; for the last box the loop removes
        /// nothing.
        /// </summary>
        void AddressControlViewModel_OnClear(AddressComboBoxViewModel sender)
        {
            var _curAdrPrt = _AddressCollections.IndexOf(sender);
            if (_curAdrPrt > 0)
                Address.ReferenceId = _AddressCollections[_curAdrPrt - 1].SelectedItem.ID;
            else
                Address.ReferenceId = System.Guid.Empty;

            for (int i = _AddressCollections.Count - 1; i > _curAdrPrt; i--)
            {
                _AddressCollections.Remove(_AddressCollections[i]);
            }

            IsModifed = true;
        }

        #endregion

        #region Страна

        #region Страна и блокировка полей

        /// <summary>
        /// Applies the country rule only while the country field is shown. The default country
        /// unblocks the hierarchy and detail fields, and any other value, including an empty one,
        /// blocks them. Validate then refreshes the error state for the new requirements.
        /// </summary>
        private void CheckCountry()
        {
            if (IsCountryVisible)
            {
                if (AddressCountry == Globals.Countries.DefaultCountry)
                    CountryBlock(false);
                else
                    CountryBlock(true);
                Validate();
            }
        }

        private void CountryBlock(bool value)
        {
            // A value of true means blocked, so every hierarchy box is disabled.
            foreach (var item in _AddressCollections)
            {
                item.IsEnabled = !value;
            }
            // Each control flag takes !value, and the matching Item flag also needs the field
            // visible and its buffered enable set. For example, with apartment visible, buffer
            // true and a foreign country, both IsApartmentControlEnabled and
            // Item.IsApartmentEnabled become false. Switching back to the default country makes
            // both true again.
            IsApartmentControlEnabled = !value;
            Item.IsApartmentEnabled = IsApartmentVisible && bufferIsApartmentEnabled && !value;
            IsAreaNumberControlEnabled = !value;
            Item.IsAreaNumberEnabled = IsAreaNumberVisible && bufferIsAreaNumberEnabled && !value;

            IsBuildingNumberControlEnabled = !value;

            IsHouseNumberControlEnabled = !value;
            Item.IsHouseNumberEnabled = IsHouseNumberVisible && bufferIsHouseNumberEnabled && !value;

            IsIndexControlEnabled = !value;
            IsObjectNumberControlEnabled = !value;
            Item.IsObjectNumberEnabled = IsObjectNumberVisible && bufferIsObjectNumberEnabled && !value;
            // Additional info becomes required exactly when the country is blocked, and only if
            // the field is visible and its buffered flag is set. In every other case it is set to
            // not required.
            Item.IsDopInfoRequired = (isAdditionalInfoVisible && bufferIsAdditionalInfoEnabled) ? value : false;
            // Raised so bindings to the combo boxes re-read their enabled state after the loop.
            NotifyPropertyChanged(nameof(AddressCollections));
        }

        /// <summary>
        /// Reading returns true only when every control is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // True only when all eight control flags are true. A single disabled control makes
                // the whole form read as disabled.
                return IsAdditionalInfoControlEnabled &&
                        IsApartmentControlEnabled &&
                        IsAreaNumberControlEnabled &&
                        IsBuildingNumberControlEnabled &&
                        IsCountryControlEnabled &&
                        IsHouseNumberControlEnabled &&
                        IsIndexControlEnabled &&
                        IsObjectNumberControlEnabled;
            }
            set
            {
                // Writes all eight control flags and then calls CheckCountry. When the country
                // field is shown, CountryBlock rewrites six of them from the country rule, so only
                // the additional-info and country flags are sure to keep value.
                IsAdditionalInfoControlEnabled = value;
                IsApartmentControlEnabled = value;
                IsAreaNumberControlEnabled = value;
                IsBuildingNumberControlEnabled = value;
                IsCountryControlEnabled = value;
                IsHouseNumberControlEnabled = value;
                IsIndexControlEnabled = value;
                IsObjectNumberControlEnabled = value;
                CheckCountry();
            }
        }

        private ControlLibraryGreen.RelayCommand countrySelectionChanged;

        /// <summary>
        /// The AddressCountry setter does not call CheckCountry. Blocking therefore follows a
        /// country change only when this command runs.
        /// </summary>
        public ControlLibraryGreen.RelayCommand CountrySelectionChanged
        {
            get
            {
                return countrySelectionChanged;
            }
        }

        public string Description
        {
            get { return _desc; }
            set
            {
                // Assigns and notifies even when the same text is set again.
                _desc = value;
                NotifyPropertyChanged(nameof(Description));
            }
        }

        private bool _isDescriprionVisible { get; set; }

        public bool IsDescriprionVisible
        {
            get { return _isDescriprionVisible; }
            set
            {
                _isDescriprionVisible = value;
                NotifyPropertyChanged(nameof(IsDescriprionVisible));
            }
        }
        #endregion

        #region DATA

        public AddressSystemData Address
        {
            // Replacing the record does not rebuild the combo chain or reapply the country block.
            // Both keep showing the previous record until a selection change or CheckCountry runs.
            get { return Item; }
            set
            {
                Item = value;
                NotifyPropertyChanged(nameof(Address));
                IsModifed = true;
            }
        }

        #endregion

        #region Country property

        /// <summary>
        /// Raised by the AddressCountry setter after every assignment, whether the text was
        /// accepted or cleared.
        /// </summary>
        private event Action countryChanged;
        public event Action OnCountryChanged
        {
            add { countryChanged += value; }
            remove { countryChanged -= value; }
        }

        public string AddressCountry
        {
            get
            {
                // A null country is shown as an empty string, which is also the value the timer
                // filter receives.
                return Item.Country ?? string.Empty;
            }
            set
            {
                // Text that is blank, or that FuncDirs.FindFiltredText matches to no country,
                // stores null and restores the full suggestion list. Text with at least one match
                // is stored exactly as typed, not replaced by the matched entry.
                if (string.IsNullOrWhiteSpace(value) ||
                   FuncDirs.FindFiltredText(Globals.Countries, value).Count() <= 0)
                {
                    Item.Country = null;
                    CountryCollection = Globals.Countries;
                }
                else if (value != null)
                {
                    Item.Country = value;
                }
                NotifyPropertyChanged(nameof(AddressCountry));

                // Handlers added through OnCountryChanged run synchronously here, before IsModifed
                // is set.
                if (countryChanged != null)
                    countryChanged();

                IsModifed = true;
            }
        }

        public ControlLibraryGreen.RelayCommand TextChangedCountryCommand
        {
            get
            {
                return textChangedCountryCommand;
            }
        }
        /// <summary>
        /// Only starts the timer; the filtering itself happens in countryTimerElapsed.
        /// </summary>
        private void OnTextChangedCountryCommand()
        {
            countryTimer.Start();
        }




        void countryTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Filters Globals.Countries by the current AddressCountry on a task. The continuation
            // then publishes the result and opens the suggestion drop-down if anything matched.
            System.Threading.Tasks.Task.Factory.StartNew(() => FuncDirs.FindFiltredText(Globals.Countries, AddressCountry)).ContinueWith(t =>
            {
                // Writes the backing field, which bypasses the setter's reference check, so the
                // notification on the next line is always raised.
                countryCollection = t.Result;
                NotifyPropertyChanged(nameof(CountryCollection));
                if (this.countryCollection != null && this.countryCollection.Count() > 0)
                {
                    // The drop-down is opened only when matches exist. An empty result leaves
                    // IsShowDropDownCountry as it was.
                    IsShowDropDownCountry = true;
                }
            });
        }

        private bool isShowDropDownCountry;
        public bool IsShowDropDownCountry
        {
            get
            {
                return isShowDropDownCountry;
            }
            set
            {
                // Notifies only on a real change, so repeated opens from the timer raise nothing
                // extra.
                if (isShowDropDownCountry != value)
                {
                    isShowDropDownCountry = value;
                    NotifyPropertyChanged(nameof(IsShowDropDownCountry));
                }
            }
        }


        #endregion
        #region AdditionalInfo property
        /// <summary>
        /// A null value in the record is shown as empty. Every set writes the record, notifies,
        /// runs Validate so the error properties below reflect the new text, and marks the record
        /// modified. The other address text fields follow the same pattern.
        /// </summary>
        public string AddressAdditionalInfo
        {
            get
            {
                return Item.AdditionalInfo ?? string.Empty;
            }
            set
            {
                Item.AdditionalInfo = value;
                NotifyPropertyChanged(nameof(AddressAdditionalInfo));
                Validate();

                IsModifed = true;
            }
        }

        public bool IsShowErrorUnfilledAddressAdditionalInfo
        {
            get
            {
                // Reads the error type that Validate left on the record. It is true only for
                // NotFilled, so other error kinds do not turn on the unfilled marker.
                return Item.AdditionalInfo_errorType == ErrorType.NotFilled;
            }
        }
        public string ErrorMessageAddressAdditionalInfo
        {
            get
            {
                // Returns the message stored on the record by validation. It may be null when
                // there is no error.
                return Item.AdditionalInfo_errorMessage;
            }
        }
        #endregion
        #region Apartment property
        /// <summary>
        /// Uses the same set pattern as AddressAdditionalInfo: record, notification, Validate, then
        /// the modified flag.
        /// </summary>
        public string AddressApartment
        {
            get
            {
                return Item.Apartment ?? string.Empty;
            }
            set
            {
                Item.Apartment = value;
                NotifyPropertyChanged(nameof(AddressApartment));
                Validate();

                IsModifed = true;
            }
        }

        public bool IsShowErrorUnfilledAddressApartment
        {
            get
            {
                return Item.Apartment_errorType == ErrorType.NotFilled;
            }
        }
        public string ErrorMessageAddressApartment
        {
            get
            {
                return Item.Apartment_errorMessage;
            }
        }
        #endregion

        #region AreaNumber property
        /// <summary>
        /// Same pattern. Its enabled state is also driven by CountryBlock through
        /// Item.IsAreaNumberEnabled.
        /// </summary>
        public string AddressAreaNumber
        {
            get
            {
                return Item.AreaNumber ?? string.Empty;
            }
            set
            {
                Item.AreaNumber = value;
                NotifyPropertyChanged(nameof(AddressAreaNumber));
                Validate();

                IsModifed = true;
            }
        }

        public bool IsShowErrorUnfilledAddressAreaNumber
        {
            get
            {
                return Item.AreaNumber_errorType == ErrorType.NotFilled;
            }
        }
        public string ErrorMessageAddressAreaNumber
        {
            get
            {
                return Item.AreaNumber_errorMessage;
            }
        }
        #endregion

        #region BuildingNumber property
        /// <summary>
        /// Same pattern. Building number has no buffered enable flag, so CountryBlock changes only
        /// its control flag.
        /// </summary>
        public string AddressBuildingNumber
        {
            get
            {
                return Item.BuildingNumber ?? string.Empty;
            }
            set
            {
                Item.BuildingNumber = value;
                NotifyPropertyChanged(nameof(AddressBuildingNumber));
                Validate();

                IsModifed = true;
            }
        }

        public bool IsShowErrorUnfilledAddressBuildingNumber
        {
            get
            {
                return Item.BuildingNumber_errorType == ErrorType.NotFilled;
            }
        }
        public string ErrorMessageAddressBuildingNumber
        {
            get
            {
                return Item.BuildingNumber_errorMessage;
            }
        }
        #endregion

        #region HouseNumber property
        /// <summary>
        /// Same pattern, with the house-number enable flag buffered for CountryBlock.
        /// </summary>
        public string AddressHouseNumber
        {
            get
            {
                return Item.HouseNumber ?? string.Empty;
            }
            set
            {
                Item.HouseNumber = value;
                NotifyPropertyChanged(nameof(AddressHouseNumber));
                Validate();

                IsModifed = true;
            }
        }

        public bool IsShowErrorUnfilledAddressHouseNumber
        {
            get
            {
                return Item.HouseNumber_errorType == ErrorType.NotFilled;
            }
        }
        public string ErrorMessageAddressHouseNumber
        {
            get
            {
                return Item.HouseNumber_errorMessage;
            }
        }
        #endregion

        #region Index property
        /// <summary>
        /// Same pattern. CountryBlock changes only IsIndexControlEnabled for this field and leaves
        /// the record's index flag as set.
        /// </summary>
        public string AddressIndex
        {
            get
            {
                return Item.Index ?? string.Empty;
            }
            set
            {
                Item.Index = value;
                NotifyPropertyChanged(nameof(AddressIndex));
                Validate();

                IsModifed = true;
            }
        }

        public bool IsShowErrorUnfilledAddressIndex
        {
            get
            {
                return Item.Index_errorType == ErrorType.NotFilled;
            }
        }
        public string ErrorMessageAddressIndex
        {
            get
            {
                return Item.Index_errorMessage;
            }
        }
        #endregion

        #region ObjectNumber property
        /// <summary>
        /// Same pattern, with the object-number enable flag buffered for CountryBlock.
        /// </summary>
        public string AddressObjectNumber
        {
            get
            {
                return Item.ObjectNumber ?? string.Empty;
            }
            set
            {
                Item.ObjectNumber = value;
                NotifyPropertyChanged(nameof(AddressObjectNumber));
                Validate();

                IsModifed = true;
            }
        }

        public bool IsShowErrorUnfilledAddressObjectNumber
        {
            get
            {
                return Item.ObjectNumber_errorType == ErrorType.NotFilled;
            }
        }
        public string ErrorMessageAddressObjectNumber
        {
            get
            {
                return Item.ObjectNumber_errorMessage;
            }
        }
        #endregion

        #endregion

        #region Отображение для разрешения оставлять пустым
        #region Country

        public bool IsCountryEnabled
        {
            get
            {
                // True whenever the record holds a country. AddressCountry stores null for blank
                // or unmatched text, which makes this false.
                return Address.Country != null;
            }
        }

        #region ObjectNumber

        /// <summary>
        /// Writes both the record flag and the buffer CountryBlock reads, so the caller's choice
        /// survives a switch to a foreign country and back. Reading returns the record flag, which
        /// CountryBlock may have cleared.
        /// </summary>
        public bool IsObjectNumberEnabled
        {
            get
            {
                return Address.IsObjectNumberEnabled;
            }
            set
            {
                Address.IsObjectNumberEnabled = value;
                bufferIsObjectNumberEnabled = value;
            }
        }

        #endregion

        #region Index

        /// <summary>
        /// No buffer and no CountryBlock involvement, so the record flag is exactly what was last
        /// set here.
        /// </summary>
        public bool IsIndexEnabled
        {
            get
            {
                return Address.IsIndexEnabled;
            }
            set
            {
                Address.IsIndexEnabled = value;
            }
        }

        #endregion

        #region HouseNumber

        /// <summary>
        /// Same buffered write as IsObjectNumberEnabled, for the house number.
        /// </summary>
        public bool IsHouseNumberEnabled
        {
            get
            {
                return Address.IsHouseNumberEnabled;
            }
            set
            {
                Address.IsHouseNumberEnabled = value;
                bufferIsHouseNumberEnabled = value;

            }
        }

        #endregion

        #region AdditionalInfo

        /// <summary>
        /// Backed by IsDopInfoRequired, so reading reports whether additional info is currently
        /// required, which CountryBlock also sets. Writing also stores the buffer that decides
        /// whether that requirement can be turned on at all.
        /// </summary>
        public bool IsAdditionalInfoEnabled
        {
            get
            {
                return Address.IsDopInfoRequired;
            }
            set
            {
                Address.IsDopInfoRequired = value;
                bufferIsAdditionalInfoEnabled = value;
            }
        }

        #endregion

        #region BuildingNumber

        /// <summary>
        /// Like IsIndexEnabled, this passes straight to the record with no buffer.
        /// </summary>
        public bool IsBuildingNumberEnabled
        {
            get
            {
                return Address.IsBuildingNumberEnabled;
            }
            set
            {
                Address.IsBuildingNumberEnabled = value;
            }
        }

        #endregion

        #region AreaNumber

        /// <summary>
        /// Buffered like IsApartmentEnabled. CountryBlock combines the buffer with
        /// IsAreaNumberVisible and the country rule.
        /// </summary>
        public bool IsAreaNumberEnabled
        {
            get
            {
                return Address.IsAreaNumberEnabled;
            }
            set
            {
                Address.IsAreaNumberEnabled = value;
                bufferIsAreaNumberEnabled = value;
            }
        }

        #endregion

        #region Apartment

        /// <summary>
        /// The buffered value here is what lets Item.IsApartmentEnabled return to true when the
        /// default country is chosen again.
        /// </summary>
        public bool IsApartmentEnabled
        {
            get
            {
                return Address.IsApartmentEnabled;
            }
            set
            {
                Address.IsApartmentEnabled = value;
                bufferIsApartmentEnabled = value;
            }
        }

        #endregion

        #endregion
        #endregion

        #region Visible
        #region Global

        #region IsCountryVisible

        /// <summary>
        /// Устанавливаем состояние видимости элемента адреса Country
        /// </summary>
        bool isCountryVisible { get; set; }

        /// <summary>
        /// Воздвращаем состояние видимости элемента адреса Country
        /// </summary>
        public bool IsCountryVisible
        {
            get { return isCountryVisible; }
            // Gates CheckCountry. While this is false, no country rule is applied and the enabled
            // state stays as last set.
            set
            {
                isCountryVisible = value;
                NotifyPropertyChanged(nameof(IsCountryVisible));
            }
        }

        #endregion

        #region isObjectNumberVisible
        bool isObjectNumberVisible { get; set; }

        /// <summary>
        /// Stored on the record, as are the area number, apartment, building number and house
        /// number visibility flags. Index, country and additional-info visibility live in this view
        /// model. Changing visibility does not rerun CheckCountry, so the record's enable flags
        /// reflect the visibility at the last check.
        /// </summary>
        public bool IsObjectNumberVisible
        {
            get { return Address.IsObjectNumberVisible; }
            set
            {
                Address.IsObjectNumberVisible = value;
                NotifyPropertyChanged(nameof(IsObjectNumberVisible));
            }
        }
        #endregion

        #region IndexVisible
        bool isIndexVisible { get; set; }

        public bool IsIndexVisible
        {
            get { return isIndexVisible; }
            // Kept locally and not read by CountryBlock, so hiding the index does not change any
            // record flag.
            set
            {
                isIndexVisible = value;
                NotifyPropertyChanged(nameof(IsIndexVisible));
            }
        }
        #endregion

        #region isAreaNumberVisible
        bool isAreaNumberVisible { get; set; }

        public bool IsAreaNumberVisible
        {
            get { return Address.IsAreaNumberVisible; }
            // CountryBlock reads this record flag when it computes Item.IsAreaNumberEnabled.
            set
            {
                Address.IsAreaNumberVisible = value;
                NotifyPropertyChanged(nameof(IsAreaNumberVisible));
            }
        }
        #endregion

        #region ApartmentVisible
        bool isApartmentVisible { get; set; }

        public bool IsApartmentVisible
        {
            get { return Address.IsApartmentVisible; }
            set
            {
                Address.IsApartmentVisible = value;
                NotifyPropertyChanged(nameof(IsApartmentVisible));
            }
        }
        #endregion

        #region isBuildingNumberVisible
        bool isBuildingNumberVisible { get; set; }

        public bool IsBuildingNumberVisible
        {
            get { return Address.IsBuildingNumberVisible; }
            set
            {
                Address.IsBuildingNumberVisible = value;
                NotifyPropertyChanged(nameof(IsBuildingNumberVisible));
            }
        }
        #endregion

        #region HouseNumberVisible
        bool isHouseNumberVisible { get; set; }

        public bool IsHouseNumberVisible
        {
            get { return Address.IsHouseNumberVisible; }
            set
            {
                Address.IsHouseNumberVisible = value;
                NotifyPropertyChanged(nameof(IsHouseNumberVisible));
            }
        }
        #endregion

        #region AdditionalInfoVisible
        bool isAdditionalInfoVisible { get; set; }

        public bool IsAdditionalInfoVisible
        {
            get { return isAdditionalInfoVisible; }
            // CountryBlock reads this through its backing property to decide whether additional
            // info may become required.
            set
            {
                isAdditionalInfoVisible = value;
                NotifyPropertyChanged(nameof(IsAdditionalInfoVisible));
            }
        }
        #endregion
        #endregion
        #endregion

        #region Можно редактировать

        #region IsCountryControlEnabled

        /// <summary>
        /// Устанавливаем состояние активности element.IsEnabled элемента адреса Country
        /// </summary>
        bool isCountryControlEnabled { get; set; }

        /// <summary>
        /// Воздвращаем состояние активности element.IsEnabled  элемента адреса Country
        /// </summary>
        public bool IsCountryControlEnabled
        {
            get { return isCountryControlEnabled; }
            // CountryBlock does not touch this flag, so a blocked address leaves the country field
            // as IsEnabled set it.
            set
            {
                isCountryControlEnabled = value;
                NotifyPropertyChanged(nameof(IsCountryControlEnabled));
            }
        }

        #endregion

        #region isObjectNumberControlEnabled
        bool isObjectNumberControlEnabled { get; set; }

        public bool IsObjectNumberControlEnabled
        {
            get { return isObjectNumberControlEnabled; }
            // One of the six control flags that CountryBlock rewrites as the negation of the
            // block.
            set
            {
                isObjectNumberControlEnabled = value;
                NotifyPropertyChanged(nameof(IsObjectNumberControlEnabled));
            }
        }
        #endregion

        #region IndexControlEnabled
        bool isIndexControlEnabled { get; set; }

        public bool IsIndexControlEnabled
        {
            get { return isIndexControlEnabled; }
            set
            {
                isIndexControlEnabled = value;
                NotifyPropertyChanged(nameof(IsIndexControlEnabled));
            }
        }
        #endregion

        #region isAreaNumberControlEnabled
        bool isAreaNumberControlEnabled { get; set; }

        public bool IsAreaNumberControlEnabled
        {
            get { return isAreaNumberControlEnabled; }
            set
            {
                isAreaNumberControlEnabled = value;
                NotifyPropertyChanged(nameof(IsAreaNumberControlEnabled));
            }
        }
        #endregion

        #region ApartmentControlEnabled
        bool isApartmentControlEnabled { get; set; }

        public bool IsApartmentControlEnabled
        {
            get { return isApartmentControlEnabled; }
            set
            {
                isApartmentControlEnabled = value;
                NotifyPropertyChanged(nameof(IsApartmentControlEnabled));
            }
        }
        #endregion

        #region isBuildingNumberControlEnabled
        bool isBuildingNumberControlEnabled { get; set; }

        public bool IsBuildingNumberControlEnabled
        {
            get { return isBuildingNumberControlEnabled; }
            set
            {
                isBuildingNumberControlEnabled = value;
                NotifyPropertyChanged(nameof(IsBuildingNumberControlEnabled));
            }
        }
        #endregion

        #region HouseNumberControlEnabled
        bool isHouseNumberControlEnabled { get; set; }

        public bool IsHouseNumberControlEnabled
        {
            get { return isHouseNumberControlEnabled; }
            set
            {
                isHouseNumberControlEnabled = value;
                NotifyPropertyChanged(nameof(IsHouseNumberControlEnabled));
            }
        }
        #endregion

        #region AdditionalInfoControlEnabled
        bool isAdditionalInfoControlEnabled { get; set; }

        public bool IsAdditionalInfoControlEnabled
        {
            get { return isAdditionalInfoControlEnabled; }
            set
            {
                isAdditionalInfoControlEnabled = value;
                NotifyPropertyChanged(nameof(IsAdditionalInfoControlEnabled));
            }
        }
        #endregion

        #endregion

        #region Может быть пустым

        #region IsCountryEmptyCheck

        /// <summary>
        /// проверяет можно ли оставлять элемент адреса Country пустым
        /// </summary>
        bool isCountryEmptyCheck { get; set; }

        /// <summary>
        /// Описывает, можно ли оставлять элемент адреса Country пустым
        /// </summary>
        public bool IsCountryEmptyCheck
        {
            get { return isCountryEmptyCheck; }
            // Each EmptyCheck flag in this region is a plain notified value for the view, and this
            // class copies none of them into the record.
            set
            {
                isCountryEmptyCheck = value;
                NotifyPropertyChanged(nameof(IsCountryEmptyCheck));
            }
        }

        #endregion

        #region isObjectNumberEmptyCheck
        bool isObjectNumberEmptyCheck { get; set; }

        public bool IsObjectNumberEmptyCheck
        {
            get { return isObjectNumberEmptyCheck; }
            set
            {
                isObjectNumberEmptyCheck = value;
                NotifyPropertyChanged(nameof(IsObjectNumberEmptyCheck));
            }
        }
        #endregion

        #region IndexEmptyCheck
        bool isIndexEmptyCheck { get; set; }

        public bool IsIndexEmptyCheck
        {
            get { return isIndexEmptyCheck; }
            set
            {
                isIndexEmptyCheck = value;
                NotifyPropertyChanged(nameof(IsIndexEmptyCheck));
            }
        }
        #endregion

        #region isAreaNumberEmptyCheck
        bool isAreaNumberEmptyCheck { get; set; }

        public bool IsAreaNumberEmptyCheck
        {
            get { return isAreaNumberEmptyCheck; }
            set
            {
                isAreaNumberEmptyCheck = value;
                NotifyPropertyChanged(nameof(IsAreaNumberEmptyCheck));
            }
        }
        #endregion

        #region ApartmentEmptyCheck
        bool isApartmentEmptyCheck { get; set; }

        public bool IsApartmentEmptyCheck
        {
            get { return isApartmentEmptyCheck; }
            set
            {
                isApartmentEmptyCheck = value;
                NotifyPropertyChanged(nameof(IsApartmentEmptyCheck));
            }
        }
        #endregion

        #region isBuildingEmptyCheck
        bool isBuildingEmptyCheck { get; set; }

        public bool IsBuildingEmptyCheck
        {
            get { return isBuildingEmptyCheck; }
            set
            {
                isBuildingEmptyCheck = value;
                NotifyPropertyChanged(nameof(IsBuildingEmptyCheck));
            }
        }
        #endregion

        #region imageHouseNumberEmptyCheck
        bool isHouseNumberEmptyCheck { get; set; }

        public bool IsHouseNumberEmptyCheck
        {
            get { return isHouseNumberEmptyCheck; }
            set
            {
                isHouseNumberEmptyCheck = value;
                NotifyPropertyChanged(nameof(IsHouseNumberEmptyCheck));
            }
        }
        #endregion

        #region AdditionalInfoEmptyCheck
        bool isAdditionalInfoEmptyCheck { get; set; }

        public bool IsAdditionalInfoEmptyCheck
        {
            get { return isAdditionalInfoEmptyCheck; }
            set
            {
                isAdditionalInfoEmptyCheck = value;
                NotifyPropertyChanged(nameof(IsAdditionalInfoEmptyCheck));
            }
        }
        #endregion
        #region AddressCollectionsEmptyCheck
        bool isAddressCollectionsEmptyCheck { get; set; }

        /// <summary>
        /// Возвр. или устанавл. можно ли элементы коллекции элементов адреса оставлять пустыми
        /// </summary>
        public bool IsAddressCollectionsEmptyCheck
        {
            get { return isAddressCollectionsEmptyCheck; }
            // Pushes the value into every existing combo box. FillAddressCollections copies the
            // stored flag into the lower-level and trailing boxes it builds later. No change
            // notification is raised for this property itself.
            set
            {
                isAddressCollectionsEmptyCheck = value;
                foreach (var item in AddressCollections)
                {
                    item.IsEmptyCheck = value;
                }
            }
        }
        #endregion
        #endregion

        #region Error captions

        /// <summary>
        /// The captions are plain auto-properties set once in InitializeCollections. Later
        /// assignments raise no change notification.
        /// </summary>
        public string CaptionObjectNumber { get; set; }

        public string CaptionIndex { get; set; }

        public string CaptionAreaNumber { get; set; }

        public string CaptionApartment { get; set; }

        public string CaptionBuildingNumber { get; set; }

        public string CaptionHouseNumber { get; set; }

        public string CaptionAdditionalInfo { get; set; }

        #endregion
    }
}

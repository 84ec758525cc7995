namespace RALVOTRO.UI
{
    using RALVOTRO.DataClass;
    using RALVOTRO.ControlLibraryGreen;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// ViewModel с основными данными об имуществе
    /// </summary>
    public class PropertyInformationDataViewModel : ViewModelBaseGeneric<PropertyInformationData>
    {

        #region Конструкторы

        public PropertyInformationDataViewModel(PropertyInformationData propertyInformationData)
            : base(propertyInformationData)
        {
            if (propertyInformationData == null)
                throw new ArgumentNullException("PropertyInformationDataViewModel.PropertyInformationData not to be null");

            // Types come from the ORE data set. The kind list stays empty until SelectView picks
            // one for the current type.
            this.SourceType = Globals.DataSetSprs.ORE;
            this.SourceView = null;

            //Сведения о недвижимом имуществе
            this.realtyAddressMatchTypesViewModel = new RealtyAddressMatchTypesViewModel(this.Item);
            // Changing the address match rebuilds the address model through this handler.
            this.realtyAddressMatchTypesViewModel.OnChanged += this.OnChangedRealtyAddressMatchTypes;

            //Адрес (местоположение) объекта
            this.addressSystemDataViewModel = new AddressSystemDataViewModel(this.Item.Address);

            // This runs before InitializeCheckErrors, so field visibility is in place before the
            // check names are attached.
            this.SelectView(this.Item.TypeIndex);

            //Инициализация название контроллов при проверки
            this.InitializeCheckErrors();
        }

        /// <summary>
        /// Переопределенный метод для присоединения название элементов
        /// и проверки
        /// </summary>
        public override void InitializeCheckErrors()
        {
            this.Item.NotifiedView = this;

            //Присоединим имя данных, с именами как на view
            this.Item.DataVSViewProps.Clear();
            this.Item.DataVSViewProps.Add("Type@Type");
            this.Item.DataVSViewProps.Add("View@View");

            //Адрес (местонохождение) объекта
            if (this.addressSystemDataViewModel != null)
                this.addressSystemDataViewModel.InitializeCheckErrors();
        }

        #endregion

        #region Method

        /// <summary>
        /// Событие об измении в RealtyAddressMatchTypes
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Данные аргументов события</param>
        private void OnChangedRealtyAddressMatchTypes(object sender, EventArgs e)
        {
            // A new address model replaces the old one, so the view must be told to rebind
            // ContentAddressSystemDataViewModel. The new model gets its visibility from SelectView
            // but does not get InitializeCheckErrors here.
            this.addressSystemDataViewModel = new AddressSystemDataViewModel(this.Item.Address);
            // The flag is cleared while SelectView runs on the new model and then set again
            // afterwards.
            this.isChangedRealityAddress = false;
            this.SelectView(this.Item.TypeIndex);
            this.isChangedRealityAddress = true;

            //Оповестим что Блок для адреса изменился
            this.NotifyPropertyChanged("ContentAddressSystemDataViewModel");
            // IsEnabledContentAddress depends on MatchAddressSwitch, which the match model may
            // have changed.
            this.NotifyPropertyChanged("IsEnabledContentAddress");
        }

        #endregion

        #region Data

        /// <summary>
        /// Адресная информация о помещении по справочнику ФИАС
        /// </summary>
        private AddressSystemDataViewModel addressSystemDataViewModel;

        /// <summary>
        /// Данные о типе имущества на сносе для MVP из датасета ORE
        /// </summary>
        private IEnumerable<Item2Prop> sourceType;

        /// <summary>
        /// Данные про вид имущества зависимого от ORE. список который мы создаем для MVP
        /// </summary>
        private IEnumerable<Item2Prop> sourceView;

        /// <summary>
        /// Сопоставление с адресами
        /// </summary>
        private RealtyAddressMatchTypesViewModel realtyAddressMatchTypesViewModel;

        /// <summary>
        /// Разблокировка по смене сопоставлений
        /// </summary>
        private bool isChangedRealityAddress = true;

        /// <summary>
        /// Доступен ли dropdown для View
        /// </summary>
        /// <remarks>
        /// WARNING: Заменить IsEnabled -> на IsVisible (после успешного MVP), 
        /// IsEnabled блокирует основной текст элемента
        /// </remarks>
        private bool isViewEnabled = false;

        #endregion

        #region Свойствa

        #region Type

        /// <summary>
        /// Свойство ТИП имущества
        /// </summary>
        public string Type
        {
            get
            {
                return Item.Type;
            }
            set
            {
                if (Item.Type != value)
                {
                    Item.Type = value;
                    this.NotifyPropertyChanged("Type");

                    //Валидация
                    this.Validate();
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отображать данные об ошибке пустомого поля?
        /// </summary>
        public bool IsShowErrorUnfilledType
        {
            get
            {
                return Item.Type_errorType == ErrorType.FieldRequired;
            }
        }

        /// <summary>
        /// Сообщение об ошибке о пустом поле
        /// </summary>
        public string ErrorMessageType
        {
            get
            {
                return Item.Type_errorMessage;
            }
        }

        /// <summary>
        /// Свойство индекса для типа имушества
        /// </summary>
        public object TypeIndex
        {
            get
            {
                return Item.TypeIndex;
            }
            set
            {
                // A null index from the view is stored as -1, which SelectView treats as the
                // default case.
                int newValue = -1;
                if (value != null)
                    newValue = (int)value;

                if (Item.TypeIndex != newValue)
                {
                    Item.TypeIndex = newValue;
                    this.NotifyPropertyChanged("TypeIndex");
                    // A new type resets the address match to "none" before SelectView runs, so the
                    // type-specific field layout is applied.
                    this.realtyAddressMatchTypesViewModel.IsCheckedNone = true;
                    //Обновляем представление о данных об имуществе
                    this.SelectView(Item.TypeIndex);
                    this.NotifyPropertyChanged("IsShowCountRooms");
                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Оределяет формат данных и поля для ввода
        /// </summary>
        /// <param name="value">Тип имущества</param>
        private void SelectView(int value)
        {
            //Пока просто ставим доступным, в зависимости от Вида имущества меняется
            this.addressSystemDataViewModel.IsCountryVisible = true;

            // Each index applies its own field layout only when no address match is chosen.
            // Otherwise the shared layout below the switch overrides it.
            switch (value)
            {
                //Объект незавершенного строительства
                case 0:
                    this.SourceView = Globals.DataSetSprs.Plots31;

                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        this.addressSystemDataViewModel.IsHouseNumberVisible = false;
                        this.addressSystemDataViewModel.IsHouseNumberEnabled = false;

                        this.addressSystemDataViewModel.IsBuildingNumberVisible = false;

                        this.addressSystemDataViewModel.IsApartmentVisible = false;
                        this.addressSystemDataViewModel.IsApartmentEnabled = false;

                        this.addressSystemDataViewModel.IsAreaNumberVisible = true;
                        this.addressSystemDataViewModel.IsAreaNumberEnabled = false;
                        
                        this.addressSystemDataViewModel.IsObjectNumberVisible = false;
                        this.addressSystemDataViewModel.IsObjectNumberEnabled = false;

                        this.addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                        this.addressSystemDataViewModel.IsAdditionalInfoEnabled = false;
                    }
                    this.IsViewEnabled = true;
                    break;

                //Жилой дом
                case 1:
                    this.SourceView = Globals.DataSetSprs.HomesSpr31;

                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        this.addressSystemDataViewModel.IsHouseNumberVisible = true;
                        this.addressSystemDataViewModel.IsHouseNumberEnabled = false;

                        this.addressSystemDataViewModel.IsBuildingNumberVisible = false;

                        this.addressSystemDataViewModel.IsApartmentVisible = false;
                        this.addressSystemDataViewModel.IsApartmentEnabled = false;

                        this.addressSystemDataViewModel.IsAreaNumberVisible = false;
                        this.addressSystemDataViewModel.IsAreaNumberEnabled = false;
                        
                        this.addressSystemDataViewModel.IsObjectNumberVisible = false;
                        this.addressSystemDataViewModel.IsObjectNumberEnabled = false;

                        this.addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                        this.addressSystemDataViewModel.IsAdditionalInfoEnabled = false;
                    }
                    this.IsViewEnabled = true;
                    break;

                //Жилое помещение
                case 2:
                    // Index 2 (Жилое помещение) forces the kind to the first entry and disables
                    // the kind dropdown, so the kind cannot be changed by hand for this type.
                    if (this.realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        this.addressSystemDataViewModel.IsHouseNumberVisible = true;
                        this.addressSystemDataViewModel.IsHouseNumberEnabled = false;

                        this.addressSystemDataViewModel.IsBuildingNumberVisible = true;

                        this.addressSystemDataViewModel.IsApartmentVisible = true;
                        this.addressSystemDataViewModel.IsApartmentEnabled = false;

                        this.addressSystemDataViewModel.IsAreaNumberVisible = false;
                        this.addressSystemDataViewModel.IsAreaNumberEnabled = false;

                        this.addressSystemDataViewModel.IsObjectNumberVisible = false;
                        this.addressSystemDataViewModel.IsObjectNumberEnabled = false;

                        this.addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                        this.addressSystemDataViewModel.IsAdditionalInfoEnabled = false;
                    }

                    this.SourceView = Globals.DataSetSprs.Apartments31;

                    // Setting ViewIndex to 0 makes IsShowCountRooms true for this type.
                    this.ViewIndex = 0;

                    //Параметр для связи Realty View и Realty AddressMatchTypes - временный
                    this.realtyAddressMatchTypesViewModel.IsRequaredAparetment = true;
                    this.IsViewEnabled = false;

                    break;

                //Машиноместо
                case 3:
                    this.SourceView = Globals.DataSetSprs.Garages31;

                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        this.addressSystemDataViewModel.IsHouseNumberVisible = false;
                        this.addressSystemDataViewModel.IsHouseNumberEnabled = false;

                        this.addressSystemDataViewModel.IsBuildingNumberVisible = false;

                        this.addressSystemDataViewModel.IsApartmentVisible = false;
                        this.addressSystemDataViewModel.IsApartmentEnabled = false;

                        this.addressSystemDataViewModel.IsAreaNumberVisible = false;
                        this.addressSystemDataViewModel.IsAreaNumberEnabled = false;

                        this.addressSystemDataViewModel.IsObjectNumberVisible = true;
                        this.addressSystemDataViewModel.IsObjectNumberEnabled = false;

                        this.addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                        this.addressSystemDataViewModel.IsAdditionalInfoEnabled = false;
                    }
                    this.IsViewEnabled = true;
                    break;

                default:
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        this.addressSystemDataViewModel.IsHouseNumberVisible = true;
                        this.addressSystemDataViewModel.IsHouseNumberEnabled = false;

                        this.addressSystemDataViewModel.IsBuildingNumberVisible = true;

                        this.addressSystemDataViewModel.IsApartmentVisible = true;
                        this.addressSystemDataViewModel.IsApartmentEnabled = false;

                        this.addressSystemDataViewModel.IsAreaNumberVisible = false;
                        this.addressSystemDataViewModel.IsAreaNumberEnabled = false;

                        this.addressSystemDataViewModel.IsObjectNumberVisible = false;
                        this.addressSystemDataViewModel.IsObjectNumberEnabled = false;

                        this.addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                        this.addressSystemDataViewModel.IsAdditionalInfoEnabled = false;
                    }
                    // An unknown type or -1 clears the kind list but leaves the dropdown enabled.
                    this.SourceView = null;
                    this.IsViewEnabled = true;
                    break;
            }

            if (value != 2)
                this.realtyAddressMatchTypesViewModel.IsRequaredAparetment = false;

            // When an address is matched, the house, building and apartment layout is always used,
            // whatever the type.
            if (!realtyAddressMatchTypesViewModel.IsCheckedNone)
            {
                this.addressSystemDataViewModel.IsHouseNumberVisible = true;
                this.addressSystemDataViewModel.IsHouseNumberEnabled = false;

                this.addressSystemDataViewModel.IsBuildingNumberVisible = true;

                this.addressSystemDataViewModel.IsApartmentVisible = true;
                this.addressSystemDataViewModel.IsApartmentEnabled = false;

                this.addressSystemDataViewModel.IsAreaNumberVisible = false;
                this.addressSystemDataViewModel.IsAreaNumberEnabled = false;

                this.addressSystemDataViewModel.IsObjectNumberVisible = false;
                this.addressSystemDataViewModel.IsObjectNumberEnabled = false;

                this.addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                this.addressSystemDataViewModel.IsAdditionalInfoEnabled = false;
            }

            //Обновим данные отображения совмещенного адреса
            this.NotifyPropertyChanged("IsShowMatchesAddress");
            // The address is validated again because the set of visible fields may have changed
            // what counts as required.
            this.addressSystemDataViewModel.Validate();
        }

        /// <summary>
        /// Текст заголовка для выбора типа имущества
        /// </summary>
        public string HeaderType
        {
            get
            {
                return "Тип имущества";
            }
        }

        /// <summary>
        /// Данные о типе имущества на сносе для MVP из датасета ORE
        /// </summary>
        public IEnumerable<Item2Prop> SourceType
        {
            get
            {
                return sourceType;
            }
            private set
            {
                sourceType = value;
                this.NotifyPropertyChanged("SourceType");
            }
        }

        #endregion

        #region View

        /// <summary>
        /// Свойство для вида имущества
        /// </summary>
        public string View
        {
            get
            {
                return Item.View;
            }
            set
            {
                // Unlike Type, this setter has no equality check, so every write re-validates and
                // marks the object as modified.
                Item.View = value;
                this.NotifyPropertyChanged("View");

                //Валидация
                this.Validate();
                base.IsModifed = true;
            }
        }

        /// <summary>
        /// Отображать данные об ошибке пустомого поля?
        /// </summary>
        public bool IsShowErrorUnfilledView
        {
            get
            {
                return Item.View_errorType == ErrorType.FieldRequired;
            }
        }

        /// <summary>
        /// Сообщение об ошибке о пустом поле
        /// </summary>
        public string ErrorMessageView
        {
            get
            {
                return Item.View_errorMessage;
            }
        }

        /// <summary>
        /// Свойство индекса для вида имушества
        /// </summary>
        public object ViewIndex
        {
            get
            {
                return Item.ViewIndex;
            }
            set
            {
                int newValue = -1;
                if (value != null)
                    newValue = (int)value;

                if (Item.ViewIndex != newValue)
                {
                    Item.ViewIndex = newValue;
                    this.NotifyPropertyChanged("ViewIndex");

                    this.NotifyPropertyChanged("IsShowCountRooms");
                    this.SetIsModifedTrue();
                }
            }
        }

        /// <summary>
        /// Текст заголовка для выбора вида имущества
        /// </summary>
        public string HeaderView
        {
            get
            {
                return "Вид имущества";
            }
        }

        /// <summary>
        /// Данные о виде имущества - содержимого
        /// из  - Plots31, HomesSpr31, Garages31
        /// </summary>
        public IEnumerable<Item2Prop> SourceView
        {
            get
            {
                return sourceView;
            }
            private set
            {
                sourceView = value;
                this.NotifyPropertyChanged("SourceView");
                // Replacing the kind list marks the object as modified, so even SelectView during
                // construction sets the flag.
                base.IsModifed = true;
            }
        }

        /// <summary>
        /// Доступен ли dropdown для View
        /// </summary>
        /// <remarks>
        /// WARNING: Заменить IsEnabled -> на IsVisible (после успешного MVP), 
        /// IsEnabled блокирует основной текст элемента
        /// </remarks>
        public bool IsViewEnabled
        {
            get
            {
                return isViewEnabled;
            }
            set
            {
                isViewEnabled = value;
                this.NotifyPropertyChanged("IsViewEnabled");
                base.IsModifed = true;
            }
        }
        #endregion

        #region ContentAddressSystemDataViewModel

        /// <summary>
        /// Сведения о месте регистрации заявителя по справочнику ФИАС
        /// и адрес по сопоставлению
        /// </summary>
        public object ContentAddressSystemDataViewModel
        {
            get
            {
                return addressSystemDataViewModel;
            }
        }

        /// <summary>
        /// Заголовок данных о местонохжения объекта в целом
        /// </summary>
        public string HeaderContentAddressSystemDataViewModel
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Доступ к элементам для заполнения - автоматический заполнение
        /// по выбору сопоставления адреса
        /// </summary>
        public bool IsEnabledContentAddress
        {
            get
            {
                // Address fields can be edited only when MatchAddressSwitch is -1, meaning no
                // match is chosen. Otherwise the address is filled in automatically.
                return (int)Item.MatchAddressSwitch == -1;
            }
        }
        #endregion

        #region Area

        /// <summary>
        /// Данные о пложади для имущества
        /// </summary>
        public string Area
        {
            get
            {
                return Item.Area;
            }
            set
            {
                Item.Area = value;
                this.NotifyPropertyChanged("Area");
                base.IsModifed = true;
            }
        }

        /// <summary>
        /// Заголовок для Площади
        /// </summary>
        public string HeaderArea
        {
            get
            {
                return "Площадь, м²";
            }
        }
        #endregion

        #region CountRoom
        /// <summary>
        /// Количество комнат
        /// </summary>
        public string CountRooms
        {
            get
            {
                return Item.Rooms;
            }
            set
            {
                Item.Rooms= value;
                this.NotifyPropertyChanged("CountRooms");
                base.IsModifed = true;
            }
        }

        /// <summary>
        /// Заголовок для Количества комнат
        /// </summary>
        public string HeaderCountRooms
        {
            get
            {
                return "Количество комнат";
            }
        }

        /// <summary>
        /// Отображать ли для Типа = жилые помещения и вид имущества - квартира
        /// </summary>
        public bool IsShowCountRooms
        {
            get
            {
                // Room count is shown only for type 2 with kind 0. Index 0 is the kind that
                // SelectView forces for that type.
                return this.Item.TypeIndex == 2 && this.Item.ViewIndex == 0;
            }
        }
        #endregion

        #region Сопоставление

        /// <summary>
        /// ViewModel для выбора Сопоставлений адресов
        /// </summary>
        public RealtyAddressMatchTypesViewModel ContentMatchesAddressViewModel
        {
            get
            {
                return realtyAddressMatchTypesViewModel;
            }
        }

        /// <summary>
        /// Отображать ли Блок "выбор совмещения адреса"?
        /// Только при выбранном вида имущества "Жилые помещения" или "Жилой дом"
        /// </summary>
        public bool IsShowMatchesAddress
        {
            get
            {
                // The match block appears only for type indexes 1 and 2.
                return (this.Item.TypeIndex == 1 || this.Item.TypeIndex == 2);
            }
        }

        #endregion

        /// <summary>
        /// Обновляет ModifedFlag данных объекта (ORM) вместе с потомками
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed ||
                    (this.addressSystemDataViewModel != null && this.addressSystemDataViewModel.IsModifed) ||
                    (this.realtyAddressMatchTypesViewModel != null && realtyAddressMatchTypesViewModel.IsModifed);
            }
            set
            {
                // Setting the flag, for example clearing it after save, also applies to both child
                // models so the getter agrees.
                base.IsModifed = value;
                if (this.addressSystemDataViewModel != null)
                    this.addressSystemDataViewModel.IsModifed = value;
                if (this.realtyAddressMatchTypesViewModel != null)
                    this.realtyAddressMatchTypesViewModel.IsModifed = value;
            }
        }
        #endregion
    }
}

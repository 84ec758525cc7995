/*
 * Edits one IATPO61ItemData record (a used real-estate object) by binding its type, property kind,
 * area and room count, and by composing four child view models: term of use, reason of use,
 * address, and extra address match parameters. The constructor builds the children and subscribes
 * to their change events. It then calls SelectView for the stored type, which picks the
 * property-kind list, the address fields shown, whether property kind is editable, whether an
 * apartment is required, and which basis documents are offered. Changing the type, or the extra
 * address parameters, runs SelectView again. IsModifed combines this object's flag with the flags
 * of all four children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Вьюмодель данных о Полезные активы
    /// </summary>
    public class IATPOItemDataViewModel : ViewModelBaseChildEditor<IATPO61ItemData>
    {
        /// <summary>
        /// Вьюмодель вида и срока использования
        /// </summary>
        private TypeAndTermOfUseViewModel typeAndTermOfUseViewModel;

        /// <summary>
        /// Вьюмодель основания использования
        /// </summary>
        private ReasonViewModel reasonViewModelReason;

        /// <summary>
        /// Вьюмодель адреса
        /// </summary>
        private AddressSystemDataViewModel addressSystemDataViewModel;

        /// <summary>
        /// Вьюмодель дополнительных параметров адреса
        /// </summary>
        private RealtyAddressMatchTypesViewModel realtyAddressMatchTypesViewModel;

        /// <summary>
        /// Блокирует срабатывание события изменения данных
        /// </summary>
        private bool isNeedNotify = true;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="iATPOItemData">Данные</param>
        /// <param name="parameter">Параметры.</param>
        public IATPOItemDataViewModel(IATPO61ItemData iATPOItemData, object parameter) :
            base(iATPOItemData, parameter)
        {
            // Rejects a null record before any child view model is built from Item, since every
            // child below reads a member of it.
            if (iATPOItemData == null)
            {
                throw new ArgumentNullException("IATPOItemDataViewModel.IATPOItemData not to be null");
            }

            // Type list for the "Тип имущества" selector; the private setter also raises the
            // SourceType notification.
            SourceType = Globals.DataSetSprs.ORE;

            // The term-of-use child works on Item.UsingData, so its edits land directly in the
            // record.
            typeAndTermOfUseViewModel = new TypeAndTermOfUseViewModel(Item.UsingData, null);
            // Date changes in the term of use re-run validation of the whole record.
            typeAndTermOfUseViewModel.OnChanged += TypeAndTermOfUseViewModelOnChanged;

            // The address child gets no change handler here; it is rebuilt in
            // OnChangedRealtyAddressMatchTypesViewModelHandler when the match parameters change.
            addressSystemDataViewModel = new AddressSystemDataViewModel(Item.Address);

            // The match-parameters child receives the whole record, not just the address, because
            // the handler above re-reads Item.Address after it changes.
            realtyAddressMatchTypesViewModel = new RealtyAddressMatchTypesViewModel(Item);
            realtyAddressMatchTypesViewModel.OnChanged += OnChangedRealtyAddressMatchTypesViewModelHandler;

            // The reason child edits Item.ReasonOfUsing; the second argument is passed as it
            // stands.
            reasonViewModelReason = new ReasonViewModel(this.Item.ReasonOfUsing, IOEItemCls.Гос_пошлина);
            reasonViewModelReason.OnChanged += reasonViewModelChangeDate;
            // Starts with the full basis list; SelectView narrows it for land plots and garages.
            reasonViewModelReason.SourceDocumentType = Globals.DataSetSprs.BasisUse;

            // Only the base-purchase field of the reason panel is shown; the registration number
            // and the selected base purchase are hidden.
            reasonViewModelReason.IsShowRegNum = false;
            reasonViewModelReason.IsShowSelectedBasePurchase = false;
            reasonViewModelReason.IsShowBasePurchase = true;

            // Must run after all three children above exist, because SelectView writes to the
            // address, match-parameters and reason view models without null checks.
            SelectView(this.Item.TypeIndex);

            // Runs last so the children are in place and DataVSViewProps is filled once the layout
            // is chosen.
            InitializeCheckErrors();
        }

        /// <summary>
        /// Обработчик изменения дат вида и срока использования
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Параметры события</param>
        private void TypeAndTermOfUseViewModelOnChanged(object sender, EventArgs e)
        {
            // Any change reported by the term-of-use child re-validates this record, so error
            // flags on this editor stay in step with the child's dates.
            Validate();
        }

        /// <summary>
        /// Обработчик изменения дат основания использования
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Параметры события</param>
        private void reasonViewModelChangeDate(object sender, EventArgs e)
        {
            // Same re-validation as for the term of use, triggered by the reason child.
            Validate();
        }

        /// <summary>
        /// Инициализирует коллекцию ошибок данных.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            // The null guards let this run even when a child has not been created yet.
            if (this.typeAndTermOfUseViewModel != null)
            {
                this.typeAndTermOfUseViewModel.InitializeCheckErrors();
            }

            if (addressSystemDataViewModel != null)
            {
                addressSystemDataViewModel.InitializeCheckErrors();
            }

            if (reasonViewModelReason != null)
            {
                reasonViewModelReason.InitializeCheckErrors();
            }

            // Registers this view model on the record as its notified view.
            Item.NotifiedView = this;

            // Cleared first so that repeated calls do not add duplicate entries.
            Item.DataVSViewProps.Clear();

            // Each entry pairs a record property with the view-model property that shows it,
            // separated by '@'; for example "PropertyType@PropertyKind" links Item.PropertyType to
            // PropertyKind.
            Item.DataVSViewProps.Add("Type@Type");
            Item.DataVSViewProps.Add("PropertyType@PropertyKind");
            Item.DataVSViewProps.Add("Area@Area");
        }

        /// <summary>
        /// Обработчик изменения дополнительных параметров адреса
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Параметры события</param>
        private void OnChangedRealtyAddressMatchTypesViewModelHandler(object sender, EventArgs e)
        {
            // isNeedNotify blocks re-entry: if the rebuild below causes the match-parameters child
            // to raise OnChanged again, that nested call does nothing.
            if (isNeedNotify)
            {
                isNeedNotify = false;

                // A new address view model replaces the old one for the same Item.Address. It
                // starts with its own default field flags, so SelectView has to run right after to
                // restore the layout for the current type.
                addressSystemDataViewModel = new AddressSystemDataViewModel(Item.Address);
                SelectView(Item.TypeIndex);
                // Validates the new instance at once so its error state is visible without waiting
                // for an edit.
                addressSystemDataViewModel.Validate();

                // The view is bound to the old instance until these notifications tell it to read
                // ContentAddressSystemDataViewModel and the enabled flag again.
                NotifyPropertyChanged("ContentAddressSystemDataViewModel");
                NotifyPropertyChanged("IsEnabledContentAddressSystemDataViewModel");
                isNeedNotify = true;
            }
        }

        /// <summary>
        /// Установить вид недвижимости
        /// </summary>
        /// <param name="p">Индекс кнопки выбранной пользователем</param>
        private void SelectPropertyKind(int p)
        {
            // Maps the number of the button the user chose to a property-kind index: buttons 1, 2,
            // 7 and 8 give 0, and any other button gives 1. For example, p = 7 gives 0 and p = 3
            // gives 1.
            switch (p)
            {
                case 1:
                    PropertyKindIndex = 0;
                    break;
                case 2:
                    PropertyKindIndex = 0;
                    break;
                case 7:
                    PropertyKindIndex = 0;

                    break;
                case 8:
                    PropertyKindIndex = 0;

                    break;
                default:
                    this.PropertyKindIndex = 1;

                    break;
            }
        }

        #region Вид и срок пользования

        /// <summary>
        /// Контент вида и срока пользования
        /// </summary>
        public object ContentTypeAndTermOfUse
        {
            get
            {
                // The same instance is returned on every read; the view hosts it as the content of
                // the term-of-use panel.
                return this.typeAndTermOfUseViewModel;
            }
        }

        /// <summary>
        /// Заголовок в контенте вида и срока использования
        /// </summary>
        public string HeaderContentTypeAndTermOfUse
        {
            get
            {
                return "Вид и сроки пользования";
            }
        }

        /// <summary>
        /// Свойство развернутости контента вида и срока использования
        /// </summary>
        public bool IsExpandedContentTypeAndTermOfUse
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Основание владения

        /// <summary>
        /// Контент основания владения
        /// </summary>
        public object ContentReason
        {
            get
            {
                // Hosts the reason child as panel content; its document list is changed by
                // SelectView as the type changes.
                return this.reasonViewModelReason;
            }
        }

        /// <summary>
        /// Заголовок в контенте основания владения
        /// </summary>
        public string HeaderContentReason
        {
            get
            {
                return "Основание пользования";
            }
        }

        /// <summary>
        /// Свойство развернутости контента основания владения
        /// </summary>
        public bool IsExpandedContentReason
        {
            get
            {
                return true;
            } 
        } 
        #endregion

        #region Тип имущества

        /// <summary>
        /// Тип имущества
        /// </summary>
        public string Type
        {
            get
            {
                return Item.Type;
            }

            set
            {
                // Only a real change writes the record, validates and marks the editor modified,
                // so rebinding the same value is not counted as an edit.
                if (Item.Type != value)
                {
                    Item.Type = value;
                    NotifyPropertyChanged("Type");
                    this.Validate();

                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отображать сообщения о незаполненности типа имущества
        /// </summary>
        public bool IsShowErrorUnfilledType
        {
            get
            {
                // True only for the "not filled" error type; other error types on Type do not show
                // this message.
                return Item.Type_errorType == ErrorType.НеЗаполнено;
            }
        }

        /// <summary>
        /// Сообщение при незаполненности типа имущества
        /// </summary>
        public string ErrorMessageType
        {
            get
            {
                return Item.Type_errorMessage;
            }
        }

        /// <summary>
        /// Typed as object for the selector binding. A null value is stored as -1, and any other
        /// value is converted with Convert.ToInt32.
        /// </summary>
        public object TypeIndex
        {
            get
            {
                return Item.TypeIndex;
            }
            set
            {
                if (!Equals(Item.TypeIndex, value))
                {
                    Item.TypeIndex = (value != null) ? Convert.ToInt32(value) : -1;
                    NotifyPropertyChanged("TypeIndex");
                    // Resetting the match parameters to "none" before SelectView lets the per-type
                    // address layout apply instead of the fixed layout used for other match types.
                    this.realtyAddressMatchTypesViewModel.IsCheckedNone = true;
                    SelectView(Item.TypeIndex);
                    // Room count visibility depends on the type, so it is re-announced here.
                    NotifyPropertyChanged("IsShowCountRooms");

                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Configures the form for one object type. For the four known types it picks the
        /// property-kind list, and it sets per-type address fields only while the match parameters
        /// are "none". The default branch clears the list. Example: for a land plot with "none"
        /// checked, only the area number and the additional info are shown among the type-specific
        /// fields; house, building, apartment and object number are hidden. Each call marks the
        /// editor modified, because the SourcePropertyKind and IsPropertyKindEnabled setters set
        /// base.IsModifed.
        /// </summary>
        private void SelectView(int value)
        {
            // Country stays visible for every type and every match setting.
            addressSystemDataViewModel.IsCountryVisible = true;

            switch (value)
            {
                case (int)TypesModels.SPO31TypeObject.ЗемельныйУчасток:
                    SourcePropertyKind = Globals.DataSetSprs.Plots31;

                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = false;
                        addressSystemDataViewModel.IsHouseNumberEnabled = false;
                        addressSystemDataViewModel.IsBuildingNumberVisible = false;
                        addressSystemDataViewModel.IsApartmentVisible = false;
                        addressSystemDataViewModel.IsApartmentEnabled = false;
                        addressSystemDataViewModel.IsAreaNumberVisible = true;
                        addressSystemDataViewModel.IsAreaNumberEnabled = true;
                        addressSystemDataViewModel.IsObjectNumberVisible = false;
                        addressSystemDataViewModel.IsObjectNumberEnabled = false;
                        addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                    }

                    IsPropertyKindEnabled = true;
                    realtyAddressMatchTypesViewModel.IsRequaredAparetment = false;
                    // For land plots, entries with keys 2, 3, 4, 5, 7, 8 and 9 are removed from
                    // the basis list. Where is deferred, so the filter is applied each time the
                    // reason view model enumerates the list.
                    reasonViewModelReason.SourceDocumentType = Globals.DataSetSprs.BasisUse.Where(i =>
                                i.Key != 2 && i.Key != 3 && i.Key != 4 && i.Key != 5
                             && i.Key != 7 && i.Key != 8 && i.Key != 9);
                    break;
                case (int)TypesModels.SPO31TypeObject.Жильё:
                    SourcePropertyKind = Globals.DataSetSprs.HomesSpr31;
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = true;
                        addressSystemDataViewModel.IsHouseNumberEnabled = true;
                        addressSystemDataViewModel.IsBuildingNumberVisible = false;
                        addressSystemDataViewModel.IsApartmentVisible = false;
                        addressSystemDataViewModel.IsApartmentEnabled = false;
                        addressSystemDataViewModel.IsAreaNumberVisible = false;
                        addressSystemDataViewModel.IsAreaNumberEnabled = false;
                        addressSystemDataViewModel.IsObjectNumberVisible = false;
                        addressSystemDataViewModel.IsObjectNumberEnabled = false;
                        addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                    }

                    IsPropertyKindEnabled = true;
                    realtyAddressMatchTypesViewModel.IsRequaredAparetment = false;
                    reasonViewModelReason.SourceDocumentType = Globals.DataSetSprs.BasisUse;
                    break;
                case (int)TypesModels.SPO31TypeObject.ЖилПомещение:
                    SourcePropertyKind = Globals.DataSetSprs.Apartments31;
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = true;
                        addressSystemDataViewModel.IsHouseNumberEnabled = true;
                        addressSystemDataViewModel.IsBuildingNumberVisible = true;
                        addressSystemDataViewModel.IsApartmentVisible = true;
                        addressSystemDataViewModel.IsApartmentEnabled = true;
                        addressSystemDataViewModel.IsAreaNumberVisible = false;
                        addressSystemDataViewModel.IsAreaNumberEnabled = false;
                        addressSystemDataViewModel.IsObjectNumberVisible = false;
                        addressSystemDataViewModel.IsObjectNumberEnabled = false;
                        addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                    }

                    // For residential premises the property kind is forced to index 0 and locked
                    // (see IsPropertyKindEnabled below), which makes IsShowCountRooms true.
                    this.PropertyKindIndex = 0;

                    // Only residential premises set the apartment as required; every other branch
                    // clears the flag.
                    this.realtyAddressMatchTypesViewModel.IsRequaredAparetment = true;
                    IsPropertyKindEnabled = false;
                    reasonViewModelReason.SourceDocumentType = Globals.DataSetSprs.BasisUse;
                    break;
                case (int)TypesModels.SPO31TypeObject.Гараж:
                    SourcePropertyKind = Globals.DataSetSprs.Garages31;
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = false;
                        addressSystemDataViewModel.IsHouseNumberEnabled = false;
                        addressSystemDataViewModel.IsBuildingNumberVisible = false;
                        addressSystemDataViewModel.IsApartmentVisible = false;
                        addressSystemDataViewModel.IsApartmentEnabled = false;
                        addressSystemDataViewModel.IsAreaNumberVisible = false;
                        addressSystemDataViewModel.IsAreaNumberEnabled = false;
                        addressSystemDataViewModel.IsObjectNumberVisible = true;
                        addressSystemDataViewModel.IsObjectNumberEnabled = true;
                        addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                    }

                    IsPropertyKindEnabled = true;
                    realtyAddressMatchTypesViewModel.IsRequaredAparetment = false;
                    // Garages get the same reduced basis list as land plots.
                    reasonViewModelReason.SourceDocumentType = Globals.DataSetSprs.BasisUse.Where(i =>
                                i.Key != 2 && i.Key != 3 && i.Key != 4 && i.Key != 5
                             && i.Key != 7 && i.Key != 8 && i.Key != 9);
                    break;
                default:
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = true;
                        addressSystemDataViewModel.IsHouseNumberEnabled = true;
                        addressSystemDataViewModel.IsBuildingNumberVisible = true;
                        addressSystemDataViewModel.IsApartmentVisible = true;
                        // For unknown types the apartment field is shown but kept read-only.
                        addressSystemDataViewModel.IsApartmentEnabled = false;
                        addressSystemDataViewModel.IsAreaNumberVisible = false;
                        addressSystemDataViewModel.IsAreaNumberEnabled = false;
                        addressSystemDataViewModel.IsObjectNumberVisible = false;
                        addressSystemDataViewModel.IsObjectNumberEnabled = false;
                        addressSystemDataViewModel.IsAdditionalInfoVisible = true;
                    }

                    // No property-kind list exists for unknown types.
                    SourcePropertyKind = null;

                    IsPropertyKindEnabled = true;
                    realtyAddressMatchTypesViewModel.IsRequaredAparetment = false;
                    reasonViewModelReason.SourceDocumentType = Globals.DataSetSprs.BasisUse;
                    break;
            }

            // Any match type other than "none" replaces the per-type address fields with one fixed
            // layout, whatever branch ran above.
            if (!realtyAddressMatchTypesViewModel.IsCheckedNone)
            {
                addressSystemDataViewModel.IsHouseNumberVisible = true;
                addressSystemDataViewModel.IsHouseNumberEnabled = true;
                addressSystemDataViewModel.IsBuildingNumberVisible = true;
                addressSystemDataViewModel.IsApartmentVisible = true;
                addressSystemDataViewModel.IsApartmentEnabled = false;
                addressSystemDataViewModel.IsAreaNumberVisible = false;
                addressSystemDataViewModel.IsAreaNumberEnabled = false;
                addressSystemDataViewModel.IsObjectNumberVisible = false;
                addressSystemDataViewModel.IsObjectNumberEnabled = false;
                addressSystemDataViewModel.IsAdditionalInfoVisible = true;
            }

            // Visibility of the match parameters depends on TypeIndex, which the caller may just
            // have changed.
            NotifyPropertyChanged("IsVisibleRealtyAddressMatchTypes");
        }

        /// <summary>
        /// Имя заголовка для поля ввода вида имущества.
        /// </summary>
        public string HeaderType
        {
            get
            {
                return "Тип имущества";
            }
        }

        /// <summary>
        /// Хранит перечень типов имуществ
        /// </summary>
        private IEnumerable<Item2Prop> sourceType;

        /// <summary>
        /// Список видов имуществ.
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
                NotifyPropertyChanged("SourceType");
            }
        }
        #endregion

        #region Вид имущества

        /// <summary>
        /// Вид имущества
        /// </summary>
        public string PropertyKind
        {
            get
            {
                return Item.PropertyType;
            }

            set
            {
                // Same guard as for Type: only a real change writes, validates and sets the
                // modified flag.
                if (Item.PropertyType != value)
                {
                    Item.PropertyType = value;
                    NotifyPropertyChanged("PropertyKind");
                    this.Validate();

                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отображать сообщения о незаполненности Вида недвижимости
        /// </summary>
        public bool IsShowErrorUnfilledPropertyKind
        {
            get
            {
                // True only when the property kind is "not filled".
                return Item.PropertyType_errorType == ErrorType.НеЗаполнено;
            }
        }

        /// <summary>
        /// Сообщение при незаполненности Вида недвижимости
        /// </summary>
        public string ErrorMessagePropertyKind
        {
            get
            {
                return Item.PropertyType_errorMessage;
            }
        }

        /// <summary>
        /// Works like TypeIndex: null is stored as -1. It does not validate, but it re-announces
        /// IsShowCountRooms, which depends on this index.
        /// </summary>
        public object PropertyKindIndex
        {
            get
            {
                return Item.PropertyTypeIndex;
            }
            set
            {
                if (!Equals(Item.PropertyTypeIndex, value))
                {
                    Item.PropertyTypeIndex = (value != null) ? Convert.ToInt32(value) : -1;
                    NotifyPropertyChanged("PropertyKindIndex");
                    NotifyPropertyChanged("IsShowCountRooms");

                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Имя заголовка для поля ввода Вида имущества.
        /// </summary>
        public string HeaderPropertyKind
        {
            get
            {
                return "Вид имущества";
            }
        }

        /// <summary>
        /// Хранит перечень Вида имущества
        /// </summary>
        private IEnumerable<Item2Prop> sourcePropertyKind;

        /// <summary>
        /// Список Вида имущества.
        /// </summary>
        public IEnumerable<Item2Prop> SourcePropertyKind
        {
            get
            {
                return sourcePropertyKind;
            }

            // Besides notifying the view, this setter always marks the editor modified, even when
            // the same list is set again.
            private set
            {
                sourcePropertyKind = value;
                NotifyPropertyChanged("SourcePropertyKind");

                base.IsModifed = true;
            }
        }

        /// <summary>
        /// Доступность поля для выбора/ввода вида имущества
        /// </summary>
        private bool isPropertyKindEnabled;

        /// <summary>
        /// Доступность поля для выбора/ввода вида имущества
        /// </summary>
        public bool IsPropertyKindEnabled
        {
            get
            {
                return isPropertyKindEnabled;
            }

            // No equality check: every assignment notifies the view and sets the modified flag.
            set
            {
                isPropertyKindEnabled = value;
                NotifyPropertyChanged("IsPropertyKindEnabled");

                base.IsModifed = true;
            }
        }
        #endregion

        #region Дополнительные параметры

        /// <summary>
        /// Дополнительные параметры видимости контрола
        /// </summary>
        public bool IsVisibleRealtyAddressMatchTypes
        {
            get
            {
                // The extra address parameters are shown only for houses (Жильё) and residential
                // premises (ЖилПомещение).
                if (this.Item.TypeIndex == (int)TypesModels.SPO31TypeObject.Жильё
                    || this.Item.TypeIndex == (int)TypesModels.SPO31TypeObject.ЖилПомещение)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Контент дополнительных параметров адреса
        /// </summary>
        public object ContentRealtyAddressMatchTypes
        {
            get
            {
                return this.realtyAddressMatchTypesViewModel;
            }
        }
        #endregion

        #region Местонахождение (адрес)

        /// <summary>
        /// Свойство развернутости контента адреса
        /// </summary>
        public bool IsExpandedContentAddress
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Контент адреса
        /// </summary>
        public object ContentAddressSystemDataViewModel
        {
            get
            {
                // Returns whatever instance is current; the match-parameters handler may have
                // swapped it, and it then raises a notification for this property.
                return addressSystemDataViewModel;
            }
        }

        /// <summary>
        /// Заголовок контента адреса
        /// </summary>
        public string HeaderContentAddress
        {
            get
            {
                return "Местонахождение (адрес)";
            }
        }

        /// <summary>
        /// Доступность панели адреса
        /// </summary>
        public bool IsEnabledContentAddressSystemDataViewModel
        {
            get
            {
                // The address panel can be edited only when the record's address mode is set to
                // input fields (ПоляВвода).
                return Item.MatchAddressSwitch == TypeAddressSearch.ПоляВвода;
            }
        }
        #endregion

        #region Площадь
        /// <summary>
        /// Площадь
        /// </summary>
        public string Area
        {
            get
            {
                return Item.Area;
            }

            set
            {
                // Changes in area re-run validation; equal values are ignored.
                if (Item.Area != value)
                {
                    Item.Area = value;
                    NotifyPropertyChanged("Area");
                    Validate();

                    base.IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отображать сообщения о незаполненности Площади
        /// </summary>
        public bool IsShowErrorUnfilledArea
        {
            get
            {
                return Item.Area_errorType == ErrorType.НеЗаполнено;
            }
        }

        /// <summary>
        /// Сообщение при незаполненности Площади
        /// </summary>
        public string ErrorMessageArea
        {
            get
            {
                return Item.Area_errorMessage;
            }
        }

        /// <summary>
        /// Имя заголовка для поля ввода Площадь
        /// </summary>
        public string HeaderArea
        {
            get
            {
                return "Площадь, м²";
            }
        }
        #endregion

        #region Количество комнат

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
                // Unlike the other fields, room count is written without an equality check or
                // validation, so every set marks the editor modified.
                Item.Rooms = value;
                NotifyPropertyChanged("CountRooms");

                base.IsModifed = true;
            }
        }

        /// <summary>
        /// Имя заголовка для поля ввода Количества комнат
        /// </summary>
        public string HeaderCountRooms
        {
            get
            {
                return "Количество комнат";
            }
        }

        /// <summary>
        /// Показывать ли кол-во комнат
        /// </summary>
        public bool IsShowCountRooms
        {
            get
            {
                // Shown only for residential premises whose property kind index is 0. For example,
                // TypeIndex = ЖилПомещение with PropertyKindIndex = 0 gives true, while a null
                // TypeIndex or any other kind gives false.
                return (TypeIndex != null && (Convert.ToInt32(TypeIndex) == (int)TypesModels.SPO31TypeObject.ЖилПомещение && PropertyKindIndex != null && Convert.ToInt32(PropertyKindIndex) == 0));
            }
        }
        #endregion

        #region IModifable
        /// <summary>
        /// Reading ORs this object's own flag with the flags of the four children (a null child
        /// counts as unmodified). Writing pushes the same value down to each child that exists, so
        /// setting false after a save clears all five flags.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed
                    || (this.addressSystemDataViewModel != null && this.addressSystemDataViewModel.IsModifed)
                    || (this.typeAndTermOfUseViewModel != null && this.typeAndTermOfUseViewModel.IsModifed)
                    || (this.reasonViewModelReason != null && this.reasonViewModelReason.IsModifed)
                    || (this.realtyAddressMatchTypesViewModel != null && this.realtyAddressMatchTypesViewModel.IsModifed);
            }

            set
            {
                base.IsModifed = value;
                if (addressSystemDataViewModel != null)
                {
                    this.addressSystemDataViewModel.IsModifed = value;
                }

                if (typeAndTermOfUseViewModel != null)
                {
                    this.typeAndTermOfUseViewModel.IsModifed = value;
                }

                if (reasonViewModelReason != null)
                {
                    this.reasonViewModelReason.IsModifed = value;
                }

                if (realtyAddressMatchTypesViewModel != null)
                {
                    this.realtyAddressMatchTypesViewModel.IsModifed = value;
                }

            }
        }
        #endregion
    }
}

/*
 * Presents one real-estate object: its kind chosen from a reference list, room count, area, an
 * address editor and a choice of whether the address matches one entered elsewhere. Two child view
 * models are built on the same data item, an address editor on Item.Address and a match selector
 * on the item itself. When the match selection changes, the address editor is rebuilt and
 * SetTypeIndex is applied again, so field visibility follows both the object type and the match
 * choice. Callers set the object type through SetTypeIndex, which picks the kind list, shows or
 * hides address fields and re-announces dependent properties. IsModifed combines this object's
 * flag with both children's.
 */
using System;
using System.Collections.Generic;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Класс ViewModel информации о площадке.
    /// </summary>
    public class InformationAreaDataViewModel : ViewModelBaseGeneric<InformationAreaData>
    {
        #region Конструктор

        /// <summary>
        /// Конструтор класса ViewModel информации о площадке.
        /// </summary>
        /// <param name="informationAreaData">Информация о площадке</param>
        public InformationAreaDataViewModel(InformationAreaData informationAreaData)
            : base(informationAreaData)
        {
            if (informationAreaData == null)
            {
                throw new ArgumentNullException("InformationAreaDataViewModel.informationAreaData not to be null");
            }

            // The land-plot list is the starting source, the same one SetTypeIndex uses for type
            // 3. It is written to the field directly, so no notification or IsModifed change
            // happens here.
            sourceView = Globals.DataSetSprs.Plots31;

            // SetTypeIndex and the handler below use both children directly, so they are created
            // here, before either can be called.
            addressSystemDataViewModel = new AddressSystemDataViewModel(Item.Address);

            realtyAddressMatchTypesViewModel = new RealtyAddressMatchTypesViewModel(Item);
            // With this subscription, every change of the match choice rebuilds the address editor
            // through the handler below.
            realtyAddressMatchTypesViewModel.OnChanged += OnChangedRealtyAddressMatchTypesViewModelHandler;

            InitializeCheckErrors();
        }

        #endregion

        /// <summary>
        /// Инициализация проверки правильности данных
        /// </summary>
        public override void InitializeCheckErrors()
        {
            // Only the object kind is validated: data property Type is paired with view property
            // View, and room count and area have no entry.
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();
            Item.DataVSViewProps.Add("Type@View");
        }

        /// <summary>
        /// Обработчик - произошло событие OnChanged у RealtyAddressMatchTypesViewModel
        /// </summary>
        /// <param name="sender">RealtyAddressMatchTypesViewModel</param>
        /// <param name="e">Аргументы события</param>
        private void OnChangedRealtyAddressMatchTypesViewModelHandler(object sender, EventArgs e)
        {
            // A fresh address editor is built on Item.Address; the previous instance is dropped
            // together with its modified flag.
            addressSystemDataViewModel = new AddressSystemDataViewModel(Item.Address);
            // Applies the last object type again so that the new editor gets this type's field
            // visibility and disabled fields; without it, those settings would stay on the
            // discarded instance.
            SetTypeIndex(typeIndex);
            // The view reaches the editor through this property and must re-read it to show the
            // new instance; IsEnabledContentAddress changes with the match choice.
            NotifyPropertyChanged("ContentAddressSystemDataViewModel");
            NotifyPropertyChanged("IsEnabledContentAddress");
        }

        /// <summary>
        /// Записать отсутствие совпадения адреса
        /// </summary>
        public void SetRealityAddressIsCheckedNone()
        {
            // Setting the flag goes through the child's selection logic, which sets the switch to
            // None and raises the child's OnChanged, so the handler above runs too.
            realtyAddressMatchTypesViewModel.IsCheckedNone = true; 
        }

        #region Свойства

        /// <summary>
        /// Вид
        /// </summary>
        public string View
        {
            get { return Item.Type ?? string.Empty; }
            set
            {
                // Unlike the currency fields, this setter validates but raises no change event of
                // its own.
                if (Item.Type != value)
                {
                    Item.Type = value; 
                    NotifyPropertyChanged("View");
                    Validate();
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Отобразить сообщение об ошибке "Незаполненное поле для ввода Вид"
        /// </summary>
        public bool IsShowErrorUnfilledView
        {
            get { return Item.Type_errorType == ErrorType.Unfilled; }
        }

        /// <summary>
        /// Сообщение об ошибке Вид
        /// </summary>
        public string ErrorMessageView
        {
            get { return Item.Type_errorMessage; }
        }

        /// <summary>
        /// Получить/установить выбранный Вид
        /// </summary>
        public object ViewIndex
        {
            get { return Item.TypeIndex; }
            set
            {
                // A null selection becomes -1; any other value is unboxed as int and throws
                // InvalidCastException for another type.
                int val = -1;
                if (value != null)
                {
                    val = (int)value;
                }
                if (Item.TypeIndex != val)
                {
                    Item.TypeIndex = val;
                    NotifyPropertyChanged("ViewIndex");
                    // IsShowCountRooms reads Item.TypeIndex, so it is re-announced together with
                    // the index.
                    NotifyPropertyChanged("IsShowCountRooms");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Источник элементов "Вид"
        /// </summary>
        public IEnumerable<Item2Prop> SourceView
        {
            get { return sourceView; }
            set
            {
                // Reference comparison: each different list assigned by SetTypeIndex marks the
                // object modified.
                if (sourceView != value)
                {
                    sourceView = value;
                    NotifyPropertyChanged("SourceView");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Получить заголовок Вид
        /// </summary>
        public string HeaderView
        {
            get { return "Вид"; }
        }

        /// <summary>
        /// Количество комнат
        /// </summary>
        public string CountRooms
        {
            get { return Item.Rooms ?? string.Empty; }
            set
            {
                if (Item.Rooms != value)
                {
                    Item.Rooms = value;
                    NotifyPropertyChanged("CountRooms");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Получить заголовок количество комнат
        /// </summary>
        public string HeaderCountRooms
        {
            get { return "Количество комнат"; }
        }

        /// <summary>
        /// Отобразить количество комнат
        /// </summary>
        public bool IsShowCountRooms
        {
            get
            {
                // The typeIndex field is the object type given to SetTypeIndex, while
                // Item.TypeIndex is the position chosen in the kind list. Rooms show only for an
                // apartment (type 1) with the first kind selected. For example, SetTypeIndex(1)
                // sets ViewIndex to 0 and makes this true, and picking position 2 afterwards hides
                // it.
                return (typeIndex == 1) &&
                       (Item.TypeIndex == 0);
            }
        }

        /// <summary>
        /// Площадь
        /// </summary>
        public string Area
        {
            get { return Item.Area ?? string.Empty; }
            set
            {
                if (Item.Area != value)
                {
                    Item.Area = value;
                    NotifyPropertyChanged("Area");
                    IsModifed = true;
                }
            }
        }

        /// <summary>
        /// Получить заголовок Площадь
        /// </summary>
        public string HeaderArea
        {
            get { return "Площадь, м²"; }
        }

        /// <summary>
        /// Адрес системы коммуникаций объектов недвижимости
        /// </summary>
        public object ContentAddressSystemDataViewModel
        {
            get { return addressSystemDataViewModel; }
        }

        /// <summary>
        /// Совпадения адреса объектов недвижимости
        /// </summary>
        public object ContentRealtyAddressMatchTypes
        {
            get { return realtyAddressMatchTypesViewModel; }
        }
        
        /// <summary>
        /// Является ли адрес объекта недвижимости редактируем
        /// </summary>
        public bool IsEnabledContentAddress
        {
            // The address editor is enabled only while no match is chosen; selecting any match
            // type makes this false.
            get { return (Item.MatchAddressSwitch == RealtyAddressMatchTypes.None); }
        }

        /// <summary>
        /// Видимость компонента Совпадения адреса объектов недвижимости
        /// </summary>
        public bool IsVisibleContentRealtyAddressMatchTypes
        {
            // The match selector is shown only for types 0 and 1, a house and an apartment in
            // SetTypeIndex.
            get { return (typeIndex == 0 || typeIndex == 1); }
        }

        /// <summary>
        /// Была ли произведена модификация данных
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                // Reports modified if this object or either child is; for example, base false with
                // the address editor true gives true. A null child counts as unmodified.
                if (!base.IsModifed)
                {
                    if (addressSystemDataViewModel != null && addressSystemDataViewModel.IsModifed)
                    {
                        return true;
                    }
                    if (realtyAddressMatchTypesViewModel != null && realtyAddressMatchTypesViewModel.IsModifed)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            set
            {
                // The value is pushed down to both children, so clearing the flag here clears
                // theirs as well.
                base.IsModifed = value;

                if (addressSystemDataViewModel != null)
                {
                    addressSystemDataViewModel.IsModifed = value;
                }

                if (realtyAddressMatchTypesViewModel != null)
                {
                    realtyAddressMatchTypesViewModel.IsModifed = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Выбор отображения данных зависимо от типа объекта недвижимости.
        /// </summary>
        /// <param name="typeIndex">Тип объекта недвижимости</param>
        public void SetTypeIndex(int typeIndex)
        {
            // The type is stored first because IsShowCountRooms and
            // IsVisibleContentRealtyAddressMatchTypes, re-announced at the end, read this field.
            this.typeIndex = typeIndex;
            // The child's setter re-announces all six enabled flags on every assignment, even when
            // the value stays false.
            realtyAddressMatchTypesViewModel.IsRequaredAparetment = false;
            switch (this.typeIndex)
            {
                case 0: // Жилой дом
                    // Each case swaps the kind list. Only while no match is chosen does it show
                    // the address fields suited to that object: house number alone for a house,
                    // house, building and apartment for an apartment, object number for a garage
                    // and area number for a plot.
                    SourceView = Globals.DataSetSprs.HomesSpr31;
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = true;
                        addressSystemDataViewModel.IsBuildingNumberVisible = false;
                        addressSystemDataViewModel.IsApartmentVisible = false;
                        addressSystemDataViewModel.IsObjectNumberVisible = false;
                        addressSystemDataViewModel.IsAreaNumberVisible = false;
                    }
                    break;
                case 1: // Квартира
                    SourceView = Globals.DataSetSprs.Apartments31;
                    // Selecting the first kind makes IsShowCountRooms true; if that differs from
                    // the stored position, it also marks the object modified.
                    ViewIndex = 0;
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = true;
                        addressSystemDataViewModel.IsBuildingNumberVisible = true;
                        addressSystemDataViewModel.IsApartmentVisible = true;
                        addressSystemDataViewModel.IsObjectNumberVisible = false;
                        addressSystemDataViewModel.IsAreaNumberVisible = false;
                    }
                    // Only the apartment case requires this. It is cleared above for the other
                    // cases.
                    realtyAddressMatchTypesViewModel.IsRequaredAparetment = true;
                    break;
                case 2: // Гараж
                    SourceView = Globals.DataSetSprs.Garages31;
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = false;
                        addressSystemDataViewModel.IsBuildingNumberVisible = false;
                        addressSystemDataViewModel.IsApartmentVisible = false;
                        addressSystemDataViewModel.IsObjectNumberVisible = true;
                        addressSystemDataViewModel.IsAreaNumberVisible = false;
                    }
                    break;
                case 3: // Земельный участок
                    SourceView = Globals.DataSetSprs.Plots31;
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = false;
                        addressSystemDataViewModel.IsBuildingNumberVisible = false;
                        addressSystemDataViewModel.IsApartmentVisible = false;
                        addressSystemDataViewModel.IsObjectNumberVisible = false;
                        addressSystemDataViewModel.IsAreaNumberVisible = true;
                    }
                    break;
                default:
                    // Any other type clears the kind list and shows the same address fields as an
                    // apartment.
                    SourceView = null;
                    if (realtyAddressMatchTypesViewModel.IsCheckedNone)
                    {
                        addressSystemDataViewModel.IsHouseNumberVisible = true;
                        addressSystemDataViewModel.IsBuildingNumberVisible = true;
                        addressSystemDataViewModel.IsApartmentVisible = true;
                        addressSystemDataViewModel.IsObjectNumberVisible = false;
                        addressSystemDataViewModel.IsAreaNumberVisible = false;
                    }
                    break;
            }

            // With a match chosen, the per-case visibility is overridden and every type shows
            // house, building and apartment. For example, a garage (type 2) with a match no longer
            // shows the object number field.
            if (!realtyAddressMatchTypesViewModel.IsCheckedNone)
            {
                addressSystemDataViewModel.IsHouseNumberVisible = true;
                addressSystemDataViewModel.IsBuildingNumberVisible = true;
                addressSystemDataViewModel.IsApartmentVisible = true;
                addressSystemDataViewModel.IsObjectNumberVisible = false;
                addressSystemDataViewModel.IsAreaNumberVisible = false;
            }

            // These fields are disabled for every object type and every match choice.
            addressSystemDataViewModel.IsHouseNumberEnabled = false;
            addressSystemDataViewModel.IsApartmentEnabled = false;
            addressSystemDataViewModel.IsObjectNumberEnabled = false;
            addressSystemDataViewModel.IsAreaNumberEnabled = false;
            addressSystemDataViewModel.IsAdditionalInfoEnabled = false;

            // Re-announces the properties that depend on the type or on the kind list, so bound
            // controls refresh, and then has the address editor validate again.
            NotifyPropertyChanged("View");
            NotifyPropertyChanged("ViewIndex");
            NotifyPropertyChanged("CountRooms");
            NotifyPropertyChanged("IsShowCountRooms");
            NotifyPropertyChanged("IsVisibleContentRealtyAddressMatchTypes");
            addressSystemDataViewModel.Validate();
        }

        /// <summary>
        /// Адрес системы коммуникаций объектов недвижимости
        /// </summary>
        private AddressSystemDataViewModel addressSystemDataViewModel;

        /// <summary>
        /// Совпадения адреса объектов недвижимости
        /// </summary>
        private RealtyAddressMatchTypesViewModel realtyAddressMatchTypesViewModel;

        /// <summary>
        /// Вид(выбранный индекс)
        /// </summary>
        private int typeIndex;

        /// <summary>
        /// Источник множества элементов Вид
        /// </summary>
        private IEnumerable<Item2Prop> sourceView;
    }
}

/*
 * Edits one real estate item by wrapping parts of the RealEstateItemData in child view models:
 * address, address-match switches, purchase reason, source of funds and property type. The
 * constructor reads the header and item class from the parameter object, builds those children,
 * and then shapes them for the class. The class decides which address fields are shown, which
 * procession-type list is offered and which reason document types remain. Child events come back
 * through handlers that re-run Validate, or that rebuild the address view model when a match
 * switch changes. The item's own fields are exposed as bindable properties that turn null into an
 * empty string and mark the editor modified on change. IsModifed combines the editor's own flag
 * with the flags of all five children.
 */
namespace SPO.UI
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using SPO.DataClass;

  /// <summary>
  /// Вью модель для дочерней макси-редактирования
  /// </summary>
  public class RealEstateItemDataViewModel : ViewModelBaseChildEditor<RealEstateItemData>
  {
    #region Private Data Members

    /// <summary>
    /// Объявление AddressSystemDataViewModel
    /// </summary>
    private AddressSystemDataViewModel addressSystemDataViewModel;

    /// <summary>
    /// Модель ReasonViewModel
    /// </summary>
    private ReasonViewModel reasonViewModel;

    /// <summary>
    /// Модель SourceOfFundDataViewModel
    /// </summary>
    private SourceOfFundDataViewModel sourceOfFundDataViewModel;

    /// <summary>
    /// Вью модель вида недвижимости
    /// </summary>
    private TypePropertyDataViewModel typePropertyDataViewModel;

    /// <summary>
    /// Модель соответствия адреса
    /// </summary>
    private RealtyAddressMatchTypesViewModel realtyAddressMatchTypesViewModel;

    /// <summary>
    /// Интерфейс для ProcessionType
    /// </summary>
    private IEnumerable<Item2Prop> sourceProcessionType;

    #endregion

    #region Constructor

    /// <summary>
    /// Вью модель для дочерней макси-редактирования
    /// </summary>
    /// <param name="realEstateItemData">Объект данных для редактирования</param>
    /// <param name="parameter">Доп рараметры</param>
    public RealEstateItemDataViewModel(RealEstateItemData realEstateItemData, object parameter)
      : base(realEstateItemData, parameter)
    {
      // The check runs only after the base constructor has already received the item.
      if (realEstateItemData == null)
      {
        throw new ArgumentNullException("RealEstateItemDataViewModel.RealEstateItemData not to be null");
      }

      // A direct cast: a parameter of another type throws InvalidCastException here, and a null
      // parameter makes the next line throw NullReferenceException.
      var realEstateItemDataViewModelParameter = (RealEstateItemDataViewModelParameter)parameter;

      this.Title = realEstateItemDataViewModelParameter.Header;
      // The class is copied onto the item before any child is built, because every class-dependent
      // choice below reads this.Item.Class.
      this.Item.Class = realEstateItemDataViewModelParameter.REIItemCls;

      this.addressSystemDataViewModel = new AddressSystemDataViewModel(this.Item.Address);
      this.addressSystemDataViewModel.OnCountryChanged += this.CountryChanged;

      // Unlike the other children, which get one part of the item, the match-switch view model
      // receives the whole item.
      this.realtyAddressMatchTypesViewModel = new RealtyAddressMatchTypesViewModel(base.Item);
      // Only the Apartment class sets the apartment number as required for the match switches.
      this.realtyAddressMatchTypesViewModel.IsRequaredAparetment = this.Item.Class == REIItemCls.Apartment;

      this.realtyAddressMatchTypesViewModel.OnChanged += this.OnChangedRealtyAddressMatchTypesViewModelHandler;
 
      // The reason view model's kind depends on the class: Land gets IOEItemCls.RealStateOther and
      // every other class gets IOEItemCls.Contract.
      this.reasonViewModel = new ReasonViewModel(
        this.Item.PurchaseReason, this.Item.Class == REIItemCls.Land
        ? IOEItemCls.RealStateOther
        : IOEItemCls.Contract);

      // For Garage, the entry with Key 4 is dropped from the TOD3 document types. Other classes
      // get the full list here, which SelectShowItemClass may narrow further for Land.
      this.reasonViewModel.SourceDocumentType = this.Item.Class == REIItemCls.Garage
            ? Globals.DataSetSprs.TOD3.Where(i => i.Key != 4)
            : Globals.DataSetSprs.TOD3;
             
      // Any change reported by the reason view model re-runs validation of this item.
      this.reasonViewModel.OnChanged += this.reasonViewModelChangeDate;
      this.reasonViewModel.IsShowSelectedBasePurchase = false;
      this.sourceOfFundDataViewModel = new SourceOfFundDataViewModel(this.Item.SourceFunds);
      this.typePropertyDataViewModel = new TypePropertyDataViewModel(this.Item.PropertyType);
      
      // This call has to come after the address, match-switch and reason view models exist,
      // because it writes their flags and filters the reason document types.
      this.SelectShowItemClass(base.Item.Class);
      
      // Runs the error-check setup after every child exists, so that all of the null-guarded
      // branches in InitializeCheckErrors apply.
      InitializeCheckErrors();
    }

    #endregion
    #region Public and Private Methods

    /// <summary>
    /// Обробатываем ReasonViewModel OnChange
    /// </summary>
    /// <param name="sender">Объект вызвавший события</param>
    /// <param name="e">Данные события</param>

    private void reasonViewModelChangeDate(object sender, EventArgs e)
    {
    // Re-validates the whole item whenever the reason view model reports a change, for example a
    // changed reason date.
    Validate();
    }


    /// <summary>
    /// Событие при изменения страны
    /// </summary>
    private void CountryChanged()
    {
      // IsSourceOfFundEnabled is derived from the address country, so the view has to re-read it
      // whenever the country changes.
      this.NotifyPropertyChanged("IsSourceOfFundEnabled");
      Validate();
    }

    /// <summary>
    /// Выполняется событие
    /// </summary>
    /// <param name="sender">RealtyAddressMatchTypesViewModel</param>
    /// <param name="e">Объект параметры вызывающие событие</param>
    private void OnChangedRealtyAddressMatchTypesViewModelHandler(object sender, EventArgs e)
    {
      // A new address view model is built on every switch change, so the flags below apply to a
      // fresh instance; the OnCountryChanged subscription moves from the old one to the new one.
      this.addressSystemDataViewModel.OnCountryChanged -= this.CountryChanged;
      // The new instance wraps the same this.Item.Address, so the entered address values stay;
      // only the view model around them is replaced.
      this.addressSystemDataViewModel = new AddressSystemDataViewModel(this.Item.Address);
      this.addressSystemDataViewModel.OnCountryChanged += this.CountryChanged;
      // The new instance does not carry the old field flags, so they are applied again. This also
      // resets ProcessionTypeIndex to 0 for Apartment and filters the reason document types again
      // for Land.
      this.SelectShowItemClass(base.Item.Class);
      // Validates the rebuilt address view model so that its error state matches the current
      // address before the view binds to it.
      this.addressSystemDataViewModel.Validate();
      // The view is bound to the old instance until this notification makes it fetch the new one.
      this.NotifyPropertyChanged("ContetntAddress");
      // The enable state comes from Item.MatchAddressSwitch, so it is raised again after a switch
      // change.
      this.NotifyPropertyChanged("IsEnabledContetntAddress");
    }

    /// <summary>
    /// Меняем после изменения вида недвижимости
    /// и переключатели соответствия адреса
    /// </summary>
    /// <param name="realEstateItemClass">Выбранный вид недвижимости</param>
    private void SelectShowItemClass(REIItemCls realEstateItemClass)
    {
      // Each class branch sets the address field flags only while no match switch is checked, and
      // it always sets the procession-type list. The block after the switch then overrides the
      // address flags whenever a match switch is checked.
      switch (realEstateItemClass)
      {
        case REIItemCls.Land:
          // With no match switch checked, a Land item shows only the area number field.
          if (this.realtyAddressMatchTypesViewModel.IsCheckedNone)
          {
            this.addressSystemDataViewModel.IsHouseNumberVisible = false;
            this.addressSystemDataViewModel.IsHouseNumberEnabled = false;
            this.addressSystemDataViewModel.IsBuildingNumberVisible = false;
            this.addressSystemDataViewModel.IsApartmentVisible = false;
            this.addressSystemDataViewModel.IsApartmentEnabled = false;
            this.addressSystemDataViewModel.IsAreaNumberVisible = true;
            this.addressSystemDataViewModel.IsAreaNumberEnabled = true;
            this.addressSystemDataViewModel.IsObjectNumberVisible = false;
            this.addressSystemDataViewModel.IsObjectNumberEnabled = false;                      
          }
         
          // SourceProcessionType is built on this field, but it raises no change notification
          // here.
          this.sourceProcessionType = Globals.DataSetSprs.Plots31;
         
          // Drops the two contract types whose display text is listed from the Land document
          // types. Except returns distinct items, so any duplicates in the list are collapsed too.
          this.reasonViewModel.SourceDocumentType = reasonViewModel.SourceDocumentType
              .Except(reasonViewModel.SourceDocumentType.Where(p => p.Value == "Договор участия в долевом строительстве" ||
                                                                    p.Value == ("Договор передачи жилого помещения в собственность")));
          break;
        case REIItemCls.House:
          // With no match switch checked, a House item shows only the house number field.
          if (this.realtyAddressMatchTypesViewModel.IsCheckedNone)
          {
            this.addressSystemDataViewModel.IsHouseNumberVisible = true;
            this.addressSystemDataViewModel.IsHouseNumberEnabled = true;
            this.addressSystemDataViewModel.IsBuildingNumberVisible = false;
            this.addressSystemDataViewModel.IsApartmentVisible = false;
            this.addressSystemDataViewModel.IsApartmentEnabled = false;
            this.addressSystemDataViewModel.IsAreaNumberVisible = false;
            this.addressSystemDataViewModel.IsAreaNumberEnabled = false;
            this.addressSystemDataViewModel.IsObjectNumberVisible = false;
            this.addressSystemDataViewModel.IsObjectNumberEnabled = false;            
          }

          this.sourceProcessionType = Globals.DataSetSprs.HomesSpr31;
          break;
        case REIItemCls.Apartment:
          // address
          if (this.realtyAddressMatchTypesViewModel.IsCheckedNone)
          {
            // With no match switch checked, an Apartment item shows and enables the house number
            // and apartment fields and shows the building number field.
            this.addressSystemDataViewModel.IsHouseNumberVisible = true;
            this.addressSystemDataViewModel.IsHouseNumberEnabled = true;

            this.addressSystemDataViewModel.IsBuildingNumberVisible = true;
            this.addressSystemDataViewModel.IsApartmentVisible = true;
            this.addressSystemDataViewModel.IsApartmentEnabled = true;

            this.addressSystemDataViewModel.IsAreaNumberVisible = false;
            this.addressSystemDataViewModel.IsAreaNumberEnabled = false;
           
            this.addressSystemDataViewModel.IsObjectNumberVisible = false;
            this.addressSystemDataViewModel.IsObjectNumberEnabled = false;     
          }
          
          this.sourceProcessionType = Globals.DataSetSprs.Apartments31;  
          // Goes through the property setter, so when the stored index differs from 0 the item is
          // marked modified and ProcessionTypeIndex is raised. This happens during construction as
          // well.
          ProcessionTypeIndex = 0;
          break;
        case REIItemCls.Garage:
          // address
          if (this.realtyAddressMatchTypesViewModel.IsCheckedNone)
          {
            // With no match switch checked, a Garage item shows only the object number field.
            this.addressSystemDataViewModel.IsHouseNumberVisible = false;
            this.addressSystemDataViewModel.IsHouseNumberEnabled = false;

            this.addressSystemDataViewModel.IsBuildingNumberVisible = false;
            this.addressSystemDataViewModel.IsApartmentVisible = false;
            this.addressSystemDataViewModel.IsApartmentEnabled = false;

            this.addressSystemDataViewModel.IsAreaNumberVisible = false;
            this.addressSystemDataViewModel.IsAreaNumberEnabled = false;

            this.addressSystemDataViewModel.IsObjectNumberVisible = true;
            this.addressSystemDataViewModel.IsObjectNumberEnabled = true;           
          }
          
          this.sourceProcessionType = Globals.DataSetSprs.Garages31;
          break;
     
        // Covers every class not handled above, including OtherEstate. These classes get the full
        // house, building and apartment layout.
        default:
          // address
          if (this.realtyAddressMatchTypesViewModel.IsCheckedNone)
          {
            this.addressSystemDataViewModel.IsHouseNumberVisible = true;
            this.addressSystemDataViewModel.IsHouseNumberEnabled = true;

            this.addressSystemDataViewModel.IsBuildingNumberVisible = true;
            this.addressSystemDataViewModel.IsApartmentVisible = true;
            this.addressSystemDataViewModel.IsApartmentEnabled = true;

            this.addressSystemDataViewModel.IsAreaNumberVisible = false;
            this.addressSystemDataViewModel.IsAreaNumberEnabled = false;

            this.addressSystemDataViewModel.IsObjectNumberVisible = false;
            this.addressSystemDataViewModel.IsObjectNumberEnabled = false;
          }

          // With no list set, SourceProcessionType returns null for these classes.
          this.sourceProcessionType = null;
          break;

      }

      // Applies to every class once a match switch is checked. For example, an Apartment item with
      // a switch checked shows the house, building and apartment fields, but the apartment field
      // cannot be edited.
      if (!this.realtyAddressMatchTypesViewModel.IsCheckedNone)
      {
        // address
        this.addressSystemDataViewModel.IsHouseNumberVisible = true;
        this.addressSystemDataViewModel.IsHouseNumberEnabled = true;

        this.addressSystemDataViewModel.IsBuildingNumberVisible = true;
        this.addressSystemDataViewModel.IsApartmentVisible = true;
        this.addressSystemDataViewModel.IsApartmentEnabled = false;

        this.addressSystemDataViewModel.IsAreaNumberVisible = false;
        this.addressSystemDataViewModel.IsAreaNumberEnabled = false;

        this.addressSystemDataViewModel.IsObjectNumberVisible = false;
        this.addressSystemDataViewModel.IsObjectNumberEnabled = false;     
      }
    }

    /// <summary>
    /// Инициализация проверки ошибок
    /// </summary>
    public override void InitializeCheckErrors()
    {
      // The null checks let this method run while a child has not yet been created; the
      // constructor calls it last, when all of them exist.
      if (this.addressSystemDataViewModel != null)
      {
        this.addressSystemDataViewModel.InitializeCheckErrors();
      }

      if (this.reasonViewModel != null)
      {
        this.reasonViewModel.InitializeCheckErrors();
      }

      if (this.typePropertyDataViewModel != null)
      {
        this.typePropertyDataViewModel.InitializeCheckErrors();
      }

      // Registers this editor on the item as the view to be notified.
      base.Item.NotifiedView = this;
      // Clearing first keeps repeated calls from adding the same entries twice.
      base.Item.DataVSViewProps.Clear();
      // Each entry pairs a name before the '@' with a name after it. Here both names are the same,
      // for the two fields that this editor validates directly.
      base.Item.DataVSViewProps.Add("ProcessionType@ProcessionType");
      base.Item.DataVSViewProps.Add("Area@Area");
    }

    #endregion

    #region Не редактируемый вариант отображения

    /// <summary>
    /// Вид недвижимости
    /// </summary>
    public string ProcessionType
    {
      // Null is shown as an empty string, so the view never binds to null.
      get { return base.Item.ProcessionType != null ? base.Item.ProcessionType : string.Empty; }
      set
      {
        // Assigning the same value again does not notify, validate or set the modified flag.
        if (base.Item.ProcessionType != value)
        {
          base.Item.ProcessionType = value;
          NotifyPropertyChanged("ProcessionType");
          // Only ProcessionType and Area re-validate when set; RoomsCount and ProcessionTypeIndex
          // only notify and mark the item modified.
          Validate();
          base.IsModifed = true;
        }
      }
    }

    /// <summary>
    /// Получить или задать значение ErrorUnfilled для ProcessionType
    /// </summary>
    public bool IsShowErrorUnfilledProcessionType
    {
      // Only a Fatal error type on the field counts as unfilled.
      get { return base.Item.ProcessionType_errorType == ErrorType.Fatal; }
    }

    /// <summary>
    /// Получить или задать значение ErrorMessage
    /// для ProcessionType
    /// </summary>
    public string ErrorMessageProcessionType
    {
      get { return base.Item.ProcessionType_errorMessage; }
    }

    /// <summary>
    /// Заголовок ProcessionType
    /// </summary>
    public string HeaderProcessionType
    {
      get
      {
        return "Вид имущества";
      }
    }
    
    /// <summary>
    /// вид имущества - индекс его в выпадающем списке
    /// </summary>
    public int ProcessionTypeIndex
    {
      // The index is stored on the item itself, so it persists with the item, unlike the list it
      // indexes.
      get { return base.Item.ProcessionTypeIndex; }
      set
      {
        if (base.Item.ProcessionTypeIndex != value)
        {
          base.Item.ProcessionTypeIndex = value;
          NotifyPropertyChanged("ProcessionTypeIndex");
          base.IsModifed = true;
        }
      }
    }

    /// <summary>
    /// Список видов имущества
    /// </summary>
    public IEnumerable<Item2Prop> SourceProcessionType
    {
      // The list is chosen by SelectShowItemClass: Plots31, HomesSpr31, Apartments31 or Garages31,
      // and null for any other class.
      get { return this.sourceProcessionType; }
    }

    /// <summary>
    /// Количество комнат
    /// </summary>
    public string RoomsCount
    {
      // Null is shown as an empty string, like ProcessionType.
      get { return base.Item.RoomsCount != null ? base.Item.RoomsCount : string.Empty; }
      set
      {
        if (base.Item.RoomsCount != value)
        {
          base.Item.RoomsCount = value;
          NotifyPropertyChanged("RoomsCount");
          base.IsModifed = true;
        }
      }
    }

    /// <summary>
    /// Заголовок RoomsCount
    /// </summary>
    public string HeaderRoomsCount
    {
      get
      {
        return "Количество комнат";
      }
    }
    
    /// <summary>
    /// Скрывать/отображать RoomsCount
    /// </summary>
    public bool IsShowRoomsCount
    {
      get
      {
        // True only for apartments whose procession type is the first entry (index 0) of
        // Apartments31.
        return
          this.Item.Class == REIItemCls.Apartment &&
          this.ProcessionTypeIndex == 0;
      }
    }

    /// <summary>
    /// Вид объекта недвижимости
    /// </summary>
    public object ContentPropertyType
    {
      // Exposed as object so the view can choose a template for the child view model.
      get { return this.typePropertyDataViewModel; }
    }

    /// <summary>
    /// Переключатели соответствия адреса
    /// </summary>
    public object ContentRealtyAddressMatchTypes
    {
      get { return this.realtyAddressMatchTypesViewModel; }
    }

    /// <summary>
    /// Скрывать/отображать ContentRealtyAddressMatchTypes
    /// </summary>
    public bool IsShowRealtyAddressMatchTypes
    {
      get
      {
        // The match switches are offered for Apartment and House only.
        return this.Item.Class == REIItemCls.Apartment 
          || this.Item.Class == REIItemCls.House;
      }
    }

    /// <summary>
    /// Местонахождение (адрес)
    /// </summary>
    public object ContetntAddress
    {
      // Returns whichever instance is current; a match-switch change replaces it, and
      // ContetntAddress is raised when that happens.
      get { return this.addressSystemDataViewModel; }
    }

    /// <summary>
    /// Доступен/недоступен компонент местонахождения (адрес)
    /// </summary>
    public bool IsEnabledContetntAddress
    {
      // The stored switch value is cast to eContainsTri; the address can be edited only when it
      // equals None.
      get { return ((eContainsTri)this.Item.MatchAddressSwitch) == eContainsTri.None; }
    }

    /// <summary>
    /// Заголовок для Address
    /// </summary>
    public string HeaderAddress
    {
      get
      {
        return "Местонахождение (адрес)";
      }
    }

    /// <summary>
    /// Получить или задать признак открытого состояния панели
    /// </summary>
    public bool IsExpandedAddress
    {
      get { return true; }
    }

    /// <summary>
    /// Площадь
    /// </summary>
    public string Area
    {
      // Null is shown as an empty string; the setter validates, like ProcessionType.
      get { return base.Item.Area != null ? base.Item.Area : string.Empty; }
      set
      {
        if (base.Item.Area != value)
        {
          base.Item.Area = value;
          NotifyPropertyChanged("Area");
          Validate();
          base.IsModifed = true;
        }
      }
    }

    /// <summary>
    /// Получить или задать значение ErrorUnfilled для Area
    /// </summary>
    public bool IsShowErrorUnfilledArea
    {
      // Only a Fatal error type on Area counts as unfilled.
      get { return base.Item.Area_errorType == ErrorType.Fatal; }
    }

    /// <summary>
    /// Получить или задать значение ErrorMessage
    /// для Area
    /// </summary>
    public string ErrorMessageArea
    {
      get { return base.Item.Area_errorMessage; }
    }

    /// <summary>
    /// Заголовок Area
    /// </summary>
    public string HeaderArea
    {
      get
      {
        return "Площадь, м²";
      }
    }

    /// <summary>
    /// Получить или задать ContentReason
    /// Основания приобретения
    /// </summary>
    public object ContentReason
    {
      get { return this.reasonViewModel; }
    }

    /// <summary>
    /// Заголовок для ContentReason
    /// </summary>
    public string HeaderContentReason
    {
      get
      {
        return "Основания приобретения";
      }
    }

    /// <summary>
    /// Получить или задать признак открытого состояния панели
    /// </summary>
    public bool IsExpandedContentReason
    {
      get { return true; }
    }

    /// <summary>
    /// Получить или задать SourceOfFunds
    /// Источники поступлений
    /// </summary>
    public object ContentSourceOfFundData
    {
      get { return this.sourceOfFundDataViewModel; }
    }

    /// <summary>
    /// Получить или задать является ли Источники поступлений для редактирования
    /// </summary>
    public bool IsSourceOfFundEnabled
    {
      get
      {
        // Enabled only when the address country differs from Globals.Countries.DefaultCountry;
        // CountryChanged raises this property again.
        return this.Item.Address.Country != Globals.Countries.DefaultCountry;
      }
    }

    /// <summary>
    /// Заголовок для SourceOfFunds
    /// </summary>
    public string HeaderContentSourceOfFundData
    {
      get
      {
        return "Источник средств";
      }
    }

    /// <summary>
    /// Получить или задать признак открытого состояния панели
    /// </summary>
    public bool IsExpandedContentSourceOfFundData
    {
      get { return true; }
    }

    /// <summary>
    /// Получить или задать прочее имущество
    /// </summary>
    public bool IsOther
    {
      // IsOther and IsNotOther are exact complements, which lets the view switch layouts on either
      // one.
      get { return this.Item.Class == REIItemCls.OtherEstate; }
    }

    /// <summary>
    /// Получить или задать не прочее имущество
    /// </summary>
    public bool IsNotOther
    {
      get { return this.Item.Class != REIItemCls.OtherEstate; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Есть ли были изменения
    /// </summary>
    public override bool IsModifed
    {
      get
      {
        // Returns true at once when the editor's own flag is set. Otherwise it asks each non-null
        // child in turn and returns true at the first modified one.
        if (!base.IsModifed)
        {
          if (this.addressSystemDataViewModel != null && this.addressSystemDataViewModel.IsModifed)
          {
            return true;
          }

          if (this.reasonViewModel != null && this.reasonViewModel.IsModifed)
          {
            return true;
          }

          if (this.sourceOfFundDataViewModel != null && this.sourceOfFundDataViewModel.IsModifed)
          {
            return true;
          }

          if (this.typePropertyDataViewModel != null && this.typePropertyDataViewModel.IsModifed)
          {
            return true;
          }

          if (this.realtyAddressMatchTypesViewModel != null && this.realtyAddressMatchTypesViewModel.IsModifed)
          {
            return true;
          }
        }
        else
        {
          return true;
        }

        // Reached only when the editor and all five children are unmodified.
        return false;
      }
      set
      {
        // The setter pushes the same value to the editor and to each non-null child. Setting false
        // therefore clears the flag everywhere, and the getter then returns false until something
        // changes.
        base.IsModifed = value;

        if (this.addressSystemDataViewModel != null)
        {
          this.addressSystemDataViewModel.IsModifed = value;
        }

        if (this.reasonViewModel != null)
        {
          this.reasonViewModel.IsModifed = value;
        }

        if (this.sourceOfFundDataViewModel != null)
        {
          this.sourceOfFundDataViewModel.IsModifed = value;
        }

        if (this.typePropertyDataViewModel != null)
        {
          this.typePropertyDataViewModel.IsModifed = value;
        }

        if (this.realtyAddressMatchTypesViewModel != null)
        {
          this.realtyAddressMatchTypesViewModel.IsModifed = value;
        }
      }
    }

    #endregion
  }
}

namespace SPO.UI
{
  using System;
  using SPO.DataClass;

  /// <summary>
  /// Макет ItemRealEstateItemDataViewModel
  /// </summary>
  public class ItemRealEstateItemDataViewModel : ViewModelBaseChildVisualizer<RealEstateItemData>
  {
    #region Private Data Members

    /// <summary>
    /// REIItemCls
    /// </summary>
    private REIItemCls rEIItemCls;

    #endregion

    /// <summary>
    /// Макет ItemRealEstateItemDataViewModel
    /// </summary>
    /// <param name="realEstateItemData">Объект</param>
    /// <param name="parameter">Объект параметров</param>
    public ItemRealEstateItemDataViewModel(RealEstateItemData realEstateItemData, object parameter)
      : base(realEstateItemData, parameter)
    {
      if (realEstateItemData == null)
      {
        throw new ArgumentNullException("ItemRealEstateItemDataViewModel.RealEstateItemData not to be null");
      }

      // The parameter must be a RealEstateItemDataViewModelParameter; the class is taken from it
      // rather than from the item.
      var realEstateItemDataViewModelParameter = (RealEstateItemDataViewModelParameter)parameter;
      this.rEIItemCls = realEstateItemDataViewModelParameter.REIItemCls;
    }

    /// <summary>
    /// Получить или задать HeaderProcessionType
    /// </summary>
    public string HeaderProcessionType
    {
      // GetCol1Str is called twice; a null result is shown as an empty string.
      get { return base.Item.GetCol1Str(rEIItemCls) != null ? base.Item.GetCol1Str(rEIItemCls) : string.Empty; }
    }

    /// <summary>
    /// Получить или задать HeaderPropertyType
    /// </summary>
    public string HeaderPropertyType
    {
      get { return base.Item.GetTOP(); }
    }

    /// <summary>
    /// Получить или задать HeaderAddress
    /// </summary>
    public string HeaderAddress
    {
      // Address is read without a null check, so an item with no address throws here.
      get { return base.Item.Address.ToString(); }
    }

    /// <summary>
    /// Получить или задать HeaderArea
    /// </summary>
    public string HeaderArea
    {
      get { return base.Item.Area; }
    }

    /// <summary>
    /// Получить или задать HeaderPurchaseReasonAndSourceFunds
    /// </summary>
    public string HeaderPurchaseReasonAndSourceFunds
    {
      get { return base.Item.GetContract() != null ? base.Item.GetContract() : string.Empty; }
    }

    /// <summary>
    /// Получить или задать IsShowErrorUnfilled
    /// для недополненного RealEstateItemData
    /// </summary>
    public bool IsShowErrorUnfilledRealEstateItemData
    {
      // Fatal means required fields are unfilled; Common marks the invalid-date case shown by the
      // next property.
      get { return base.Item.errorType == ErrorType.Fatal; }
    }

    /// <summary>
    /// Получить или задать IsShowErrorDateValid
    /// для неверной даты для ликвидируемой недвимости в RealEstateItemData
    /// </summary>
    public bool IsShowErrorDateValidRealEstateItemData
    {
      get { return base.Item.errorType == ErrorType.Common; }
    }

    /// <summary>
    /// Получить или задать ErrorMessage
    /// для RealEstateItemData
    /// </summary>
    public string ErrorMessageHeaderRealEstateItemData
    {
      get { return base.Item.errorMessage; }
    }

    /// <summary>
    /// Инициализация проверки ошибок
    /// </summary>
    public override void InitializeCheckErrors()
    {      
    }
  }
}

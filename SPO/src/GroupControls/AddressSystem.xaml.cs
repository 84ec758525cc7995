/*
 * Wraps an inner address grid control (addrSysGrid) in a titled, expandable block. Nearly every
 * property, the country-selection event, the fill check and the Data value are passed straight
 * through to that grid. The header title, header margin, expander padding and help button belong
 * to this control itself. Change notifications flow upward: the grid's OnChanged calls onChanged,
 * which sets IsChanged, which runs the grid's fill check and then raises this control's own
 * OnChanged. Init must be called with the shared GlobalData before the help button is used,
 * because the click handler reads gData.ParentPage.
 */
using System;
using System.Windows.Controls;
using System.Windows;

using SPO.DataClass;

namespace SPO.GroupControls
{
  /// <summary>
  /// Interaction logic for AddressSystem.xaml
  /// </summary>
  public partial class AddressSystem : UserControl
  {
    /// <summary>
    /// Shared application data; it stays null until Init runs, and here it is used only to reach
    /// the parent page for the help window.
    /// </summary>
    private SPO.Main.GlobalData gData;
    /// <summary>
    /// A public delegate field rather than an event, so a parent assigns a handler directly; it is
    /// raised only when IsChanged is set to true.
    /// </summary>
    public EventHandler<System.Windows.RoutedEventArgs> OnChanged = null;
    bool FIsChanged = false;
    public AddressSystem()
    {
      InitializeComponent();
      // Hooked up in the constructor, before Init, so edits in the grid mark this control as
      // changed from the start.
      addrSysGrid.OnChanged = onChanged;
    }

    public void Init(SPO.Main.GlobalData AGlobalData)
    {
      this.gData = AGlobalData;
      // Passes the same GlobalData on to the grid for its own setup.
      this.addrSysGrid.Init(gData);
    }

    #region свойства
    public double offsetLeft
    {
      get
      {
        return addrSysGrid.offsetLeft;
      }
      set
      {
        addrSysGrid.offsetLeft = value;
      }
    }

    public double FirstColumnWidth
    {
      get
      {
        return addrSysGrid.FirstColumnWidth;
      }
      set
      {
        addrSysGrid.FirstColumnWidth = value;
      }
    }

    public double SecondColumnWidth
    {
      get
      {
        return addrSysGrid.SecondColumnWidth;
      }
      set
      {
        addrSysGrid.SecondColumnWidth = value;
      }
    }

    public double HeaderFontSize
    {
      get { return PlaceOfIncorporation_Title.FontSize; }
      set { PlaceOfIncorporation_Title.FontSize = value; }
    }

    public FontWeight HeaderFontWeight
    {
      get { return PlaceOfIncorporation_Title.FontWeight; }
      set { PlaceOfIncorporation_Title.FontWeight = value; }
    }

    public Thickness HeaderMargin
    {
      get { return this.GridHeader.Margin; }
      set { GridHeader.Margin = value; }
    }

    public string HeaderText
    {
      get { return PlaceOfIncorporation_Title.Text; }
      set { PlaceOfIncorporation_Title.Text = value; }
    }

    public Thickness MainPadding
    {
      get { return expander.Padding; }
      set { expander.Padding = value; }
    }

    public bool EnableHelpButton
    {
      get
      {
        return PlaceOfIncorporation_Info.Visibility == System.Windows.Visibility.Visible;
      }
      set
      {
        // Visible and Hidden are the only two states used; Hidden keeps the button's space in the
        // header, so the title does not shift when help is switched off.
        if (value)
        {
          PlaceOfIncorporation_Info.Visibility = System.Windows.Visibility.Visible;
        }
        else
        {
          PlaceOfIncorporation_Info.Visibility = System.Windows.Visibility.Hidden;
        }
      }
    }



    #endregion

    void PlaceOfIncorporation_Info_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // Shows a fixed help text about how to fill in the registration address, with an empty
      // title; the text holds two bullet points separated by a line break.
      gData.ParentPage.ShowInfoWin(string.Empty, "•	Адрес места регистрации указывается по состоянию на дату представления справки, на основании записи в паспорте или ином документе, подтверждающем регистрацию по месту жительства (наименование субъекта Российской Федерации, района, города, иного населенного пункта, улицы, номер дома и квартиры, почтовый индекс). При наличии временной регистрации ее адрес указывается в скобках. При отсутствии постоянной регистрации указывается временная (по паспорту). В случае если служащий (работник), гражданин, член его семьи не проживает по адресу места регистрации, в скобках указывается адрес фактического проживания.\n•	В случае, если нужный элемент адреса отсутствует в справочнике адресов (например, в справочнике отсутствует нужная улица), данные сведения следует указать в поле «Дополнение или другой формат адреса».");
    }

    void onChanged(object sender, RoutedEventArgs e)
    {
      IsChanged = true;
    }

    /// <summary>
    /// Setting true runs the grid's fill check and then notifies the parent; setting false only
    /// clears the flag and raises nothing, so a parent can reset it after saving without getting a
    /// change event.
    /// </summary>
    public bool IsChanged
    {
      get { return FIsChanged; }
      set
      {
        FIsChanged = value;
        if (FIsChanged)
        {
          // The return value is not used here; the grid's check simply runs on each change before
          // the parent hears about it.
          IsGoodFill();
          if (this.OnChanged != null)
          {
            OnChanged(this, new RoutedEventArgs());
          }
        }
      }
    }

    /// <summary>
    /// Subscriptions are stored on the grid's event, so handlers receive whatever sender and
    /// arguments the grid supplies, not this control.
    /// </summary>
    public event EventHandler<SPO.Main.CountrySelectAddressEventArgs> onSelectCountry
    {
      add
      {
        addrSysGrid.onChangeSelectedCountry += value;
      }
      remove
      {
        addrSysGrid.onChangeSelectedCountry -= value;
      }
    }

    public bool IsGoodFill()
    {
      return addrSysGrid.IsGoodFill();
    }

    public Boolean IsExpand
    {
      get
      {
        return addrSysGrid.IsExpand;
      }
    }

    /// <summary>
    /// Reads and writes both go to the grid, so the AddressSystemData content is defined there;
    /// this control keeps no copy of its own.
    /// </summary>
    public AddressSystemData Data
    {
      get
      {
        return addrSysGrid.Data;
      }
      set
      {
        addrSysGrid.Data = value;
      }
    }

    public Boolean IsDopInfoRequild
    {
      get
      {
        return addrSysGrid.IsDopInfoRequild;
      }
      set
      {
        addrSysGrid.IsDopInfoRequild = value;
      }
    }

    public Boolean IsCountryEnabled
    {
      get { return addrSysGrid.IsCountryEnabled; }
      set { addrSysGrid.IsCountryEnabled = value; }
    }

    public Boolean IsOtherFormatEnabled
    {
      get
      {
        return addrSysGrid.IsOtherFormatEnabled;
      }
      set
      {
        addrSysGrid.IsOtherFormatEnabled = value;
      }
    }

    public Boolean IsApartmentEnabled
    {
      get
      {
        return addrSysGrid.IsApartmentEnabled;
      }
      set
      {
        addrSysGrid.IsApartmentEnabled = value;
      }
    }

    public Boolean IsIndexEnabled
    {
      get
      {
        return addrSysGrid.IsIndexEnabled;
      }
      set
      {
        addrSysGrid.IsIndexEnabled = value;
      }
    }

    public Boolean IsNumberAreaEnabled
    {
      get
      {
        return addrSysGrid.IsNumberAreaEnabled;
      }
      set
      {
        addrSysGrid.IsNumberAreaEnabled = value;
      }
    }

    public Boolean IsNumberObjectEnabled
    {
      get
      {
        return addrSysGrid.IsNumberObjectEnabled;
      }
      set
      {
        addrSysGrid.IsNumberObjectEnabled = value;
      }
    }

    public Boolean IsHouseEnabled
    {
      get
      {
        return addrSysGrid.IsHouseEnabled;
      }
      set
      {
        addrSysGrid.IsHouseEnabled = value;
      }
    }

    public Boolean IsKorpusEnabled
    {
      get
      {
        return addrSysGrid.IsKorpusEnabled;
      }
      set
      {
        addrSysGrid.IsKorpusEnabled = value;
      }
    }

    public Boolean IsAdditionalEnabled
    {
      get
      {
        return addrSysGrid.IsAdditionalEnabled;
      }
      set
      {
        addrSysGrid.IsAdditionalEnabled = value;
      }
    }

    #region Validation

    /// <summary>
    /// This region only forwards the apartment and korpus validation switches; the grid decides
    /// what they check.
    /// </summary>
    public Boolean IsValidateApartment
    { 
      get { return addrSysGrid.IsValidateApartment; }
      set { addrSysGrid.IsValidateApartment = value; }
    }

    public Boolean IsValidateKorpus
    {
      get { return addrSysGrid.IsValidateKorpus; }
      set { addrSysGrid.IsValidateKorpus = value; }
    }
    #endregion

  }
}

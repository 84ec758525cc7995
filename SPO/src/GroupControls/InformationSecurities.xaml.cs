/*
 * A form section for securities: a type combo, a combo for the kind of security, and a stake
 * field. Both optional grid rows start collapsed. Choosing type index 0 reveals Row1, index 1
 * reveals Row2, and any other choice keeps both hidden. Init fills the two combos from the
 * TypeSecurities and Securities reference tables through Const.FillComboBox and attaches
 * FloatMax100 validation to the stake. Data copies the fields to and from an
 * InformationSecuritiesData object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.Main;

namespace SPO.GroupControls
{
  /// <summary>
  /// Interaction logic for InformationSecurities.xaml
  /// </summary>
  public partial class InformationSecurities : UserControl
  {
    GlobalData gData;
    public InformationSecurities()
    {
      InitializeComponent();
      // Collapsed at construction, so neither optional row shows until a type is chosen.
      ShowHideRow1(false);
      ShowHideRow2(false);

    }
    public void Init(GlobalData AGlobalData)
    {
      gData = AGlobalData;
      Const.FillComboBox(Type, gData.DataSetSprs.TypeSecurities);
      Const.FillComboBox(TypeSecurities, gData.DataSetSprs.Securities);

      new CustomValidation(new List<CustomValidationItem>()
            {
                new CustomValidationItem(Stake, CustomValidationType.FloatMax100),
            }).InitItems();
    }
    /// <summary>
    /// True if the type, stake or security-kind field shows an error.
    /// </summary>
    public bool IsExpand { get { return Type.IsShowError || Stake.IsShowError || TypeSecurities.IsShowError; } }
    private void Type_onSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Both rows are collapsed first so only the row matching the new index stays visible.
      // Example: switching from index 0 to 1 hides Row1 and shows Row2, and index -1 hides both.
      ShowHideRow1(false);
      ShowHideRow2(false);
      switch (Type.SelectedIndex)
      {
        case 0: ShowHideRow1(true); break;
        case 1: ShowHideRow2(true); break;
      }
    }

    private void ShowHideRow1(bool flag)
    {
      ShowHideRow(flag, Row1);
    }
    private void ShowHideRow2(bool flag)
    {
      ShowHideRow(flag, Row2);
    }
    private void ShowHideRow(bool flag, RowDefinition Row)
    {
      // Auto sizes the row to its content; a zero pixel height hides the row while its controls
      // stay in the grid.
      if (flag)
        Row.Height = GridLength.Auto;
      else
        Row.Height = new GridLength(0, GridUnitType.Pixel);
    }

    public double col1width
    {
      get
      {
        return column1.Width.Value;
      }
      // These setters only resize this grid's columns; no child control is given the widths.
      set
      {
        column1.Width = new GridLength(value, GridUnitType.Pixel);
      }
    }
    public double col2width
    {
      get
      {
        return column2.Width.Value;
      }
      set
      {
        column2.Width = new GridLength(value, GridUnitType.Pixel);
      }
    }
    public double col3width
    {
      get
      {
        return column3.Width.Value;
      }
      set
      {
        column3.Width = new GridLength(value, GridUnitType.Pixel);
      }
    }

    public double HeaderFontSize
    {
      get
      {
        return header.FontSize;
      }
      set
      {
        header.FontSize = value;
      }
    }
    public FontWeight HeaderFontWeight { get { return header.FontWeight; } set { header.FontWeight = value; } }
    public Thickness HeaderMargin { get { return GridHeader.Margin; } set { GridHeader.Margin = value; } }
    public string HeaderText { get { return header.Text; } set { header.Text = value; } }

    public InformationSecuritiesData Data
    {
      get
      {
        InformationSecuritiesData result = new InformationSecuritiesData();
        result.Type = Type.Text;
        result.TypeIndex = Type.SelectedIndex;
        result.Percent = Stake.Text;
        result.View = TypeSecurities.Text;
        result.ViewIndex = TypeSecurities.SelectedIndex;
        return result;
      }
      set
      {
        // A null value leaves the fields unchanged; for each combo, Text is restored before
        // SelectedIndex.
        if (value != null)
        {
          Type.Text = value.Type;
          Type.SelectedIndex = value.TypeIndex;
          Stake.Text = value.Percent;
          TypeSecurities.Text = value.View;
          TypeSecurities.SelectedIndex = value.ViewIndex;
        }
      }
    }


  }

}

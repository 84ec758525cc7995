/*
 * Keeps an editable list of SourceFundItem rows inside GridItemList, with Items mirroring the
 * grid's row order. Init stores GlobalData and adds the first row. The add button appends rows,
 * and each row's delete button removes that row, after which the grid is rebuilt from Items. After
 * every add or delete, CalcNumbers renumbers the rows from 1 and hides the delete button when only
 * one row is left. Data reads every row into a SourceOfFundData and, when set, replaces all rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

using SPO.DataClass;

namespace SPO.GroupControls
{
  /// <summary>
  /// Interaction logic for SourceFunds.xaml
  /// </summary>
  public partial class SourceFunds : UserControl
  {
    #region Поля класса

    private SPO.Main.GlobalData gData;
    /// <summary>
    /// The order here is both the display order and the numbering order.
    /// </summary>
    private List<SourceFundItem> Items = new List<SourceFundItem>();
    
    #endregion

    public SourceFunds()
    {
      InitializeComponent();
    }

    public void Init(SPO.Main.GlobalData AGlobalData)
    {
      this.gData = AGlobalData;
      // Starts with one empty row.
      AddSourceFund(GridItemList, null);
    }

    /// <summary>
    /// True when at least one row reports a validation error.
    /// </summary>
    public Boolean IsExpand
    {
      get
      {
        Boolean IsExpand = false;
        if (Items != null)
        {
          foreach (SourceFundItem it in Items)
          {
            if (it.IsExpand)
            {
              IsExpand = it.IsExpand;
            }
          }
        }
        return IsExpand;
      }
    }

    public double col1width
    {
      get { return column1.Width.Value;  }
      set { column1.Width = new GridLength(value, GridUnitType.Pixel); }
    }

    public double col2width
    {
      get { return column2.Width.Value; }
      set { column2.Width = new GridLength(value, GridUnitType.Pixel); }
    }

    public double col3width
    {
      get { return column3.Width.Value; }
      set { column3.Width = new GridLength(value, GridUnitType.Pixel); }
    }

    #region HEADERS
    public double HeaderFontSize
    {
      get { return header.FontSize; }
      set { header.FontSize = value; }
    }

    public FontWeight HeaderFontWeight
    {
      get { return header.FontWeight; }
      set { header.FontWeight = value; }
    }

    public Thickness HeaderMargin
    {
      get { return this.GridHeader.Margin; }
      set { GridHeader.Margin = value; }
    }

    public string HeaderText
    {
      get { return header.Text; }
      set { header.Text = value; }
    }

    #endregion

    private void bt_add_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // Init must have run first, because new rows read gData in their constructor.
      AddSourceFund(GridItemList, null);
    }

    /// <summary>
    /// Both call sites pass null, so a new row is created each time; only the first three column
    /// widths are copied, and the row's fourth column keeps its own width.
    /// </summary>
    private SourceFundItem AddSourceFund(Grid g, SourceFundItem item)
    {
      if (item == null)
      {
        item = new SourceFundItem(gData);
      }
      item.col1 = col1width;
      item.col2 = col2width;
      item.col3 = col3width;
      item.grid = g;
      item.OnButtonDeleteClick += new EventHandler<RoutedEventArgs>(OnButtonDeleteClick);
      Const.AddRowToGrid(g, item);
      Items.Add(item);
      CalcNumbers();
      return item;
    }

    private void OnButtonDeleteClick(object sender, System.Windows.RoutedEventArgs e)
    {
      SourceFundItem item = (SourceFundItem)sender;
      // Every row was added to GridItemList, so this clears the whole list view and then re-adds
      // the remaining rows in Items order, keeping grid rows and Items in step.
      item.grid.RowDefinitions.Clear();
      item.grid.Children.Clear();
      Items.Remove(item);

      foreach (SourceFundItem it in Items)
      {
        Const.AddRowToGrid(item.grid, it);
      }
      CalcNumbers();

    }

    private void CalcNumbers()
    {
      // Example: three rows become 1, 2, 3, all deletable; after two deletes, the last row becomes
      // 1 and its delete button is hidden. With no rows, nothing changes.
      int num = 0;
      foreach (SourceFundItem it in Items)
      {
        it.Number = ++num;
        it.EnableButtonDelete = true;
      }
      if (num == 1)
      {
        SourceFundItem it = Items.First();
        it.EnableButtonDelete = false;
      }
    }

    public SourceOfFundData Data
    {
      get
      {
        SourceOfFundData data = new SourceOfFundData()
        {
          Items = new List<SourceOfFundItemData>()
        };

        foreach (SourceFundItem it in Items)
        {
          data.Items.Add(it.Data);
        }
        return data;
      }
      set
      {
        if (value != null)
        {
          // A null value or null Items leaves the current rows untouched; an empty Items removes
          // every row and adds none.
          if (value.Items != null)
          {
            GridItemList.Children.Clear();
            GridItemList.RowDefinitions.Clear();
            Items.Clear();
            foreach (SourceOfFundItemData it in value.Items)
            {
              // Each new row gets its values right after it is added; renumbering runs inside
              // AddSourceFund at every step.
              AddSourceFund(GridItemList, null).Data = it;
            }
          }
        }
      }
    }
  }
}

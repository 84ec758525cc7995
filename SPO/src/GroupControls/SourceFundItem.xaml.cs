/*
 * One row of a sources-of-funds list: a combo box of source kinds, plus received-amount and
 * received-name text boxes, a numbered caption and a delete button. The combo box is filled from a
 * reference table at construction. The owning list sets Number, the column widths and grid, and
 * subscribes to OnButtonDeleteClick. It reads or writes the row through Data, which copies values
 * to and from a SourceOfFundItemData.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

using SPO.DataClass;

namespace SPO.GroupControls
{
  /// <summary>
  /// Interaction logic for SourceFundItem.xaml
  /// </summary>
  public partial class SourceFundItem : UserControl
  {
    #region Поля класса

    private SPO.Main.GlobalData gData;

    private EventHandler<System.Windows.RoutedEventArgs> db = null;
    private int FNumber = 0;
    private bool FEnableButtonDelete = true;
    
    #endregion

    public SourceFundItem(SPO.Main.GlobalData AGlobalData)
    {
      InitializeComponent();
      this.gData = AGlobalData;
      // The combo box is filled once here, so the GlobalData passed in must already hold its
      // reference data set.
      Const.FillComboBox(source, gData.DataSetSprs.SOFWWYPTP);
    }

    /// <summary>
    /// True when any of the three inputs is currently showing a validation error.
    /// </summary>
    public Boolean IsExpand
    {
      get
      {
        return
          source.IsShowError ||
          TB_LB_recivedAmount.IsShowError ||
          TB_LB_recivedName.IsShowError
        ;
      }
    }

    public double col1
    {
      // Width.Value returns the number stored in the column width; it is a pixel size once a
      // setter here has run.
      get { return column1.Width.Value; }
      set { column1.Width = new GridLength(value, GridUnitType.Pixel); }
    }

    public double col2
    {
      get { return column2.Width.Value; }
      set { column2.Width = new GridLength(value, GridUnitType.Pixel); }
    }

    public double col3
    {
      get { return column3.Width.Value; }
      set { column3.Width = new GridLength(value, GridUnitType.Pixel); }
    }

    public double col4
    {
      get { return column4.Width.Value; }
      set { column4.Width = new GridLength(value, GridUnitType.Pixel); }
    }

    #region события

    public event EventHandler<RoutedEventArgs> OnButtonDeleteClick
    {
      add
      {
        // Lock-free subscription: read the current delegate, build the combined one, and store it
        // only if db has not changed in the meantime. If another thread swapped it,
        // CompareExchange returns the newer value and the loop retries from that.
        EventHandler<RoutedEventArgs> handler = db;
        EventHandler<RoutedEventArgs> assumed;
        do
        {
          assumed = handler;
          EventHandler<RoutedEventArgs> value2 = (EventHandler<RoutedEventArgs>)System.Delegate.Combine(assumed, value);
          handler = System.Threading.Interlocked.CompareExchange(ref this.db, value2, assumed);
        } while (handler != assumed);
      }
      remove
      {
        EventHandler<RoutedEventArgs> handler = db;
        EventHandler<RoutedEventArgs> assumed;
        do
        {
          assumed = handler;
          EventHandler<RoutedEventArgs> value2 = (EventHandler<RoutedEventArgs>)System.Delegate.Remove(assumed, value);
          handler = System.Threading.Interlocked.CompareExchange(ref this.db, value2, assumed);
        } while (handler != assumed);
      }
    }

    private void ButtonDelete_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      if (this.db != null)
      {
        // The row itself is passed as sender so the list can tell which row to remove.
        db(this, e);
      }
    }

    #endregion

    public int Number
    {
      get { return FNumber; }
      set
      {
        FNumber = value;
        // For example, Number = 3 sets the caption to "Источник № 3".
        this.num.Text = "Источник № " + FNumber.ToString();
      }
    }

    public Boolean EnableButtonDelete
    {
      get { return FEnableButtonDelete; }
      set
      {
        FEnableButtonDelete = value;
        if (FEnableButtonDelete)
        {
          bt_del.Visibility = System.Windows.Visibility.Visible;
        }
        else
        {
          bt_del.Visibility = System.Windows.Visibility.Hidden;
        }
      }
    }

    /// <summary>
    /// The grid this row was placed in; the owning list sets it and uses it to rebuild the rows
    /// after a delete.
    /// </summary>
    public Grid grid { get; set; }

    public SourceOfFundItemData Data
    {
      get
      {
        // Builds a new object on each read, so changing the result does not change the row.
        return new SourceOfFundItemData()
          {
            Text = source.Text,
            TextIndex = source.SelectedIndex,
            ReceivedAmount = TB_LB_recivedAmount.Text,
            ReceivedName = TB_LB_recivedName.Text
          };
      }
      set
      {
        // A null value is ignored and the row keeps its current contents; otherwise Text is
        // applied first and SelectedIndex after it.
        if (value != null)
        {
          source.Text = value.Text;
          source.SelectedIndex = value.TextIndex;
          TB_LB_recivedAmount.Text = value.ReceivedAmount;
          TB_LB_recivedName.Text = value.ReceivedName;
        }
      }
    }
  }
}

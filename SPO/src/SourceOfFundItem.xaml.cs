/*
 * User control for one source of funding: a numbered caption, a combo box of source names and a
 * delete button. The combo box is filled once from the value column of the reference table, and
 * the Number, Info and FontSize setters push their values into the caption and combo box. The
 * delete click is re-raised as OnButtonDeleteClick with this control as sender, so a container can
 * tell which item to remove.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SPO.Validation;

namespace SPO
{
    /// <summary>
    /// Interaction logic for SourceOfFundItem.xaml
    /// </summary>
    public partial class SourceOfFundItem : UserControl
    {
        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;
        private double FFontSize;

        private int FNumber;

        private bool FEnableButtonDelete = true;

        public SourceOfFundItem(SPO.DataSets.Sprs sprs)
        {
            InitializeComponent();
            // With no reference data the combo box stays empty.
            if (sprs != null)
            {
                foreach (System.Data.DataRow row in sprs.SOFWWYPTP.Rows)
                {
                    CB_Source.ItemsAdd(new ComboBoxItem() { Content = row["value"].ToString() });
                }
            }
        }

        // проверка элемента
        public bool IsExpand
        {
            get
            {
                // True only when checking is not switched off, the control is enabled and the
                // combo box's error marker is showing.
                return !CB_Source.CheckOff && this.IsEnabled && CB_Source.I_err.Visibility == System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Declares its own FontSize, which hides the inherited one; the getter returns the stored
        /// value, not the inherited property.
        /// </summary>
        public double FontSize
        {
            get { return FFontSize; }
            set
            {
                FFontSize = value;
                TB_Num.FontSize = FFontSize;
                CB_Source.FontSize = FFontSize;
            }
        }

        public int Number
        {
            get
            {
                return FNumber;
            }
            set
            {
                FNumber = value;
                TB_Num.Text = "Источник № " + FNumber.ToString();
            }
        }

        public string Info
        {
            get
            {
                return TB_Num.Text;
            }
            // Writes the caption directly, replacing the text that Number set without changing the
            // stored number.
            set
            {
                TB_Num.Text = value;
            }
        }

        void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonDeleteClick != null)
            {
                OnButtonDeleteClick(this, e);
            }
        }
        public Grid grid { get; set; }

        public bool EnableButtonDelete
        {
            get
            {
                return FEnableButtonDelete;
            }
            set
            {
                FEnableButtonDelete = value;
                if (FEnableButtonDelete)
                {
                    bt_del.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    // Hidden, unlike Collapsed, keeps the space the button takes in the layout.
                    bt_del.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        // ширина первой колонки
        // нужна для синхронизации с источниками финансирования
        public double FirstColumnWidth
        {
            get
            {
                return this.cd_column.Width.Value;
            }
            // The setter always makes a fixed pixel width; the getter returns the numeric value
            // whatever its unit.
            set
            {
                this.cd_column.Width = new GridLength(value);
            }
        }

        // данные
        public DataClass.SourceOfFundItemData Data { 
            // Each read builds a new snapshot of the current selection index and text.
            get
            {
                return new DataClass.SourceOfFundItemData() { 
                    TextIndex = CB_Source.SelectedIndex,
                    Text = CB_Source.Text };
            }
            set
            {
                // A null value throws before any field changes.
                CB_Source.SelectedIndex = value.TextIndex;
                CB_Source.Text = value.Text;
            }
        }
    }
}

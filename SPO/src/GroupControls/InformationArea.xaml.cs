/*
 * A form section for a property object: a type combo box filled from the Plots31 reference table,
 * an address sub-control, and rooms and area fields. Init must run first. It hands the shared
 * GlobalData to the address control, loads the type list from each row's Value column, and
 * attaches float and digits-only validation to area and rooms. The column-width setters resize the
 * grid and pass the same widths to the address control. Data copies field values to and from an
 * InformationAreaData object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.Main;

namespace SPO.GroupControls
{
    /// <summary>
    /// Interaction logic for InformationArea.xaml
    /// </summary>
    public partial class InformationArea : UserControl
    {
        GlobalData gData;
        /// <summary>
        /// Set only by type_onSelectionChanged; true only when the selected type text equals
        /// "Квартира".
        /// </summary>
        public static readonly DependencyProperty IsRoomsEnabledProperty =
          DependencyProperty.Register("IsRoomsEnabled",
          typeof(bool),
          typeof(InformationArea),
          new PropertyMetadata(false));
        public bool IsRoomsEnabled
        {
            get { return (bool)GetValue(IsRoomsEnabledProperty); }
            set { SetValue(IsRoomsEnabledProperty, value); }
        }
        public InformationArea()
        {
            InitializeComponent();
        }
        public void Init(GlobalData AGlobalData)
        {
            gData = AGlobalData;
            addrSys.Init(gData);

            this.type.ItemsSource = gData.DataSetSprs.Plots31.Select().Select(r => r["Value"].ToString());
            new CustomValidation(new List<CustomValidationItem>()
            {
                new CustomValidationItem(area, CustomValidationType.Float),
                new CustomValidationItem(Rooms, CustomValidationType.OnlyNum)
            }).InitItems();
        }
        /// <summary>
        /// Copies of the last width written by each column setter; CalcLineWidth reads the second
        /// and third of them.
        /// </summary>
        double Fcol1width;
        double Fcol2width;
        double Fcol3width;
        public double col1width
        {
            get
            {
                return column1.Width.Value;
            }
            set
            {
                column1.Width = new GridLength(value, GridUnitType.Pixel);
                // The first column's width is passed on as the address control's left offset, and
                // the next two widths become its first and second column widths.
                addrSys.offsetLeft = value;
                Fcol1width = value;
                CalcLineWidth();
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
                addrSys.FirstColumnWidth = value;
                Fcol2width = value;
                CalcLineWidth();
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
                addrSys.SecondColumnWidth = value;
                Fcol3width = value;
                CalcLineWidth();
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
                   
        private void CalcLineWidth()
        {
            // The line spans the second and third columns minus 21 pixels. Example: widths 150 and
            // 200 give X2 = 329. A column whose width was never set counts as 0.
            line.X2 = Fcol2width + Fcol3width - 21;
        }
        /// <summary>
        /// True when the address control reports an expanded state while its checking is on, or
        /// when the type, rooms or area field shows an error.
        /// </summary>
        public bool IsExpand { get { return (!this.addrSys.CheckOff && this.addrSys.IsExpand) || type.IsShowError || Rooms.IsShowError || area.IsShowError; } }
        public InformationAreaData Data
        {
            get
            {
                // Each read builds a new object from the current field values.
                InformationAreaData result = new InformationAreaData();
                result.Type = type.Text;
                result.TypeIndex = type.SelectedIndex;
                result.Address = addrSys.Data;
                result.Rooms = Rooms.Text;
                result.Area = area.Text;
                return result;
            }
            set
            {
                // A null value leaves every field unchanged; otherwise the type's Text is restored
                // before its SelectedIndex.
                if (value != null)
                {
                    this.type.Text = value.Type;
                    this.type.SelectedIndex = value.TypeIndex;
                    addrSys.Data = value.Address;
                    this.area.Text = value.Area;
                    this.Rooms.Text = value.Rooms;
                }
            }
        }

        private void type_onSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SPO.Controls.comboBox TypeForSelect = sender as SPO.Controls.comboBox;
            string typeName = string.Empty;
            if (TypeForSelect != null)
            {
                // An item may be a ComboBoxItem, whose Content is cast to string, or the item
                // itself is cast, as with the strings loaded from Plots31 in Init.
                if (TypeForSelect.SelectedItem is ComboBoxItem)
                {
                    ComboBoxItem item = (ComboBoxItem)TypeForSelect.SelectedItem;
                    typeName = (string)item.Content;
                }
                else
                    typeName = (string)TypeForSelect.SelectedItem;
            }
            // A sender that is not a comboBox, or an empty selection, leaves typeName empty or
            // null, so rooms become disabled.
            IsRoomsEnabled = TypeForSelect != null && typeName == "Квартира";
        }


       



    }
 
}

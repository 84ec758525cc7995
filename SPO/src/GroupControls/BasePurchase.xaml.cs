/*
 * Hosts two optional input groups: a purchase-basis document (type, date, number, place) and a
 * registration record (date, series, number). The add and delete buttons switch the document group
 * through ShowHideBasePurchase, which sets the IsBasePurchase dependency property and swaps which
 * button is visible. The registration group depends on the private isRegNum flag, which only the
 * IsShowRegNum setter turns on. Init must run before use, because it fills the document-type list
 * from the shared reference data and hides both groups. The Data getter and setter move values
 * between the controls and a Reason object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SPO.Main;
using SPO.Validation;
using SPO.Controls;
using static SPO.DataSets.Sprs;
using SPO.DataClass;


namespace SPO.GroupControls
{
    /// <summary>
    /// Логика взаимодействия для BasePurchase.xaml
    /// </summary>
    public partial class BasePurchase : UserControl
    {
        /// <summary>
        /// Reference data passed in through Init; null until Init runs.
        /// </summary>
        private GlobalData gData;
        /// <summary>
        /// Decides whether Data reads and writes the registration fields; only the IsShowRegNum
        /// setter and the constructor assign it.
        /// </summary>
        private bool isRegNum = false;
        /// <summary>
        /// Latest col2width and col3width values, kept so CalcLineWidth can add them together.
        /// </summary>
        private double Fcol2width;
        private double Fcol3width;

        public bool IsBasePurchase
        {
            get { return (bool)GetValue(IsBasePurchaseProperty); }
            set { SetValue(IsBasePurchaseProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsBasePurchase.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsBasePurchaseProperty =
            DependencyProperty.Register("IsBasePurchase", typeof(bool), typeof(BasePurchase), new PropertyMetadata(false));


        public bool IsRegNumber
        {
            get { return (bool)GetValue(IsRegNumberProperty); }
            set { SetValue(IsRegNumberProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsRegNumber.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsRegNumberProperty =
            DependencyProperty.Register("IsRegNumber", typeof(bool), typeof(BasePurchase), new PropertyMetadata(false));


        /// <summary>
        /// Hides the info-button column and starts both date pickers with their date check set to
        /// today.
        /// </summary>
        public BasePurchase()
        {
            this.InitializeComponent();
            HideBtnInfo();

            BasePurchaseDate.SetCheckDateToDay();
            Dt_RegNum.SetCheckDateToDay();
            isRegNum = false; 
            
        }




        /// <summary>
        /// Builds the document-type list from the Value column of the TOD2 table. For Land, Vehicle
        /// and Securities, the shared-construction contract entry is removed with Except. Except
        /// also drops duplicate entries. Init then hides the document group and clears IsRegNumber.
        /// It does not change isRegNum.
        /// </summary>
        public void Init(GlobalData AGlobalData, DataClass.IOEItemCls exclude)
        {
            gData = AGlobalData;

            IEnumerable<string> lst = from TOD2Row r in gData.DataSetSprs.TOD2 select r["Value"].ToString();
            
            switch (exclude)
            {
                case DataClass.IOEItemCls.Land:                     
                case DataClass.IOEItemCls.Vehicle:                    
                case DataClass.IOEItemCls.Securities:
                    lst = lst.Except(new string[] { "Договор участия в долевом строительстве" });
                    break;
            }

            BasePurchaseTypeDoc.ItemsSource = lst;


            ShowHideRegNum(false);
            ShowHideBasePurchase(false);
        }

        /// <summary>
        /// True when a shown group has at least one field displaying a validation error. The
        /// document group counts when its type box is visible, and the registration group when its
        /// number box is visible.
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return (
                    (BasePurchaseTypeDoc.Visibility == Visibility.Visible) &&
                    (BasePurchaseTypeDoc.IsShowError ||
                    BasePurchaseDate.IsShowError ||
                    BasePurchaseNumber.IsShowError)
                    ) ||
                    (
                    (TB_RegNum.Visibility == Visibility.Visible) &&
                    (TB_RegNum.IsShowError ||
                    TB_SerRegNum.IsShowError ||
                    Dt_RegNum.IsShowError)
                    );
            }
        }

        public double col1width
        {
            get { return column1.Width.Value; }
            set { column1.Width = new GridLength(value, GridUnitType.Pixel); }
        }

        /// <summary>
        /// Also resizes the matching label column and redraws the separator line, so the label row
        /// stays aligned with the inputs.
        /// </summary>
        public double col2width
        {
            get { return column2.Width.Value; }
            set 
            {
                column2.Width = new GridLength(value, GridUnitType.Pixel);
                ColumnLabelBasePurchase2.Width = new GridLength(value, GridUnitType.Pixel);
                Fcol2width = value;
                CalcLineWidth();
            }
        }

        public double col3width
        {
            get { return column3.Width.Value; }
            set 
            {
                column3.Width = new GridLength(value, GridUnitType.Pixel);
                ColumnLabelBasePurchase3.Width = new GridLength(value, GridUnitType.Pixel);
                Fcol3width = value;
                 CalcLineWidth();
            }
        }



        /// <summary>
        /// The separator line ends 21 pixels short of the second and third columns combined. For
        /// example, widths 200 and 150 give X2 = 329.
        /// </summary>
        private void CalcLineWidth()
        {
            line1.X2 = Fcol2width + Fcol3width - 21;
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

        public FontWeight HeaderFontWeight
        {
            get
            {
                return header.FontWeight;
            }
            set
            {
                header.FontWeight = value;
            }
        }



        public Thickness HeaderMargin
        {
            get
            {
                return GridHeader.Margin;
            }
            set
            {
                GridHeader.Margin = value;
            }
        }

        public string HeaderText
        {
            get
            {
                return header.Text;
            }
            set
            {
                header.Text = value;
            }
        }



        /// <summary>
        /// The getter returns null for each field of a hidden group and -1 for the type index. The
        /// setter ignores null and always restores the document fields. It restores the
        /// registration fields only if isRegNum is already true, so IsShowRegNum must be set before
        /// Data is assigned.
        /// </summary>
        public DataClass.Reason Data
        {
            get
            {
                return new DataClass.Reason()
                {
                    IsBasePurchase = IsBasePurchase,
                    DocumentType = IsBasePurchase ? BasePurchaseTypeDoc.Text : null,
                    DocumentTypeIndex = IsBasePurchase ? BasePurchaseTypeDoc.SelectedIndex : -1,
                    Date = IsBasePurchase ? BasePurchaseDate.SelectedDate : null, 
                    Number = IsBasePurchase ? BasePurchaseNumber.Text : null,
                    Place = IsBasePurchase ? BasePurchasePlace.Text : null, 

                    IsSetRegNum = isRegNum,
                    DateRegNum = isRegNum ? Dt_RegNum.SelectedDate : null,
                    SerRegNum = isRegNum ? TB_SerRegNum.Text : null,
                    RegNum = isRegNum ? TB_RegNum.Text : null
                };
            }
            set 
            {
                if (value != null)
                {
                    // The text is set first and the selected index second, so a stored index that
                    // matches an item replaces the typed text.
                    BasePurchaseTypeDoc.Text = value.DocumentType;
                    BasePurchaseTypeDoc.SelectedIndex = value.DocumentTypeIndex;
                    BasePurchaseDate.SelectedDate = value.Date;
                    BasePurchaseNumber.Text = value.Number;
                    BasePurchasePlace.Text = value.Place;

                    // The stored IsBasePurchase value decides whether the document group is shown
                    // and which button appears.
                    ShowHideBasePurchase(value.IsBasePurchase);

                    if (isRegNum)
                    {
                         Dt_RegNum.SelectedDate = value.DateRegNum;
                         TB_SerRegNum.Text = value.SerRegNum;
                         TB_RegNum.Text = value.RegNum;
                    }
                }
            }
          }

  
        private void ShowHideRegNum(bool value)
        {
            IsRegNumber = value;
        }

        /// <summary>
        /// The getter reads the registration row height instead of the flag. The setter records the
        /// flag that Data uses and updates the IsRegNumber property.
        /// </summary>
        public bool IsShowRegNum
        {
            get
            {
                return RowRegNum.Height == GridLength.Auto;
            }
            set 
            {
                isRegNum = value;
                ShowHideRegNum(value);
            }
        }


        public void ShowBtnInfo()
        {
            ColumnBtnInfo.Width = GridLength.Auto;
        }

        /// <summary>
        /// A zero-pixel width collapses the info-button column.
        /// </summary>
        public void HideBtnInfo()
        {
            ColumnBtnInfo.Width = new GridLength(0, GridUnitType.Pixel);
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            ShowHideBasePurchase(true);
        }

        private void ButtonDelete2_Click(object sender, RoutedEventArgs e)
        {
            ShowHideBasePurchase(false);
        }

        /// <summary>
        /// The buttons use Hidden rather than Collapsed, so each one keeps its layout space while
        /// invisible.
        /// </summary>
        private void ShowHideBasePurchase(bool value)
        {
            IsBasePurchase = value;


            BtnAddBasePurchase.Visibility = (!value) ? Visibility.Visible : Visibility.Hidden;
            BtnDeleteBasePurchase.Visibility = (value) ? Visibility.Visible : Visibility.Hidden;
        }
    }
}

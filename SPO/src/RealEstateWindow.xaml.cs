/*
 * Lets the user edit one real-estate item in a modal dialog. The constructor fills the combo boxes
 * from the reference tables in the shared GlobalData and sets up the address control for the item
 * class. It then copies an existing item, if one is given, into the controls and attaches input
 * validation. The Data property reads the controls back into a new RealEstateItemData. The
 * IsBasePurchase property and the isRegNum field carry state from the button handlers and the
 * loaded item into that result. The Save and Cancel buttons only set DialogResult.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SPO.Main;
using SPO.DataClass;

namespace SPO
{
    /// <summary>
    /// Interaction logic for RealEstateWindow.xaml
    /// </summary>
    public partial class RealEstateWindow : Window
    {
        #region IsBasePurchase
        /// <summary>
        /// Registered as a dependency property with default false, so it can act as a binding
        /// source and start out false before ShowHideBasePurchase runs.
        /// </summary>
        public static readonly DependencyProperty IsBasePurchaseProperty =
            DependencyProperty.Register("IsBasePurchase", typeof(bool), typeof(RealEstateWindow), 
                new PropertyMetadata(false));
        public bool IsBasePurchase
        {
            get { return (bool)GetValue(IsBasePurchaseProperty); }
            set { SetValue(IsBasePurchaseProperty, value); }
        }
        private void BtnAddBasePurchase_Click(object sender, RoutedEventArgs e)
        {
            ShowHideBasePurchase(true);
        }
        private void BtnDeleteBasePurchase_Click(object sender, RoutedEventArgs e)
        {
            ShowHideBasePurchase(false);
        }
        /// <summary>
        /// Keeps the flag and the two buttons in step, so only one of Add and Delete shows. Hidden
        /// rather than Collapsed keeps the layout space. Data reads the flag to decide whether the
        /// purchase-reason fields are saved or replaced with null and -1.
        /// </summary>
        private void ShowHideBasePurchase(bool value)
        {
            IsBasePurchase = value;

            BtnAddBasePurchase.Visibility = value ? Visibility.Hidden : Visibility.Visible;
            BtnDeleteBasePurchase.Visibility = value ? Visibility.Visible : Visibility.Hidden; ;
        }
        #endregion IsBasePurchase

        #region IsRegNumber
        /// <summary>
        /// Registered with default false and updated only through ShowHideRegNum.
        /// </summary>
        public static readonly DependencyProperty IsRegNumberProperty =
            DependencyProperty.Register("IsRegNumber", typeof(bool), typeof(RealEstateWindow),
                new PropertyMetadata(false));
        public bool IsRegNumber
        {
            get { return (bool)GetValue(IsRegNumberProperty); }
            set { SetValue(IsRegNumberProperty, value); }
        }
        /// <summary>
        /// Copied into Reason.IsSetRegNum by Data. It is set either by the IsShowRegNum setter or
        /// directly from a loaded item.
        /// </summary>
        private bool isRegNum;
        /// <summary>
        /// The getter reports whether TB_RegNum is visible rather than returning isRegNum. The
        /// setter stores the field and pushes the value to IsRegNumber.
        /// </summary>
        private bool IsShowRegNum
        {
            get { return TB_RegNum.Visibility == Visibility.Visible ? true : false; }
            set
            {
                isRegNum = value;
                ShowHideRegNum(value);
            }
        }

        private void ShowHideRegNum(bool value)
        {
            IsRegNumber = value;
        }

        #endregion IsRegNumber

        /// <summary>
        /// The item class passed by the caller; the constructor switch and CB_TOP_SelectionChanged
        /// branch on it, and Data copies it into Class.
        /// </summary>
        private DataClass.REIItemCls Cls;
        private GlobalData gData = null;

        /// <summary>
        /// The steps run in a fixed order: the address control and lists are set up, then per-class
        /// defaults, then the loaded item's values. This lets a loaded item override defaults such
        /// as the forced CB_TOP index for apartments.
        /// </summary>
        public RealEstateWindow(GlobalData AGlobalData, List<string> ListSprs, RealEstateItem Item, REIItemCls ACls)
        {
            InitializeComponent();
            // The info buttons start hidden; only a caller of ShowInfoBtn makes them visible.
            HideInfoBtn();

            gData = AGlobalData;

            // Subscribed before Init, so a country selection raised during Init would already
            // reach OnSelectedCountry.
            addrSys.onSelectCountry += OnSelectedCountry;
            addrSys.Init(gData);

            TOP2.Init(gData.DataSetSprs);
            
            // Starts with the register-number flag off and the base-purchase fields hidden; the
            // class switch below then sets IsShowRegNum to true.
            ShowHideRegNum(false);
            ShowHideBasePurchase(false);
            TB_number_rooms.Visibility = Visibility.Hidden;

            Cls = ACls;

            if (gData.DataSetSprs != null)
            {
                // Maps ListSprs by position: the first table name fills CB_TOP, the second is
                // skipped (null), and the third fills CB_TOD. For example, ListSprs = [a, b, c]
                // puts a's values in CB_TOP and c's in CB_TOD.
                List<SPO.Controls.comboBox> listDest = new List<Controls.comboBox> { CB_TOP, null, CB_TOD };
                for (int i = 0; i < ListSprs.Count; i++)
                {
                    Controls.comboBox v = listDest[i];
                    if (v != null)
                    {
                        System.Data.DataTable src = gData.DataSetSprs.Tables[ListSprs[i]];
                        if (v != null && src != null)
                        {
                            // Takes the "value" column of every row as a string; the sequence is
                            // lazy and is read when the combo box enumerates it.
                            IEnumerable<string> src2 = src.Select().Select(r => r["value"].ToString());
                            // For land plots, two document types are removed by exact text match.
                            // Except also drops duplicate values from the list.
                            if (v == CB_TOD && ACls == REIItemCls.LandPlot)
                            {
                                src2 = src2.Except(new string[] { "Договор участия в долевом строительстве", "Договор передачи жилого помещения в собственность" });   // исключаем 5 и 6 позиции
                            }

                            v.ItemsSource = src2;
                        }
                    }
                }                

                // The source-funds control gets the whole reference dataset rather than one table.
                SourceFunds.sprs = gData.DataSetSprs;
            }

            // Runs before any item is loaded, so DP_Date has its date hint from the start.
            SetCheckDateFixControl();

            // Every branch enables the country and other-format parts and turns on the
            // register-number flag. The branches differ in which of house, building, apartment,
            // area number and object number the address control accepts. The default branch
            // enables house, building and apartment.
            switch (Cls)
            {
                case REIItemCls.LandPlot:
                    CB_TOP.IsEnabled = true;
                    addrSys.IsHouseEnabled = false;
                    addrSys.IsKorpusEnabled = false;
                    addrSys.IsApartmentEnabled = false;
                    addrSys.IsNumberObjectEnabled = false;
                    addrSys.IsCountryEnabled = true;
                    addrSys.IsNumberAreaEnabled = true;
                    addrSys.IsOtherFormatEnabled = true;
                    IsShowRegNum = true;
                    break;
                case REIItemCls.House:
                    CB_TOP.IsEnabled = true;
                    addrSys.IsHouseEnabled = true;
                    addrSys.IsKorpusEnabled = false;
                    addrSys.IsApartmentEnabled = false;
                    addrSys.IsNumberObjectEnabled = false;
                    addrSys.IsCountryEnabled = true;
                    addrSys.IsNumberAreaEnabled = false;
                    addrSys.IsOtherFormatEnabled = true;
                    IsShowRegNum = true;
                    break;
                case REIItemCls.Apartment:
                    // Apartments lock the procession type to its first entry;
                    // CB_TOP_SelectionChanged shows the rooms field for index 0 of an apartment.
                    CB_TOP.IsEnabled = false;
                    CB_TOP.SelectedIndex = 0;
                    addrSys.IsHouseEnabled = true;
                    addrSys.IsKorpusEnabled = true;
                    addrSys.IsValidateKorpus = false;
                    addrSys.IsApartmentEnabled = true;
                    addrSys.IsNumberObjectEnabled = false;
                    addrSys.IsCountryEnabled = true;
                    addrSys.IsNumberAreaEnabled = false;
                    addrSys.IsOtherFormatEnabled = true;
                    IsShowRegNum = true;
                    break;
                case REIItemCls.Parcel:
                    CB_TOP.IsEnabled = true;
                    addrSys.IsHouseEnabled = false;
                    addrSys.IsKorpusEnabled = false;
                    addrSys.IsApartmentEnabled = false;
                    addrSys.IsNumberObjectEnabled = true;
                    addrSys.IsCountryEnabled = true;
                    addrSys.IsNumberAreaEnabled = false;
                    addrSys.IsOtherFormatEnabled = true;
                    IsShowRegNum = true;
                    break;
                default:
                    CB_TOP.IsEnabled = true;
                    addrSys.IsHouseEnabled = true;
                    addrSys.IsKorpusEnabled = true;
                    addrSys.IsApartmentEnabled = true;
                    addrSys.IsNumberObjectEnabled = false;
                    addrSys.IsCountryEnabled = true;
                    addrSys.IsNumberAreaEnabled = false;
                    addrSys.IsOtherFormatEnabled = true;
                    IsShowRegNum = true;
                    break;
            }

            // Text is set before SelectedIndex so that a valid stored index decides the final
            // selection.
            if (Item != null)
            {
                CB_TOP.Text = Item.Data.ProcessionType;
                CB_TOP.SelectedIndex = Item.Data.ProcessionTypeIndex;    
                TOP2.Data = Item.Data.PropertyType;
                addrSys.Data = Item.Data.Address;
                TB_Area.Text = Item.Data.Area;

                // Goes through ShowHideBasePurchase instead of setting IsBasePurchase, so the Add
                // and Delete buttons match the loaded state.
                ShowHideBasePurchase(Item.Data.PurchaseReason.IsBasePurchase);
                CB_TOD.Text = Item.Data.PurchaseReason.DocumentType;
                CB_TOD.SelectedIndex = Item.Data.PurchaseReason.DocumentTypeIndex;
                DP_Date.SelectedDate = Item.Data.PurchaseReason.Date;
                TB_Number.Text = Item.Data.PurchaseReason.Number;
                TB_Place.Text = Item.Data.PurchaseReason.Place;

                // Assigns the field directly, so IsRegNumber keeps the value set by the class
                // switch.
                isRegNum = Item.Data.PurchaseReason.IsSetRegNum;
                Dt_RegNum.SelectedDate = Item.Data.PurchaseReason.DateRegNum;
                TB_SerRegNum.Text = Item.Data.PurchaseReason.SerRegNum;
                TB_RegNum.Text = Item.Data.PurchaseReason.RegNum;

                SourceFunds.Data = Item.Data.SourceFunds;

                TB_number_rooms.Text = Item.Data.RoomsCount;
            }

            // Called after SourceFunds.Data is assigned, so it checks the loaded values.
            SourceFunds.CheckInit();

            // Area must parse as a floating-point number and the rooms count must be digits only.
            new CustomValidation(new List<CustomValidationItem> 
                {
                    new CustomValidationItem(TB_Area, CustomValidationType.Float), 
                    new CustomValidationItem(TB_number_rooms, CustomValidationType.OnlyNum),
                }
                ).InitItems();

            // Applied after the item's dates are loaded into both pickers.
            DP_Date.SetCheckDateToDay();
            Dt_RegNum.SetCheckDateToDay();
        }

        /// <summary>
        /// The initial state comes from Const.GetStateOnValidate, which also receives
        /// OnChangedStateOnHandler; later dates arrive through that handler.
        /// </summary>
        private void SetCheckDateFixControl()
        {
            DP_Date.SetCheckDateToCorrectFixDateToHint(
                Const.GetStateOnValidate(gData, OnChangedStateOnHandler));
        }

        /// <summary>
        /// A change without a date leaves DP_Date's current hint as it is.
        /// </summary>
        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            var date = e.date;
            if (date.HasValue)
            {
                DP_Date.SetCheckDateToCorrectFixDateToHint(e.date.Value);
            }
        }

        /// <summary>
        /// The country is lowercased before the exact comparison. On a match the source-funds
        /// control is disabled, and Data then saves SourceFunds as null.
        /// </summary>
        private void OnSelectedCountry(object sender, SPO.Main.CountrySelectAddressEventArgs e)
        {
            if (e.Country.ToLower() == "россия")
            {
                SourceFunds.IsEnabled = false;
            }
            else
            {
                SourceFunds.IsEnabled = true;
            }
        }

        /// <summary>
        /// Setting DialogResult closes a window shown with ShowDialog; the caller then reads Data.
        /// </summary>
        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Write-only: applies one size to every label, input and expander named here.
        /// </summary>
        public int SetChildFontSize
        {
            set
            {
                Label_CB_TOP.FontSize = value;
                Label_TB_Area.FontSize = value;
                Label_CB_TOD.FontSize = value;
                Label_DP_Date.FontSize = value;
                Label_TB_Number.FontSize = value;
                Label_TB_number_rooms.FontSize = value;

                LB_DateRegNum.FontSize = value;
                LB_RegNum.FontSize = value;
                LB_RegNum1.FontSize = value;
                LB_SerRegNum.FontSize = value;

                CB_TOP.FontSize = value;
                TB_Area.FontSize = value;
                CB_TOD.FontSize = value;
                DP_Date.FontSize = value;
                TB_Number.FontSize = value;
                SourceFunds.FontSize = value;
                TB_RegNum.FontSize = value;
                TB_SerRegNum.FontSize = value;
                Dt_RegNum.FontSize = value;
                TOP2.FontSize = value;
                TB_number_rooms.FontSize = value;

                GB2.FontSize = value;
                addrSys.FontSize = value;
            }
        }

        /// <summary>
        /// Only apartments react. Index 0 gives the rooms row Auto height and shows the field. Any
        /// other index shrinks the row to 0 pixels and hides the field.
        /// </summary>
        private void CB_TOP_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Cls == DataClass.REIItemCls.Apartment)
            {
                if (CB_TOP.SelectedIndex == 0)
                {
                    apartment_grid_row.Height = GridLength.Auto;
                    TB_number_rooms.Visibility = Visibility.Visible;
                }
                else
                {
                    apartment_grid_row.Height = new GridLength(0, GridUnitType.Pixel);
                    TB_number_rooms.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Builds a new object on every read. When IsBasePurchase is false, the document type,
        /// date, number and place are null and the index is -1. The register-number fields are
        /// always copied.
        /// </summary>
        public SPO.DataClass.RealEstateItemData Data
        {
            get
            {
                return new SPO.DataClass.RealEstateItemData
                {
                    PropertyType = TOP2.Data,
                    ProcessionType = CB_TOP.Text,
                    ProcessionTypeIndex = CB_TOP.SelectedIndex,
                    Class = Cls,
                    Address = addrSys.Data,
                    Area = TB_Area.Text,
                    PurchaseReason = new Reason
                    {
                        IsBasePurchase = IsBasePurchase,
                        DocumentType = (IsBasePurchase ? CB_TOD.Text : null),
                        DocumentTypeIndex = (IsBasePurchase ? CB_TOD.SelectedIndex : -1),
                        Date = (IsBasePurchase ? DP_Date.SelectedDate : null),
                        Number = (IsBasePurchase? TB_Number.Text : null),
                        Place = (IsBasePurchase? TB_Place.Text : null),
                        IsSetRegNum = isRegNum,
                        DateRegNum = Dt_RegNum.SelectedDate,
                        SerRegNum = TB_SerRegNum.Text,
                        RegNum = TB_RegNum.Text
                    },
                    SourceFunds = (SourceFunds.IsEnabled? SourceFunds.Data : null),

                    /// на соотв. типе ОН, если выбрана КВАРТИРА
                    RoomsCount = TB_number_rooms.Text
                };
            }
        }

        // [+] Разворачиватор панелей.
        #region Expanders
        private ExpandCollapse EC;
        /// <summary>
        /// ExpandCollapse is created on the first click over the address expander and GB2. Later
        /// clicks call DoIt on the same instance, so any state it keeps carries over between
        /// clicks.
        /// </summary>
        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            if (EC == null)
            {
                EC = new ExpandCollapse(new List<Expander> { addrSys.expander, GB2 });
            }
            EC.DoIt();
        }

        /// <summary>
        /// Returns true if anything in GB2 needs attention: a visible document type with an error
        /// in the base-purchase fields, an expanded source-funds control, or a visible register
        /// number with an error. For example, CB_TOD visible without errors, SourceFunds collapsed
        /// and TB_RegNum hidden gives false.
        /// </summary>
        private bool IsExpandSourceFound()
        {
            if (CB_TOD.Visibility != Visibility.Visible || (!CB_TOD.IsShowError && !DP_Date.IsShowError && !TB_Number.IsShowError && !TB_Place.IsShowError))
            {
                if (!SourceFunds.IsExpand)
                {
                    if (TB_RegNum.Visibility != Visibility.Visible || (!Dt_RegNum.IsShowError && !TB_SerRegNum.IsShowError && !TB_RegNum.IsShowError))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Positions the window first, then opens the address expander as the address control
        /// reports and GB2 as IsExpandSourceFound decides.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WinPos.Calc(this);
            addrSys.expander.IsExpanded = addrSys.IsExpand;
            GB2.IsExpanded = IsExpandSourceFound();
        }

        #endregion Expanders

        #region info
        /// <summary>
        /// Shows the two info buttons hidden by the constructor.
        /// </summary>
        public void ShowInfoBtn()
        {
            BtQuestion.Visibility = Visibility.Visible;
            BtInfo3.Visibility = Visibility.Visible;
        }

        public void HideInfoBtn()
        {
            BtQuestion.Visibility = Visibility.Hidden;
            BtInfo3.Visibility = Visibility.Hidden;
        }
        #endregion info

    }
}

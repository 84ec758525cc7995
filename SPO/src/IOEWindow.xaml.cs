/*
 * Edits one item whose category is land, real estate, vehicle or securities, as chosen by the
 * class passed to the constructor. The constructor gives each child editor the shared global data.
 * It then hides grid rows and toggles address fields to suit the category, and only after that
 * loads any existing item through Data. The Data property gathers every child editor's values into
 * one new data object, and its setter pushes a stored object back into them. Selection handlers on
 * the type combo boxes reconfigure dependent fields while the window is open, and Save and Cancel
 * end the dialog through DialogResult.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.Main;

namespace SPO
{
    public partial class IOEWindow : Window
    {
        /// <summary>
        /// Item category: set from the constructor argument, then overwritten by the Data setter.
        /// The selection handlers and the Data getter read it.
        /// </summary>
        private IOEItemCls FCls;
        private GlobalData gData;
        /// <summary>
        /// Created on the first expand-all click and reused on later clicks.
        /// </summary>
        private ExpandCollapse EC;

        /// <summary>
        /// Defaults to false and becomes true only when the real-estate property type is Apartment.
        /// </summary>
        public bool IsRoomsEnabled
        {
            get { return (bool)GetValue(IsRoomsEnabledProperty); }
            set { SetValue(IsRoomsEnabledProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsRoomsEnabled.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsRoomsEnabledProperty =
            DependencyProperty.Register("IsRoomsEnabled", typeof(bool), typeof(IOEWindow), new PropertyMetadata(false));

        /// <summary>
        /// Item may be null or carry null Data; the fields then keep their initial values.
        /// </summary>
        public IOEWindow(GlobalData AGlobalData, IOEItem Item, IOEItemCls ACls)
        {
            InitializeComponent();

            gData = AGlobalData;
            // The child editors receive the global data before the category switch and before any
            // stored data is loaded into them.
            infoArea.Init(gData);
            srcFunds.Init(gData);
            // The purchase-reason editor also receives the item category.
            basePurchase.Init(gData, ACls);

            infoVehicle.Init(gData);
            infoSecurities.Init(gData);
            personReleasedSecurity.Init(gData);

            // IsDopInfoRequild is turned off on the address control for every category.
            infoArea.addrSys.IsDopInfoRequild = false;

            // Limits the purchase date's range hint to the validation period before any data is
            // loaded.
            SetCheckPeriodbasePurchaseDate();

            FCls = ACls;

            // Each category hides the rows it does not use by giving them zero height. Rows not
            // named stay visible, so an unknown category shows every row.
            switch (FCls)
            {
                // Land keeps only the area block among the category rows. In the address, house,
                // korpus and apartment are disabled and the area number is enabled.
                case IOEItemCls.Land:
                    ShowHideTypeProperty(false);
                    ShowHideTypeVehicle(false);
                    ShowHidenformationVehicle(false);
                    ShowHideTypeTransaction(false);
                    ShowHideInformationSecurities(false);
                    ShowHidePersonReleasedSecurity(false);
                    ShowHideRegNum(true);
                    infoArea.addrSys.IsHouseEnabled = false;
                    infoArea.addrSys.IsKorpusEnabled = false;
                    infoArea.addrSys.IsApartmentEnabled = false;
                    infoArea.addrSys.IsNumberAreaEnabled = true;
                    break;
                // Real estate keeps the property-type row and the area block. The property-type
                // list comes from Part2Other, and the area type list starts empty until a property
                // type is chosen.
                case IOEItemCls.RealEstate:
                    ShowHideTypeVehicle(false);
                    ShowHidenformationVehicle(false);
                    ShowHideTypeTransaction(false);
                    ShowHideInformationSecurities(false);
                    ShowHidePersonReleasedSecurity(false);
                    ShowHideRegNum(true);
                    Const.FillComboBox(TypeProperty, gData.DataSetSprs.Part2Other);
                    infoArea.type.Clear();
                    infoArea.HeaderText = "Сведения об имуществе";
                    infoArea.addrSys.IsHouseEnabled = true;
                    infoArea.addrSys.IsNumberObjectEnabled = false;
                    infoArea.addrSys.IsKorpusEnabled = true;
                    infoArea.addrSys.IsApartmentEnabled = true;
                    break;
                // A vehicle keeps the vehicle rows and hides the area block and the registration
                // number. The vehicle-type list comes from TOV2.
                case IOEItemCls.Vehicle:
                    ShowHideTypeProperty(false);
                    ShowHideInfoArea(false);
                    ShowHideTypeTransaction(false);
                    ShowHideInformationSecurities(false);
                    ShowHidePersonReleasedSecurity(false);
                    ShowHideRegNum(false);
                    Const.FillComboBox(TypeVehicle, gData.DataSetSprs.TOV2);
                    break;
                // Securities keep the transaction-type, securities and released-security rows. The
                // combo is made non-editable, so only list entries can be chosen.
                case IOEItemCls.Securities:
                    ShowHideTypeVehicle(false);
                    ShowHidenformationVehicle(false);
                    ShowHideTypeProperty(false);
                    ShowHideInfoArea(false);
                    ShowHideRegNum(false);
                    Const.FillComboBox(TypeTransaction, gData.DataSetSprs.TypeTransaction);
                    TypeTransaction.IsEditable = false;
                    break;
                default:
                    break;
            }

            // Data is loaded after the layout is set. The setter also copies the stored Class into
            // FCls, but the row layout stays as ACls chose it.
            if (Item != null && Item.Data != null)
                Data = Item.Data;

            // AmountTransaction is the only field that gets float validation here.
            var validators = new List<CustomValidationItem>();
            validators.Add(new CustomValidationItem(AmountTransaction, CustomValidationType.Float));

            new CustomValidation(validators).InitItems();
        }

        /// <summary>
        /// Handlers are passed along with the period start and end, so a later change to either
        /// bound calls back and refreshes the hint range.
        /// </summary>
        private void SetCheckPeriodbasePurchaseDate()
        {
            this.basePurchase.BasePurchaseDate.SetCheckDateToCorrectRangePeriodHint(Const.GetStartPeriodValidate(gData, OnChangedStartPeriodHandler),
                                                                                    Const.GetEndPeriodValidate(gData, OnChangedEndPeriodHandler));
        }

        /// <summary>
        /// Rebuilds the range from the new start and the current end. A null date leaves the
        /// previous range in place.
        /// </summary>
        public void OnChangedStartPeriodHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
                this.basePurchase.BasePurchaseDate.SetCheckDateToCorrectRangePeriodHint(e.date.Value, Const.GetEndPeriodValidate(gData, null));
        }

        /// <summary>
        /// Mirrors the start handler: rebuilds the range from the current start and the new end,
        /// and ignores a null date.
        /// </summary>
        public void OnChangedEndPeriodHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
                this.basePurchase.BasePurchaseDate.SetCheckDateToCorrectRangePeriodHint(Const.GetStartPeriodValidate(gData, null), e.date.Value);
        }

        private void ShowHidePersonReleasedSecurity(bool flag)
        {
            ShowHideRow(flag, RowPersonReleasedSecurity);
        }

        private void ShowHideInformationSecurities(bool flag)
        {
            ShowHideRow(flag, RowInformationSecurities);
        }

        private void ShowHideTypeTransaction(bool flag)
        {
            ShowHideRow(flag, RowTypeTransaction);
        }

        private void ShowHideTypeVehicle(bool flag)
        {
            ShowHideRow(flag, RowTypeVehicle);
        }

        private void ShowHidenformationVehicle(bool flag)
        {
            ShowHideRow(flag, RowInformationVehicle);
        }

        private void ShowHideInfoArea(bool flag)
        {
            ShowHideRow(flag, RowInfoArea);
        }

        private void ShowHideTypeProperty(bool flag)
        {
            ShowHideRow(flag, RowTypeProperty);
        }

        /// <summary>
        /// Hiding sets the row to zero pixels, and showing restores Auto height so the row sizes to
        /// its content again.
        /// </summary>
        private void ShowHideRow(bool flag, RowDefinition Row)
        {
            if (flag)
                Row.Height = GridLength.Auto;
            else
                Row.Height = new GridLength(0, GridUnitType.Pixel);
        }

        /// <summary>
        /// In WPF, assigning DialogResult closes a window shown with ShowDialog and returns this
        /// value to the caller.
        /// </summary>
        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ShowHideRegNum(bool value)
        {
            basePurchase.IsShowRegNum = value;
        }

        /// <summary>
        /// Write-only: pushes one font size onto the labels, marks and child editors listed below.
        /// </summary>
        public int SetChildFontSize
        {
            set
            {
                this.mark1.FontSize = value;
                this.mark2.FontSize = value;
                this.mark3.FontSize = value;

                this.infoArea.FontSize = value;

                this.labelTypeTransaction.FontSize = value;
                this.labelTypeVehicle.FontSize = value;
                this.labelTypeProperty.FontSize = value;
                this.labelAmountTransaction.FontSize = value;
                this.labelDopInfo.FontSize = value;

                this.basePurchase.FontSize = value;
                this.srcFunds.FontSize = value;
                this.infoVehicle.FontSize = value;
                this.infoSecurities.FontSize = value;
                this.personReleasedSecurity.FontSize = value;

            }
        }

        /// <summary>
        /// Each get builds a fresh object from the current control values. Combo boxes are stored
        /// both as text and as selected index.
        /// </summary>
        public SPO.DataClass.IOEItemData Data
        {
            get 
            {
                InformationAreaData IAData = this.infoArea.Data;
                var r = new SPO.DataClass.IOEItemData
                {
                    Class = FCls,
                    TypeTransaction = TypeTransaction.Text,
                    TypeTransactionIndex = TypeTransaction.SelectedIndex,
                    SecuritiesInfo = infoSecurities.Data,
                    ReleasedSecurityInfo = personReleasedSecurity.Data,
                    TypeVehicle = TypeVehicle.Text,
                    TypeVehicleIndex = TypeVehicle.SelectedIndex,
                    VehicleDataInfo = infoVehicle.Data,
                    TypeProperty = TypeProperty.Text,
                    TypePropertyIndex = TypeProperty.SelectedIndex,
                    AreaDataInfo = IAData,
                    AmountTransaction = AmountTransaction.Text,
                    SourceFunds = this.srcFunds.Data,
                    PurchaseReason = this.basePurchase.Data,
                    AdditionalInfo = dopinfo.Text,
                    RoomsCount = IAData.Rooms,
                };

                // The securities transaction type is overwritten with the combo index, so it
                // always matches the combo as read at this moment.
                r.SecuritiesInfo.TransactionType = TypeTransaction.SelectedIndex;

                return r;
            }
            set
            {
                // The getter copies the area's rooms into RoomsCount, so on load RoomsCount is
                // restored into the area data before infoArea receives it.
                if (value != null && value.AreaDataInfo != null)
                value.AreaDataInfo.Rooms = value.RoomsCount;
                if (value != null)
                {
                    FCls = value.Class;
                    // The stored text is applied first and the stored index second.
                    TypeTransaction.Text = value.TypeTransaction;
                    TypeTransaction.SelectedIndex = value.TypeTransactionIndex;
                    infoSecurities.Data = value.SecuritiesInfo;
                    personReleasedSecurity.Data = value.ReleasedSecurityInfo;
                    TypeVehicle.Text = value.TypeVehicle;
                    TypeVehicle.SelectedIndex = value.TypeVehicleIndex;
                    infoVehicle.Data = value.VehicleDataInfo;
                    TypeProperty.Text = value.TypeProperty;
                    TypeProperty.SelectedIndex = value.TypePropertyIndex;
                    infoArea.Data = value.AreaDataInfo;
                    AmountTransaction.Text = value.AmountTransaction;
                    this.srcFunds.Data = value.SourceFunds;
                    this.basePurchase.Data = value.PurchaseReason;
                    dopinfo.Text = value.AdditionalInfo;
                }
            }
        }


        /// <summary>
        /// Collects the expanders of all six child editors, and DoIt acts on them together.
        /// </summary>
        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            if (EC == null)
                EC = new ExpandCollapse(new List<Expander>(new Expander[] { infoArea.expander,
                                                                            srcFunds.expander,
                                                                            basePurchase.expander,
                                                                            infoVehicle.expander,
                                                                            infoSecurities.expander,
                                                                            personReleasedSecurity.expander }));
            if (EC == null) return;
            EC.DoIt();
        }

        /// <summary>
        /// After positioning the window, each child's expander is opened or closed to match that
        /// child's IsExpand value.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WinPos.Calc(this);
            infoSecurities.expander.IsExpanded = infoSecurities.IsExpand;
            personReleasedSecurity.expander.IsExpanded = personReleasedSecurity.IsExpand;
            infoVehicle.expander.IsExpanded = infoVehicle.IsExpand;
            infoArea.expander.IsExpanded = infoArea.IsExpand;
            srcFunds.expander.IsExpanded = srcFunds.IsExpand;
            basePurchase.expander.IsExpanded = basePurchase.IsExpand;
        }

        /// <summary>
        /// Reacts only for real estate. House, korpus and apartment are re-enabled first, then each
        /// property type narrows them.
        /// </summary>
        private void TypeProperty_onSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FCls != IOEItemCls.RealEstate)
                return;

            infoArea.addrSys.IsHouseEnabled = true;
            infoArea.addrSys.IsKorpusEnabled = true;
            infoArea.addrSys.IsApartmentEnabled = true;

            switch (TypeProperty.SelectedIndex)
            {
                // Cottage: the type list comes from HomesSpr31. Korpus, apartment and object
                // number are disabled, and rooms are disabled.
                case (int)IOEItemData.TypeProperties.Cottage: 
                    Const.FillComboBox(infoArea.type, gData.DataSetSprs.HomesSpr31);
                    infoArea.type.IsEnabled = true;
                    infoArea.addrSys.IsKorpusEnabled = false;
                    infoArea.addrSys.IsApartmentEnabled = false;
                    infoArea.addrSys.IsNumberObjectEnabled = false;
                    infoArea.addrSys.IsHouseEnabled = true;
                    IsRoomsEnabled = false;
                    break;

                // Apartment: the type is fixed to the first Apartments31 entry and locked. All
                // address parts except object number are enabled, and rooms are enabled.
                case (int)IOEItemData.TypeProperties.Apartment:
                    Const.FillComboBox(infoArea.type, gData.DataSetSprs.Apartments31);
                    infoArea.type.SelectedIndex = 0;
                    infoArea.type.IsEnabled = false;
                    infoArea.addrSys.IsHouseEnabled = true;
                    infoArea.addrSys.IsNumberObjectEnabled = false;
                    infoArea.addrSys.IsKorpusEnabled = true;
                    infoArea.addrSys.IsApartmentEnabled = true;
                    IsRoomsEnabled = true;
                    break;

                // Garage: of these address parts only the object number is enabled, and the type
                // list comes from Garages31.
                case (int)IOEItemData.TypeProperties.Garage:
                    Const.FillComboBox(infoArea.type, gData.DataSetSprs.Garages31);
                    infoArea.type.IsEnabled = true;
                    infoArea.addrSys.IsHouseEnabled = false;
                    infoArea.addrSys.IsKorpusEnabled = false;
                    infoArea.addrSys.IsApartmentEnabled = false;
                    infoArea.addrSys.IsNumberObjectEnabled = true;
                    IsRoomsEnabled = false;
                    break;

                // Other: clears the type and leaves the address flags as reset above, without
                // changing the object-number flag.
                case (int)IOEItemData.TypeProperties.Other:
                    infoArea.type.IsEnabled = true; infoArea.type.Clear();
                    IsRoomsEnabled = false;
                    break;

                // Reached for any other index, including -1 when nothing is selected. It clears
                // the type and restores the default address layout with the object number
                // disabled.
                default:
                    infoArea.type.Clear();
                    infoArea.type.IsEnabled = true;
                    IsRoomsEnabled = false;
                    infoArea.addrSys.IsHouseEnabled = true;
                    infoArea.addrSys.IsNumberObjectEnabled = false;
                    infoArea.addrSys.IsKorpusEnabled = true;
                    infoArea.addrSys.IsApartmentEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// For securities, charter capital and share stay enabled unless the Other transaction type
        /// is selected. Other categories ignore this change.
        /// </summary>
        private void TypeTransaction_onSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FCls == IOEItemCls.Securities)
            {
                infoSecurities.EnableCharterCapitalAndShare = TypeTransaction.SelectedIndex != (int)IOEItemData.TypeTransactions.Other;
            }
        }

        /// <summary>
        /// A true check hides the view-vehicle label and sets CheckOff to false; a false check
        /// shows the label and sets CheckOff to true.
        /// </summary>
        private void CheckReauildView(bool check)
        {
            infoVehicle.labelViewVehicle_Ex.Visibility = check ? Visibility.Hidden : Visibility.Visible;
            infoVehicle.ViewVehicle.CheckOff = !check;
        }

        /// <summary>
        /// Check.CheckSelectedTypeForViewVehicle decides from the selected vehicle-type index
        /// whether the view-vehicle marker applies.
        /// </summary>
        private void TypeVehicle_onSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckReauildView(Check.CheckSelectedTypeForViewVehicle(this.TypeVehicle.SelectedIndex));
        }
    }
}

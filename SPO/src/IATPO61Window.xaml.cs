/*
 * Dialog that edits one IATPO61ItemData row. The constructor fills the type and document-type
 * lists from named reference tables, copies an existing row's values into the controls, and sets
 * input filters and date limits. The Data getter builds a new record from the controls. Choosing a
 * property type reloads the list of kinds and decides which address parts can be edited and
 * whether rooms apply. Choosing document type index 0 turns off the document date, number and
 * place. The date limits follow the date from Const.GetStateOnValidate and move when that date
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Data;
using SPO.Controls;
using SPO.GroupControls;
using SPO.Main;
using SPO.Validation;
using SPO.DataClass;

namespace SPO
{
    public partial class IATPO61Window : Window
    {
        /// <summary>
        /// Default false. With DataContext set to the window, bindings can read it. It is
        /// recomputed from the type and kind selections.
        /// </summary>
        public static readonly DependencyProperty IsRoomsEnabledProperty =
            DependencyProperty.Register("IsRoomsEnabled", typeof(bool), typeof(IATPO61Window), new PropertyMetadata(false));

        public bool IsRoomsEnabled
        {
            get { return (bool)GetValue(IsRoomsEnabledProperty); }
            set { SetValue(IsRoomsEnabledProperty, value); }
        }

        private GlobalData gData = null;
        /// <summary>
        /// Usage text and index are set only by SelectTypeUsageChanged, so until SelectView raises
        /// OnChanged they stay null and 0, and Data carries those values.
        /// </summary>
        private string typeUsege;
        private int typeUsageIndex;
        /// <summary>
        /// Created on the first Expand All click and then reused.
        /// </summary>
        private ExpandCollapse EC = null;

        public IATPO61Window( GlobalData AGlobalData, List<string> ListSprs, IATPO61Item Item)
        {
            InitializeComponent();
            HideInfoBtn();
            DataContext = this;
            gData = AGlobalData;
            addrSys.Init(gData);
            SelectView.OnChanged += SelectTypeUsageChanged;

            // Tune turns all five address parts off, then addrEnabled turns house, korpus and
            // apartment back on; the area and object numbers stay off until a property type is
            // chosen.
            addrSysTune();
            addrEnabled();

            if (gData.DataSetSprs != null)//Иногда возникает null
            {
                List<comboBox> ListC = new List<comboBox>()
                {
                    CB_Type, CB_TOD
                };
                // ListSprs names tables by position, so it may hold at most two names: the first
                // fills CB_Type and the second CB_TOD. A null table or combo is skipped, and each
                // row's value column becomes one item.
                for (int cnt = 0; cnt < ListSprs.Count; cnt++)
                {
                    comboBox _item = ListC[cnt];
                    DataTable dt = gData.DataSetSprs.Tables[ListSprs[cnt]];
                    if (_item != null && dt != null)
                    {
                        foreach (DataRow x in dt.Rows)
                        {
                            _item.ItemsAdd(new ComboBoxItem()
                            {
                                Content = x["value"].ToString()
                            });
                        }
                    }
                }
            }

            // Sets the start, end and document date limits and subscribes to later changes of the
            // lower limit.
            SetCheckDateFixControl();
            if (Item != null)
            {
                // A change of the property's type refills the kind's list, so the type comes
                // first.
                CB_Type.Text = Item.Data.Type;
                CB_Type.SelectedIndex = Item.Data.TypeIndex;
                CB_TB_Type_of_property.Text = Item.Data.PropertyType;
                CB_TB_Type_of_property.SelectedIndex = Item.Data.PropertyTypeIndex;
                // Usage index 1 maps to false and any other index to true, matching
                // SelectTypeUsageChanged, where false means index 1.
                SelectView.Value = Item.Data.UsingData.TypeIndex != 1;
                Terms.Data = Item.Data.UsingData.Terms;
                CB_TOD.Text = Item.Data.ReasonOfUsing.DocumentType;
                CB_TOD.SelectedIndex = Item.Data.ReasonOfUsing.DocumentTypeIndex;
                DP_Date.SelectedDate = Item.Data.ReasonOfUsing.Date;
                TB_Number.Text = Item.Data.ReasonOfUsing.Number;
                TB_Place.Text = Item.Data.ReasonOfUsing.Place;
                TB_Area.Text = Item.Data.Area;
                TB_Rooms.Text = Item.Data.Rooms;
                addrSys.Data = Item.Data.Address;
            }

            // Area accepts a decimal number, the property kind and document type accept only
            // letters, and rooms accept only digits.
            CustomValidation cv = new CustomValidation(new List<CustomValidationItem>()
            {
                new CustomValidationItem ( 
                    TB_Area, 
                    CustomValidationType.Float 
                ),
                new CustomValidationItem ( 
                    CB_TB_Type_of_property, 
                    CustomValidationType.OnlyChar 
                ),
                new CustomValidationItem ( 
                    CB_TOD,
                    CustomValidationType.OnlyChar 
                ),
                new CustomValidationItem ( 
                    TB_Rooms,
                    CustomValidationType.OnlyNum 
                )
            });
            cv.InitItems();
            DP_Date.SetCheckDateToDay();
        }

        private void SelectTypeUsageChanged (object sender, RoutedEventArgs e)
        {
            // true selects the lease with index 0 and false the free use with index 1; the text
            // goes into Data as written.
            typeUsege = SelectView.Value ? "Аренда" : "Безвозмезное пользование";
            typeUsageIndex = SelectView.Value ? 0 : 1;
        }

        private void SetCheckDateFixControl()
        {
            // Passing OnChangedStateOnHandler lets later changes of MinDate reach this window.
            // Start and document dates are checked against MinDate and the end date against the
            // current time, the same limits IATPO61Item.CheckDates uses when flagging a row.
            DateTime MinDate = Const.GetStateOnValidate(gData, OnChangedStateOnHandler);
            Terms.DT_From.SetCheckDateToCorrectFixDateToHint(MinDate); // Дата начала срока пользования
            Terms.DT_To.SetCheckDateToCorrectFixDateToHint(DateTime.Now); // Дата окончания срока пользования
            DP_Date.SetCheckDateToCorrectFixDateToHint(MinDate); // Дата документа основания пользования
        }

        /// <summary>
        /// A null date leaves the current limits, and the end-date limit stays on the current time.
        /// </summary>
        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
            {
                DateTime MinDate = e.date.Value;
                Terms.DT_From.SetCheckDateToCorrectFixDateToHint(MinDate);
                DP_Date.SetCheckDateToCorrectFixDateToHint(MinDate);
            }
        }

        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog and reports the choice to the ShowDialog
            // caller.
            DialogResult = true;
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        /// <summary>
        /// Изменеие размера шрифта
        /// </summary>
        public int SetChildFontSize
        {
            set
            {
                // The chained assignment gives every listed control the same size.
                Label_CB_Type.FontSize =
                Label_CB_Type_of_property.FontSize =
                CB_TB_Type_of_property.FontSize =
               
                GB1.FontSize =
                    Label_CB_view.FontSize =
                    Label_CB_terms.FontSize =
                    SelectView.FontSize =
                    Terms.FontSize =

                GB2.FontSize =
                    Label_CB_TOD.FontSize =
                    Label_DP_Date.FontSize =
                    Label_TB_Number.FontSize =
                    CB_TOD.FontSize =
                    DP_Date.FontSize =
                    TB_Number.FontSize =

                Label_CB_Rooms.FontSize =
                addrSys.FontSize =
                Label_TB_Area.FontSize =
                TB_Area.FontSize =
                    value;
            }
        }
        /// <summary>
        /// Данные строки таблицы
        /// </summary>
        public IATPO61ItemData Data
        {
            get
            {
                // Built anew from the controls on each read, so later edits are not reflected in
                // an object already returned.
                IATPO61ItemData x = new IATPO61ItemData();
                x.Address = addrSys.Data;
                x.Type = CB_Type.Text;
                x.TypeIndex = CB_Type.SelectedIndex;
                x.PropertyType = CB_TB_Type_of_property.Text;
                x.PropertyTypeIndex = CB_TB_Type_of_property.SelectedIndex;
                x.UsingData = new RealEstatesUsingData()
                {
                    Type = typeUsege,
                    TypeIndex = typeUsageIndex,
                    Terms = Terms.Data
                };
                // IsBasePurchase is always true here. Date, number and place are null while their
                // controls are disabled, that is while CB_TOD index 0 is selected. Example: index
                // 0 with a typed number still yields a null Number.
                x.ReasonOfUsing = new Reason()
                {
                    IsBasePurchase = true,
                    Date = DP_Date.IsEnabled ? DP_Date.SelectedDate : null,
                    DocumentType = CB_TOD.Text,
                    DocumentTypeIndex = CB_TOD.SelectedIndex,
                    Number = TB_Number.IsEnabled ? TB_Number.Text : null,
                    Place = TB_Place.IsEnabled ? TB_Place.Text : null,
                };
                x.Area = TB_Area.Text;
                x.Rooms = TB_Rooms.Text;
                return x;
            }
        }

        private void CB_TOD_SelectionChanged(object sender,
            System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index 0 turns off the three document details; any other index, including -1 for no
            // selection, turns them on.
            if (CB_TOD.SelectedIndex == 0)
            {
                DP_Date.IsEnabled = false;
                TB_Number.IsEnabled = false;
                TB_Place.IsEnabled = false;                
                return;
            }
            DP_Date.IsEnabled = true;
            TB_Number.IsEnabled = true;
            TB_Place.IsEnabled = true;
        }

        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            if (EC == null)
            {
                // The expanders are the terms group, the document group and the address control's
                // own expander.
                EC = new ExpandCollapse(new List<Expander>
                {
                    GB1, GB2, addrSys.expander
                });
            }
            EC.DoIt();
        }
        /// <summary>
        /// Used on load: the terms group opens when the Terms control reports IsExpand.
        /// </summary>
        private bool ExpandedGB1()
        {
            return Terms.IsExpand;
        }

        private bool ExpandedGB2()
        {
            // On load, the document group opens when any of its four fields is showing an error.
            return CB_TOD.IsShowError || DP_Date.IsShowError || TB_Number.IsShowError || TB_Place.IsShowError;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // After WinPos.Calc, each group's initial open state is set from its contents.
            WinPos.Calc(this);
            GB1.IsExpanded = ExpandedGB1();
            GB2.IsExpanded = ExpandedGB2();
            addrSys.expander.IsExpanded = addrSys.IsExpand;
        }


        /// <summary>
        /// Turns every address part off; callers then turn on only what the chosen type needs.
        /// </summary>
        private void addrSysTune()
        {
            addrSys.IsHouseEnabled = false;
            addrSys.IsKorpusEnabled = false;
            addrSys.IsApartmentEnabled = false;
            addrSys.IsNumberAreaEnabled = false;
            addrSys.IsNumberObjectEnabled = false;
        }

        /// <summary>
        /// Default address set with house, korpus and apartment on and the area and object numbers
        /// off. Used by the constructor and for an unknown type.
        /// </summary>
        private void addrEnabled()
        {
            addrSys.IsHouseEnabled = true;
            addrSys.IsKorpusEnabled = true;
            addrSys.IsApartmentEnabled = true;
            addrSys.IsNumberAreaEnabled = false;
            addrSys.IsNumberObjectEnabled = false;
        }

        /// <summary>
        /// Изменение типа имущества
        /// </summary>
        private void CB_Type_onSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Starts with all address parts off, refills the kinds list for the chosen type, then
            // turns on the matching parts.
            DataTable dt = null;
            addrSysTune();
            int cbSelectedIndex = CB_Type.SelectedIndex;
            // Indices 0 to 3 pick a kinds table. Any other index, such as -1, leaves dt null, so
            // the list ends up empty after Clear.
            switch(cbSelectedIndex)
            {
                case 0:
                    dt = gData.DataSetSprs.Plots31;
                    break;
                case 1:
                    dt = gData.DataSetSprs.HomesSpr31;
                    break;
                case 2:
                    dt = gData.DataSetSprs.Apartments31;
                    break;
                case 3:
                    dt = gData.DataSetSprs.Garages31;
                    break;                    
            }
            // Clear comes first so kinds of the previous type never remain.
            CB_TB_Type_of_property.Clear();
            if (dt != null)
            {
                foreach (DataRow x in dt.Rows)
                {
                    CB_TB_Type_of_property.ItemsAdd(new ComboBoxItem()
                    {
                        Content = x["value"].ToString()
                    });
                }
            }

            switch (CB_Type.SelectedIndex)
            {
                //Земельные участки
                case 0:
                    CB_TB_Type_of_property.IsEnabled = true;
                    addrSys.IsNumberAreaEnabled = true;
                    break;
                //Жилые дома
                case 1:
                    CB_TB_Type_of_property.IsEnabled = true;
                    addrSys.IsHouseEnabled = true;
                    break;
                //Квартиры
                case 2:
                    // For apartments the kind is set to the first entry and the combo is locked.
                    CB_TB_Type_of_property.IsEnabled = false;
                    CB_TB_Type_of_property.SelectedIndex = 0;
                    addrSys.IsHouseEnabled = true;
                    addrSys.IsKorpusEnabled = true;
                    addrSys.IsApartmentEnabled = true;
                    break;
                //Гаражи и машино-места
                case 3:
                    CB_TB_Type_of_property.IsEnabled = true;
                    addrSys.IsNumberObjectEnabled = true;                    
                    break;
                // With no type or an unknown type, the combo stays enabled and the default address
                // set returns.
                default:
                    CB_TB_Type_of_property.IsEnabled = true;
                    addrEnabled();
                    break;
            }
            // Computed after the switch so the kind index set for apartments is counted. Type 2
            // with kind 0 gives true; type 2 with kind 1, or type 0, gives false.
            IsRoomsEnabled = ( CB_Type.SelectedIndex == 2 ) // Квартиры
                && ( CB_TB_Type_of_property.SelectedIndex == 0 ); // если жилое помещение
        }

        private void CB_TB_Type_of_property_onSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Keeps IsRoomsEnabled in step when only the kind changes.
            IsRoomsEnabled = ( CB_Type.SelectedIndex == 2 ) // Квартиры
                && ( CB_TB_Type_of_property.SelectedIndex == 0 ); // если жилое помещение
        }

        /// <summary>
        /// The constructor hides these four help buttons; this shows them again.
        /// </summary>
        public void ShowInfoBtn( )
        {
            BtInfo1.Visibility = System.Windows.Visibility.Visible;
            BtInfo2.Visibility = System.Windows.Visibility.Visible;
            BtInfo3.Visibility = System.Windows.Visibility.Visible;
            BtQuestion4.Visibility = System.Windows.Visibility.Visible;
        }
        public void HideInfoBtn()
        {
            BtInfo1.Visibility = System.Windows.Visibility.Hidden;
            BtInfo2.Visibility = System.Windows.Visibility.Hidden;
            BtInfo3.Visibility = System.Windows.Visibility.Hidden;
            BtQuestion4.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}

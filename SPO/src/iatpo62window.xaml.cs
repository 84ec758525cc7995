/*
 * The window edits one obligation record. The constructor fills the combo boxes from named tables
 * in the global dictionary data set, then either loads a given item into the controls or sets
 * defaults for a new one, and registers input rules. The date pickers take a check date from the
 * global state, and a handler updates them when that date changes. While the dialog is open,
 * currency choices switch the rate fields on or off and the creditor/debtor switch updates two
 * fields. Save or Cancel sets DialogResult, and the caller then reads Data, which is built from
 * the current control values.
 */
using System;
using System.Collections.Generic;
using System.Windows; 
using System.Data;

using SPO.QREncoder;
using SPO.Validation;
using SPO.ContolLibrary;
using SPO.Controls;
using SPO.DataClass;
using SPO.GroupControls;
using SPO.Main;

namespace SPO
{
    /// <summary>
    /// Interaction logic for IATPO62Window.xaml
    /// </summary>
    public partial class IATPO62Window : Window
    {
        /// <summary>
        /// Shared application data: it supplies the dictionary data set, the address control's
        /// setup and the date state for validation.
        /// </summary>
        private SPO.Main.GlobalData gData;
        /// <summary>
        /// Text written to ObligationCreditor.Name by Data. Only SelectCreditorDebitorOnChange sets
        /// it, together with creditorDebitorIndex.
        /// </summary>
        private string creditorDebitor;
        private int creditorDebitorIndex;
        /// <summary>
        /// Stays null until the first ExpandAll click, then is reused so its state carries over
        /// between clicks.
        /// </summary>
        private Main.ExpandCollapse EC;

        #region Constructor
        /// <summary>
        /// ListSprs gives table names by position. Item is null for a new record, otherwise its
        /// Data is copied into the controls.
        /// </summary>
        public IATPO62Window(SPO.Main.GlobalData AGlobalData, List<String> ListSprs, IATPO62Item Item)
        {
            // InitializeComponent creates the named controls, so it must run before HideInfoBtn or
            // any other control access.
            InitializeComponent();
            HideInfoBtn();

            gData = AGlobalData;
            
// Инициализация контрола адреса
            addrSys.Init(gData);

            // Subscribed before Value is assigned below, so those assignments can reach the
            // handler that fills creditorDebitor.
            SelectCreditorDebitor.OnChanged += SelectCreditorDebitorOnChange; 

// Заполнение выпадающих списков            
            if (gData.DataSetSprs != null)
            {
                int i;
                // The order here matches ListSprs: the first name fills the contents list, the
                // second the document types, the third and fourth the two currency lists.
                List<comboBox> ccmb = new List<comboBox>() { CB_Contents_of_the, CB_TOD, CB_Currencies1, CB_Currencies2 };
                comboBox cmb;
                DataTable dt;
            
                for(i = 0 ; i < ListSprs.Count; i++)
                {
                    cmb = ccmb[i];
                    // The DataTableCollection string indexer gives null for a missing table, so an
                    // unknown name leaves its combo box empty and does not throw.
                    dt = gData.DataSetSprs.Tables[ListSprs[i]];

                    if (cmb != null && dt != null)
                        foreach (DataRow dr in dt.Rows)
                            cmb.ItemsAdd(new System.Windows.Controls.ComboBoxItem() { Content = dr["value"].ToString() });
                }
            }

            // Runs before the item is loaded, so the date pickers already hold the check date when
            // dates are assigned.
            SetCheckDateFixControl();

            if (Item != null)
            {
                CB_Contents_of_the.Text = Item.Data.Content;
                CB_Contents_of_the.SelectedIndex = Item.Data.ContentIndex;

                // A stored NameIndex of 1 gives false, which is the debtor. Any other index,
                // including 0, gives true, which is the creditor.
                SelectCreditorDebitor.Value = !(Item.Data.Creditor.NameIndex == 1);

                TB_YNOTNOJF.Text = Item.Data.Creditor.Company;

                CB_TOD.Text = Item.Data.CreationReason.DocumentType;
                CB_TOD.SelectedIndex = Item.Data.CreationReason.DocumentTypeIndex;
                DP_Date.SelectedDate = Item.Data.CreationReason.Date;
                TB_Number.Text = Item.Data.CreationReason.Number;
                TB_Place.Text = Item.Data.CreationReason.Place;

                TB_AOTO.Text = Item.Data.Amount.Total.Sum;
                CB_Currencies1.Text = Item.Data.Amount.Total.Currency;
                CB_Currencies1.SelectedIndex = Item.Data.Amount.Total.CurrencyIndex;
                DP_Date1.SelectedDate = Item.Data.Amount.Total.Date;
                TB_Rate1.Text = Item.Data.Amount.Total.Rate;

                TB_TLOTBSD.Text = Item.Data.Amount.Size.Sum;
                CB_Currencies2.Text = Item.Data.Amount.Size.Currency;
                CB_Currencies2.SelectedIndex = Item.Data.Amount.Size.CurrencyIndex;
                DP_Date2.SelectedDate = Item.Data.Amount.Size.Date;
                TB_Rate2.Text = Item.Data.Amount.Size.Rate;

                TB_Annual_rate.Text = Item.Data.Conditions.AnnualRate;
                TB_Pawn.Text = Item.Data.Conditions.Pawn;
                TB_GAS.Text = Item.Data.Conditions.Guarantees;
                TB_Soborrowers.Text = Item.Data.Conditions.Сoborrowers;

                // The address control takes the whole address object in one assignment, and Data
                // reads it back the same way.
                addrSys.Data = Item.Data.Address;
            }

            // Rules are attached after loading, so loaded values are checked by the same rules as
            // typed ones. TB_Rate1 and TB_Rate2 each get two rules: they must be numbers and
            // greater than zero. The validation object is not stored; InitItems is called on it
            // right away.
            new CustomValidation(new List<CustomValidationItem> 
            {
                new CustomValidationItem(TB_Rate1, CustomValidationType.Float),
                new CustomValidationItem(TB_Rate1, CustomValidationType.FloatMoreZero),
                new CustomValidationItem(TB_Rate2, CustomValidationType.Float),
                new CustomValidationItem(TB_Rate2, CustomValidationType.FloatMoreZero),
                new CustomValidationItem(TB_Annual_rate, CustomValidationType.Float),

                new CustomValidationItem(CB_Currencies1, CustomValidationType.OnlyChar),
                new CustomValidationItem(CB_Currencies2, CustomValidationType.OnlyChar),
                new CustomValidationItem(CB_Contents_of_the, CustomValidationType.OnlyChar),
                new CustomValidationItem(CB_TOD, CustomValidationType.OnlyChar),

                new CustomValidationItem(TB_AOTO, CustomValidationType.Float),
                new CustomValidationItem(TB_TLOTBSD, CustomValidationType.Float),
                

            }).InitItems();

            DP_Date.SetCheckDateToDay();
            DP_Date1.SetCheckDateToDay();
            DP_Date2.SetCheckDateToDay();

            // Only new records get the default currency and the creditor default of
            // ObligationCreditor. An existing record keeps the values loaded above.
            if (Item == null)
            {
                CB_Currencies1.SelectedIndex = 0;
                CB_Currencies2.SelectedIndex = 0;
                SelectCreditorDebitor.Value = true;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The constructor sets Value for both loaded and new records, so OnChanged always fires
        /// at least once and Data never returns an empty name. Value true gives index 0 and false
        /// gives index 1.
        /// </summary>
        private void SelectCreditorDebitorOnChange(object sender, RoutedEventArgs e)
        {
            creditorDebitor = SelectCreditorDebitor.Value ? "Кредитор" : "Должник";
            // Round-trip example: a loaded NameIndex of 1 sets Value false, and this line stores 1
            // again. NameIndex 0 sets true and gives 0.
            creditorDebitorIndex = SelectCreditorDebitor.Value ? 0 : 1;
        }

        //  Get Fix Date for check Date on Validate
        private void SetCheckDateFixControl()
        {
            // Passes OnChangedStateOnHandler so that later changes to the global date state reach
            // the three date pickers. The returned date is applied at once.
            DateTime d = Const.GetStateOnValidate(gData, OnChangedStateOnHandler);

            DP_Date1.SetCheckDateToCorrectFixDateToHint(d);
            DP_Date2.SetCheckDateToCorrectFixDateToHint(d);
            DP_Date.SetCheckDateToCorrectFixDateToHint(d);
        }

        public void OnChangedStateOnHandler(object sender, Main.OnChangeDate e)
        {
            // The event date can be null. In that case nothing changes and the pickers keep their
            // previous check date.
            if (e.date != null)
            {
                DateTime d = (DateTime)e.date;

                DP_Date1.SetCheckDateToCorrectFixDateToHint(d);
                DP_Date2.SetCheckDateToCorrectFixDateToHint(d);
                DP_Date.SetCheckDateToCorrectFixDateToHint(d);
            }
        }
        
        /// <summary>
        /// In WPF, setting DialogResult closes a window shown with ShowDialog, and ShowDialog
        /// returns this value. The caller reads Data after true.
        /// </summary>
        private void BtSave_Click(object sender, RoutedEventArgs e) { DialogResult = true; }
        private void BtCancel_Click(object sender, RoutedEventArgs e) { DialogResult = false; }
        #endregion
    
        #region Public Properties
        /// <summary>
        /// Write-only. It copies one font size to each listed label, input, group box and the
        /// address control.
        /// </summary>
        public int SetChildFontSize
        {
            set
            {
                Label_CB_Contents_of_the.FontSize = value;

                CB_Contents_of_the.FontSize = value;

                GB1.FontSize = value;

                Label_CB_Creditor_debtor.FontSize = value;

                SelectCreditorDebitor.FontSize = value;

                Label_TB_YNOTNOJF.FontSize = value;

                TB_YNOTNOJF.FontSize = value;

                GB2.FontSize = value;

                Label_CB_TOD.FontSize = value;

                Label_DP_Date.FontSize = value;

                Label_TB_Number.FontSize = value;

                CB_TOD.FontSize = value;

                DP_Date.FontSize = value;

                TB_Number.FontSize = value;

                GB3.FontSize = value;

                Label_TB_AOTO.FontSize = value;

                Label_CB_Currencies1.FontSize = value;

                Label_DP_Date1.FontSize = value;

                Label_TB_Rate1.FontSize = value;

                Label_TB_TLOTBSD.FontSize = value;

                Label_CB_Currencies2.FontSize = value;

                Label_DP_Date2.FontSize = value;

                Label_TB_Rate2.FontSize = value;

                TB_AOTO.FontSize = value;

                CB_Currencies1.FontSize = value;

                DP_Date1.FontSize = value;

                TB_Rate1.FontSize = value;

                TB_TLOTBSD.FontSize = value;

                CB_Currencies2.FontSize = value;

                DP_Date2.FontSize = value;

                TB_Rate2.FontSize = value;

                GB4.FontSize = value;

                Label_TB_Annual_rate.FontSize = value;

                Label_TB_Pawn.FontSize = value;

                Label_TB_GAS.FontSize = value;

                Label_TB_Soborrowers.FontSize = value;

                TB_Annual_rate.FontSize = value;

                TB_Pawn.FontSize = value;

                TB_GAS.FontSize = value;

                TB_Soborrowers.FontSize = value;

                addrSys.FontSize = value;
            }
        }
        #endregion

        #region ResultData
        public IATPO62ItemData Data
        {
            get
            {
                // Every read builds a new object from the live control values, so it shows edits
                // made up to that moment. IsBasePurchase is always set to true. Combo boxes give
                // both Text and SelectedIndex, so typed text can be stored together with an index.
                return new IATPO62ItemData()
                {
                    Address = addrSys.Data,
                    Content = CB_Contents_of_the.Text,
                    ContentIndex = CB_Contents_of_the.SelectedIndex,
                    Creditor = new ObligationCreditor
                    {
                        Name = creditorDebitor,
                        NameIndex = creditorDebitorIndex,
                        Company = TB_YNOTNOJF.Text
                    },
                    CreationReason = new Reason()
                    {
                        IsBasePurchase = true,
                        DocumentType = CB_TOD.Text,
                        DocumentTypeIndex = CB_TOD.SelectedIndex,
                        Date = DP_Date.SelectedDate,
                        Number = TB_Number.Text,
                        Place = TB_Place.Text
                    },
                    Amount = new ObligationAmount {
                        Total = new CurrencyData() 
                        { 
                            Sum = TB_AOTO.Text,
                            Currency = CB_Currencies1.Text,
                            CurrencyIndex = CB_Currencies1.SelectedIndex,
                            Date = DP_Date1.SelectedDate,
                            Rate = TB_Rate1.Text
                        },
                        Size = new CurrencyData() 
                        { 
                            Sum = TB_TLOTBSD.Text,
                            Currency = CB_Currencies2.Text,
                            CurrencyIndex = CB_Currencies2.SelectedIndex,
                            Date = DP_Date2.SelectedDate,
                            Rate = TB_Rate2.Text
                        }
                    },

                    Conditions = new ObligationConditions 
                    { 
                        AnnualRate = TB_Annual_rate.Text,
                        Pawn = TB_Pawn.Text,
                        Guarantees = TB_GAS.Text,
                        Сoborrowers = TB_Soborrowers.Text 
                    }
                    
                };
            }
        }
        #endregion
    
        #region control Currency
        private void CB_Currencies1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index 0 turns off the date and rate of the total amount. Any other index turns them
            // back on. For example, choosing index 2 enables DP_Date1 and TB_Rate1.
            if (CB_Currencies1.SelectedIndex == 0)
            {
                DP_Date1.IsEnabled = false;
                TB_Rate1.IsEnabled = false;
            }
            else
            {
                DP_Date1.IsEnabled = true;
                TB_Rate1.IsEnabled = true;
            }
        }

        private void CB_Currencies2_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Same rule for the second amount: index 0 disables DP_Date2 and TB_Rate2.
            if (CB_Currencies2.SelectedIndex == 0)
            {
                DP_Date2.IsEnabled = false;
                TB_Rate2.IsEnabled = false;
            }
            else
            {
                DP_Date2.IsEnabled = true;
                TB_Rate2.IsEnabled = true;
            }
        }
        #endregion

        #region Обработка группового раскрытия контролов
        /// Обработчк кнопки раскрытия группы
        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            // The list holds the four groups and the expander inside the address control, so the
            // address block opens and closes along with them.
            if (EC == null)
            {
                EC = new Main.ExpandCollapse(new List<System.Windows.Controls.Expander>() 
                    { 
                        GB1, 
                        GB2, 
                        GB3, 
                        GB4, 
                        addrSys.expander
                    });
            }

            // Each click hands the action to the shared ExpandCollapse instance.
            EC.DoIt();
        }

        /// Флаг раскрытия первыой группы
        private bool ExpandedGB1()
        {
            // True when any control in the group shows a validation error. The other three methods
            // do the same for their groups.
            return TB_YNOTNOJF.IsShowError;
        }

        /// Флаг раскрытия второй группы
        private bool ExpandedGB2()
        {
            return CB_TOD.IsShowError ||
                DP_Date.IsShowError ||
                TB_Number.IsShowError ||
                TB_Place.IsShowError;
        }

        /// Флаг раскрытия третьей группы
        private bool ExpandedGB3()
        {
            return TB_AOTO.IsShowError ||
                CB_Currencies1.IsShowError ||
                DP_Date1.IsShowError ||
                TB_Rate1.IsShowError ||
                TB_TLOTBSD.IsShowError ||
                CB_Currencies2.IsShowError ||
                DP_Date2.IsShowError ||
                TB_Rate2.IsShowError;
        }


        /// Флаг раскрытия четвертой группы
        private bool ExpandedGB4()
        {
            return TB_Annual_rate.IsShowError ||
                TB_Pawn.IsShowError ||
                TB_GAS.IsShowError ||
                TB_Soborrowers.IsShowError;
        }


        /// Расскрытие групп в соответсвии с ошибками
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
// Позиция окна
            Main.WinPos.Calc(this);
// Открытие групп с ошибками
            GB1.IsExpanded = ExpandedGB1();
            // The address control works out for itself whether it should open. The four groups use
            // the error checks above.
            addrSys.expander.IsExpanded = addrSys.IsExpand;
            GB2.IsExpanded = ExpandedGB2();
            GB3.IsExpanded = ExpandedGB3();
            GB4.IsExpanded = ExpandedGB4();
        }
        #endregion

        #region Show/Hide Info Message
        /// <summary>
        /// Public so that the owner can show the help buttons after construction. The constructor
        /// hides them first.
        /// </summary>
        public void ShowInfoBtn()
        {
            BtInfo1.Visibility = Visibility.Visible;
            BtInfo2.Visibility = Visibility.Visible;
            BtInfo3.Visibility = Visibility.Visible;
            BtInfo4.Visibility = Visibility.Visible;
            BtQuestion4.Visibility = Visibility.Visible;
            BtInfo5.Visibility = Visibility.Visible;
        }

        public void HideInfoBtn()
        {
            // Hidden keeps each button's layout space in WPF, so showing the buttons again does
            // not move the other controls.
            BtInfo1.Visibility = Visibility.Hidden;
            BtInfo2.Visibility = Visibility.Hidden;
            BtInfo3.Visibility = Visibility.Hidden;
            BtInfo4.Visibility = Visibility.Hidden;
            BtQuestion4.Visibility = Visibility.Hidden;
            BtInfo5.Visibility = Visibility.Hidden;
        }
        #endregion
    }
}

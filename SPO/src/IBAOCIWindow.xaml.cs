/*
 * Provides a WPF dialog for entering or editing one open bank account record. The constructor
 * fills the combo boxes from reference tables, copies an optional existing item into the controls,
 * attaches input validation and sets date hints, in that order. The caller reads the Data property
 * once the dialog closes, since Save and Cancel only set DialogResult. The account type chooses
 * which reference list fills the three currency boxes, and each currency choice enables or
 * disables its rate and date fields. The funds-received checkbox locks the group 5 inputs and
 * makes Data store a zero sum with no cheque details.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;

using SPO.Main;
using SPO.DataClass;

using Expander = System.Windows.Controls.Expander;
using CB = System.Windows.Controls.CheckBox;

namespace SPO
{
    //Окно обработки записи раздела 4 "Сведения об открытых банковских счетах" - "Банковские счета"
    public partial class IBAOCIWindow : Window
    {
        /// <summary>
        /// Shared program data; its DataSetSprs supplies the reference tables both here and
        /// whenever the account type changes.
        /// </summary>
        private GlobalData gData;
        /// <summary>
        /// Created on the first expand-all click and reused afterwards.
        /// </summary>
        private ExpandCollapse EC = null;

        //Аргумент Item IBAOCIItem может отсутствовать
        public IBAOCIWindow(GlobalData AGlobalData, List<string> ListSprs, IBAOCIItem Item)
        {
            InitializeComponent();
            // Runs after InitializeComponent because the info buttons exist only once the XAML is
            // loaded; they stay hidden until ShowInfoBtn is called.
            HideInfoBtn();
            
            gData = AGlobalData;

            addrSys.Init(gData);

            if (gData.DataSetSprs != null)
            {
                // Matched to ListSprs by position, so ListSprs[i] names the table for the i-th
                // box. With three names, the bank name, account type and account currency boxes
                // are filled, and the two other currency boxes stay empty. ListSprs must not hold
                // more than five names.
                List<SPO.Controls.comboBox> listComboBox = new List<SPO.Controls.comboBox>() { GB1_CB_BankName, GB2_CB_TOA, GB2_СB_Currency, GB4_CB_Currency, GB5_CB_Currency };

                int i;
                DataTable tableSpr;

                // CB установить значения из справочника
                for (i = 0; i < ListSprs.Count; i++)
                {
                    SPO.Controls.comboBox cb = listComboBox[i];
                    // DataTableCollection returns null for an unknown table name, so that box is
                    // skipped and stays empty. Each row's "value" column becomes one item.
                    tableSpr = gData.DataSetSprs.Tables[ListSprs[i]];
                    if (cb != null && tableSpr != null)
                    {
                        foreach (DataRow dr in tableSpr.Rows)
                        {
                            cb.ItemsAdd(new System.Windows.Controls.ComboBoxItem() { Content = dr["value"].ToString() });
                        }
                    }
                }
            }
            SetCheckDateFixControl();

            if (Item != null)
            {
                GB1_CB_BankName.Text = Item.Data.Name;
                // The type is set before the currency texts below because
                // GB2_CB_TOA_SelectionChanged, if it runs, clears the three currency lists and
                // selects their first entries.
                GB2_CB_TOA.SelectedIndex = Item.Data.AccountTypeIndex;
                GB2_CB_TOA.Text = Item.Data.AccountType;
                GB2_СB_Currency.Text = Item.Data.AccountCurrency;
                GB3_DP_Date.SelectedDate = Item.Data.Date;
                // Sums and rates are kept as raw text, so no number conversion happens on load.
                GB4_TB_Account_Balance.Text = Item.Data.Balance.Sum;
                GB4_CB_Currency.Text = Item.Data.Balance.Currency;
                GB4_DP_Date.SelectedDate = Item.Data.Balance.Date;
                GB4_TB_Rate.Text = Item.Data.Balance.Rate;

                GB5_TB_Amount_of_funds_received.Text = Item.Data.RecievedFunds.Sum;
                GB5_CB_Currency.Text = Item.Data.RecievedFunds.Currency;
                GB5_DP_Date.SelectedDate = Item.Data.RecievedFunds.Date;
                GB5_TB_Rate.Text = Item.Data.RecievedFunds.Rate;
                // No stored count shows as an empty field. The Data getter stores no count for an
                // empty field or one of 0 or less.
                GB5_TB_CheckListCount.Text = Item.Data.CheckListsCount;
                GB5_TB_CheckNumber.Text = Item.Data.CheckNumber;
                GB5_TB_CheckDate.SelectedDate = Item.Data.CheckDate;
                // Restored after the group 5 values, so they are already filled if the checked
                // handler then disables those fields.
                GB5_ChkBk_Amount_of_funds_received.IsChecked = Item.Data.IsAmountFundsReceived;

                addrSys.Data = Item.Data.Address;
                number.Text = Item.Data.Number;
            }

            // Each rate field gets two rules, any float and a float above zero, while the currency
            // boxes take only letters.
            new CustomValidation(new List<CustomValidationItem>()
                    {   new CustomValidationItem(GB4_TB_Account_Balance, CustomValidationType.Float),
                        new CustomValidationItem(GB4_TB_Rate, CustomValidationType.Float),
                        new CustomValidationItem(GB4_TB_Rate, CustomValidationType.FloatMoreZero),
                        new CustomValidationItem(GB5_TB_Amount_of_funds_received, CustomValidationType.Float),
                        new CustomValidationItem(GB5_TB_Rate, CustomValidationType.Float),
                        new CustomValidationItem(GB5_TB_Rate, CustomValidationType.FloatMoreZero),
                        new CustomValidationItem(GB2_CB_TOA, CustomValidationType.OnlyChar),
                        new CustomValidationItem(GB2_СB_Currency, CustomValidationType.OnlyChar),
                        new CustomValidationItem(GB4_CB_Currency, CustomValidationType.OnlyChar),
                        new CustomValidationItem(GB5_CB_Currency, CustomValidationType.OnlyChar),
                        new CustomValidationItem(GB5_TB_CheckListCount, CustomValidationType.OnlyNum),
                    }).InitItems();
            
            // сброс встроенного элемента проверки даты "FutureDateToHint, за пределами", который имеется у GB3_DP_Date
            // чтобы не выдавало, что за пределами 1го года вперед - т.к. наличие встроенного Date Hint не позволит
            // переопределить это правило
            GB3_DP_Date.SetCheckDateToDay();
            GB4_DP_Date.SetCheckDateToDay();
            GB5_DP_Date.SetCheckDateToDay();
            GB5_TB_CheckDate.SetCheckDateToDay();

            if (Item == null)
            {
                // A new record starts at the first entry of each currency list. At index 0 the
                // currency handlers disable the rate and date fields unless the account holds
                // unallocated metal.
                GB2_СB_Currency.SelectedIndex = 0;
                GB4_CB_Currency.SelectedIndex = 0;
                GB5_CB_Currency.SelectedIndex = 0;
            }
        }

        // DateHint, условно-постоянная дата
        private void SetCheckDateFixControl() {
            // устанавливаем первоначальные значения checkDate, DateHint
            DateTime checkDate = Const.GetStateOnValidate(gData, OnChangedStateOnHandler);

            // 4х контролов со встроенным DateHint
            GB3_DP_Date.SetCheckDateToCorrectFixDateToHint(checkDate);
            // All four date controls get the same date. OnChangedStateOnHandler repeats these four
            // calls for a new date, so the two lists of controls must stay in step.
            GB5_TB_CheckDate.SetCheckDateToCorrectFixDateToHint(checkDate);
            GB5_DP_Date.SetCheckDateToCorrectFixDateToHint(checkDate);
            GB4_DP_Date.SetCheckDateToCorrectFixDateToHint(checkDate);
        }

        // обработчик события изменения условно-постоянной даты
        public void OnChangedStateOnHandler(Object sender, OnChangeDate e) {
            // A change with no date is ignored, and the controls keep their last hint date.
            if (e.date != null) {
                DateTime date = (DateTime)e.date;

                GB3_DP_Date.SetCheckDateToCorrectFixDateToHint(date);
                GB5_TB_CheckDate.SetCheckDateToCorrectFixDateToHint(date);
                GB5_DP_Date.SetCheckDateToCorrectFixDateToHint(date);
                GB4_DP_Date.SetCheckDateToCorrectFixDateToHint(date);
            }
        }

        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a modal dialog, and the caller then reads Data for the
            // entered values.
            this.DialogResult = true;
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Write-only. It applies one size to every group, label and input on the form, so a
        /// control added to the XAML must also be added here to scale with the rest.
        /// </summary>
        public int SetChildFontSize
        {
            set
            {
                GB1.FontSize = value;
                GB1_Label_BankName.FontSize = value;
                GB1_CB_BankName.FontSize = value;
                GB2.FontSize = value;
                GB2_Label_TOA.FontSize = value;
                GB2_Label_Currency.FontSize = value;
                GB2_CB_TOA.FontSize = value;
                GB2_СB_Currency.FontSize = value;
                GB3.FontSize = value;
                GB3_Label_Date.FontSize = value;
                GB3_DP_Date.FontSize = value;
                GB3_Label_Number.FontSize = value;
                number.FontSize = value;
                GB4.FontSize = value;
                GB4_Label_Account_Balance.FontSize = value;
                GB4_Label_Currencies.FontSize = value;
                GB4_Label_Date.FontSize = value;
                GB4_Label_Rate.FontSize = value;
                GB4_TB_Account_Balance.FontSize = value;
                GB4_CB_Currency.FontSize = value;
                GB4_DP_Date.FontSize = value;
                GB4_TB_Rate.FontSize = value;
                GB5.FontSize = value;
                GB5_Label_Amount_of_funds_received.FontSize = value;
                GB5_Label_Currencies.FontSize = value;
                GB5_Label_Date.FontSize = value;
                GB5_Label_Rate.FontSize = value;
                GB5_TB_Amount_of_funds_received.FontSize = value;
                GB5_CB_Currency.FontSize = value;
                GB5_DP_Date.FontSize = value;
                GB5_TB_Rate.FontSize = value;
                GB5_ChkBk_Amount_of_funds_received.FontSize = value;
                addrSys.HeaderFontSize = value;
                // "*" обязательный для заполнения
                mark.FontSize = value;
                mark1.FontSize = value;
                mark2.FontSize = value;
            }
        }

        private void GB2_СB_Currency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing the account currency copies the same position to the balance currency. The
            // received-funds currency is left unchanged.
            GB4_CB_Currency.SelectedIndex = GB2_СB_Currency.SelectedIndex;
        }

        private void GB4_СB_Currency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //  если рубли и не биржевые драг меатали - то "неактивны"
            if (GB4_CB_Currency.SelectedIndex == 0 && !IsUnallocatedMetalAccounts)
            {
                GB4_DP_Date.IsEnabled = false;
                GB4_TB_Rate.IsEnabled = false;
            }
            else
            {
                GB4_DP_Date.IsEnabled = true;
                GB4_TB_Rate.IsEnabled = true;
            }
        }

        private void GB5_СB_Currency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //  если рубли и не биржевые драг металы - то "неактивны"
            if (GB5_CB_Currency.SelectedIndex == 0 && !IsUnallocatedMetalAccounts)
            {
                GB5_DP_Date.IsEnabled = false;
                GB5_TB_Rate.IsEnabled = false;
            }
            else
            {
                GB5_DP_Date.IsEnabled = true;
                GB5_TB_Rate.IsEnabled = true;
            }
        }

        /// <summary>
        /// Builds a new object from the current control state on each read, storing both the text
        /// and the selected index of each combo box.
        /// </summary>
        public BankAccountItemData Data
        {
            get
            {
                Int32 intTemp;
                // Empty or non-numeric text gives 0, which is stored as no count.
                if (!Int32.TryParse(GB5_TB_CheckListCount.Text, out intTemp))
                {
                    intTemp = 0;
                }

                // A three-state checkbox left undetermined counts as unchecked.
                bool isChk = false;
                if (GB5_ChkBk_Amount_of_funds_received.IsChecked != null)
                {
                    isChk = GB5_ChkBk_Amount_of_funds_received.IsChecked.Value;
                }

                // Fields that are disabled are still read, so the rate and date text left in them
                // is stored. Check count example: "3" is stored as "3", while "0", "-2" or "abc"
                // store null.
                return new BankAccountItemData()
                {
                    Address = addrSys.Data,
                    Name = GB1_CB_BankName.Text,
                    NameIndex = GB1_CB_BankName.SelectedIndex,
                    AccountTypeIndex = GB2_CB_TOA.SelectedIndex,
                    AccountType = GB2_CB_TOA.Text,
                    AccountCurrency = GB2_СB_Currency.Text,
                    AccountCurrencyIndex = GB2_СB_Currency.SelectedIndex,
                    Date = GB3_DP_Date.SelectedDate,
                    Number = number.Text,
                    Balance = new CurrencyData()
                    {
                        Sum = GB4_TB_Account_Balance.Text,
                        Currency = GB4_CB_Currency.Text,
                        CurrencyIndex = GB4_CB_Currency.SelectedIndex,
                        Date = GB4_DP_Date.SelectedDate,
                        Rate = GB4_TB_Rate.Text
                    },
                    RecievedFunds = new CurrencyData()
                    {
                        Sum = isChk ? "0" : GB5_TB_Amount_of_funds_received.Text,
                        Currency = GB5_CB_Currency.Text,
                        CurrencyIndex = GB5_CB_Currency.SelectedIndex,
                        Date = GB5_DP_Date.SelectedDate,
                        Rate = GB5_TB_Rate.Text
                    },
                    CheckDate = isChk ? null : GB5_TB_CheckDate.SelectedDate,
                    CheckNumber = isChk ? null : GB5_TB_CheckNumber.Text,
                    CheckListsCount = isChk || intTemp <= 0 ? null : intTemp.ToString(),
                    IsAmountFundsReceived = isChk
                };
            }
        }

        private void GB2_CB_TOA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rebuilt together because all three hold the same list.
            List<Controls.comboBox> listComboBox = 
                new List<Controls.comboBox>() { GB2_СB_Currency, GB4_CB_Currency, GB5_CB_Currency };
            List<string> list = new List<string>();

            // если значение "Иное - биржевые аффинированные драгоценные металлы" то загружать список "Обезличенные драгоценные металлы"
            if (IsUnallocatedMetalAccounts)
            {
                // Type position 5 loads the unallocated metal list, and any other type loads the
                // ordinary currency list.
                foreach (DataRow dr in gData.DataSetSprs.UnallocatedMetalAccounts.Rows)
                {
                    list.Add(dr["value"].ToString());
                }
            }
            else
            {
                foreach (DataRow dr in gData.DataSetSprs.Currencies.Rows)
                {
                    list.Add(dr["value"].ToString());
                }
            }

            foreach (Controls.comboBox cb in listComboBox)
            {
                // Each box is cleared and its first entry selected, so an earlier currency choice
                // is lost whenever the account type changes.
                cb.Clear();
                foreach (string str in list)
                    cb.ItemsAdd(new System.Windows.Controls.ComboBoxItem() { Content = str });
                cb.SelectedIndex = 0;
            }
        }

        private bool IsUnallocatedMetalAccounts
        {
            get
            {
                // Depends only on position 5 of the type list, so reordering the type reference
                // table changes which type switches the currency lists.
                return GB2_CB_TOA.SelectedIndex == 5;
            }
        }

        //======================================================================================================
        #region Команды из Info (бомбочки с текстом) IBAOCIWindow.xaml

        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            // Covers groups 1, 2, 4 and 5 and the address expander. Group 3 is not included.
            if (EC == null)
                EC = new ExpandCollapse(new List<Expander>() { GB1, GB2, GB4, GB5, addrSys.expander });
            EC.DoIt();
        }
        #endregion

        /// <summary>
        /// Each ExpandGB method returns true when any input in its group currently shows an error.
        /// Window_Loaded uses these results to open only the groups that need attention.
        /// </summary>
        bool ExpandGB1()
        {
            return GB1_CB_BankName.IsShowError;
        }
        bool ExpandGB2()
        {
            // The number field is checked here as well, so an error in it opens group 2.
            return GB2_CB_TOA.IsShowError || GB2_СB_Currency.IsShowError || number.IsShowError;
        }
        bool ExpandGB4()
        {
            return GB4_TB_Account_Balance.IsShowError || GB4_CB_Currency.IsShowError ||
                   GB4_DP_Date.IsShowError || GB4_TB_Rate.IsShowError;
        }
        bool ExpandGB5()
        {
            return GB5_TB_Amount_of_funds_received.IsShowError || GB5_CB_Currency.IsShowError ||
                   GB5_DP_Date.IsShowError || GB5_TB_Rate.IsShowError || GB5_TB_CheckDate.IsShowError ||
                   GB5_TB_CheckNumber.IsShowError || GB5_TB_CheckListCount.IsShowError;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Expansion is decided on load, after the constructor has attached validation, so the
            // error flags reflect the loaded values.
            WinPos.Calc(this);
            GB1.IsExpanded = ExpandGB1();
            // The address control decides its own expanded state.
            addrSys.expander.IsExpanded = addrSys.IsExpand;
            GB2.IsExpanded = ExpandGB2();
            GB4.IsExpanded = ExpandGB4();
            GB5.IsExpanded = ExpandGB5();
        }

        private void ChkBk_Amount_of_funds_received_Checked(object sender, RoutedEventArgs e)
        {
            // Every group 5 input is locked while the checkbox is set. Data then stores a zero sum
            // and no cheque details, whatever these fields still hold.
            GB5_TB_Amount_of_funds_received.IsEnabled = false;
            GB5_DP_Date.IsEnabled = false;
            GB5_CB_Currency.IsEnabled = false;
            GB5_TB_Rate.IsEnabled = false;
            GB5_TB_CheckDate.IsEnabled = false;
            GB5_TB_CheckNumber.IsEnabled = false;
            GB5_TB_CheckListCount.IsEnabled = false;
        }

        private void GB5_ChkBk_Amount_of_funds_received_Unchecked(object sender, RoutedEventArgs e)
        {
            GB5_TB_Amount_of_funds_received.IsEnabled = true;
            
            GB5_CB_Currency.IsEnabled = true;
            // Repeats the rule from GB5_СB_Currency_SelectionChanged: the rate and date are
            // re-enabled only for a non-first currency or a metal account. The two places must
            // agree.
            if (GB5_CB_Currency.SelectedIndex != 0 || IsUnallocatedMetalAccounts)
            {
                GB5_TB_Rate.IsEnabled = true;
                GB5_DP_Date.IsEnabled = true;
            }
            
            GB5_TB_CheckDate.IsEnabled = true;
            GB5_TB_CheckNumber.IsEnabled = true;
            GB5_TB_CheckListCount.IsEnabled = true;
        }

        //======================================================================================================
        #region Методы-команды меню "Окна"

        // искл, когда показываем Info
        public void ShowInfoBtn()
        {
            // Public, so the window's menu can show the five info and question buttons on demand.
            BtInfo1.Visibility = Visibility.Visible;
            BtInfo2.Visibility = Visibility.Visible;
            BtQuestion2.Visibility = Visibility.Visible;
            BtInfo3.Visibility = Visibility.Visible;
            BtQuestion3.Visibility = Visibility.Visible;
        }
        public void HideInfoBtn()
        {
            // Hidden keeps the buttons' layout space, so showing them again does not shift the
            // form.
            BtInfo1.Visibility = Visibility.Hidden;
            BtInfo2.Visibility = Visibility.Hidden;
            BtQuestion2.Visibility = Visibility.Hidden;
            BtInfo3.Visibility = Visibility.Hidden;
            BtQuestion3.Visibility = Visibility.Hidden;
        }
        #endregion
    }
}

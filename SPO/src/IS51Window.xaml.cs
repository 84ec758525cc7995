/*
 * Dialog window that enters or edits one IS51 entry: an organization with its address, its
 * authorized capital and currency, the ownership share, and the document that grounds the
 * membership. The constructor fills the combo boxes from reference tables in GlobalData, copies an
 * existing item into the controls when editing, and attaches validation and date limits. Text and
 * selection handlers recompute the share percentage and share sum from nominal value, count,
 * capital and exchange rate. The caller reads the result back through the Data property after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using SPO.DataClass;
using SPO.Main;
using SPO.Controls;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для IS51Window.xaml
    /// </summary>
    /// 
    public partial class IS51Window : Window
    {
        /// <summary>
        /// Kept so SetCheckDateFixControl can read the date limit after the constructor stores it.
        /// </summary>
        GlobalData gData;
        /// <summary>
        /// Last share percentage, unrounded; Calc_ownership sets it when ownership index is 0, and
        /// Calc_TB_Sum reads it in that mode instead of parsing the share box.
        /// </summary>
        double share_of_the;
        /// <summary>
        /// Created on the first expand/collapse click and reused afterwards, so its state carries
        /// over between clicks.
        /// </summary>
        ExpandCollapse EC;

        public IS51Window(GlobalData AGlobalData,  List<string> ListSprs, IS51Item Item)
        {
            InitializeComponent();
            // Runs after InitializeComponent because the info buttons exist only once the XAML is
            // loaded.
            HideInfoBtn();

            this.gData = AGlobalData;
            // The address control gets GlobalData before any address is assigned to it below.
            this.addrSys.Init(gData);

            #region // Загрузка справочников

            // Загрузка справочников
            if (gData.DataSetSprs != null)
            {
                #region // Список и порядок списков в справочниках

                // The order here must match ListSprs: the i-th table name fills the i-th combo
                // box, so ListSprs may hold at most five names.
                List<comboBox> vL = new List<comboBox> 
                { 
                    GB1_CB_organizational_and_legal_form, // список организационно-правовых форм 
                    GB1_CB_organizations, // список организаций                    
                    CB_Currencies, // список валюты
                    CB_ownership, // список видов
                    CB_TOD
                };

                #endregion

                for (int i = 0; i < ListSprs.Count; i++)
                {
                    comboBox _vL = vL[i];
                    // A missing table gives null and leaves that combo box empty, without stopping
                    // the remaining lists.
                    DataTable dt = gData.DataSetSprs.Tables[ListSprs[i]];
                    if (_vL != null && dt != null)
                    {
                        foreach (DataRow r in dt.Rows)
                        {
                            // Each row needs a "value" column; only its text is shown, and no
                            // other column is kept.
                            _vL.ItemsAdd(new ComboBoxItem() { Content = r["value"].ToString() });
                        }
                    }
                }
            }

            #endregion

            // Runs before the item's dates are assigned, so the pickers already carry their limits
            // when the values arrive.
            SetCheckDateFixControl();

            #region // Если режим редактирования, то заполняем поля изначальными значениями

            if (Item != null)
            {
                GB1_CB_organizational_and_legal_form.Text = Item.Data.Organization.OrganizationForm;
                GB1_CB_organizations.Text = Item.Data.Organization.Company;

                TB_The_authorized_capital.Text = Item.Data.AuthorizedCapital.Sum;
                CB_Currencies.Text = Item.Data.AuthorizedCapital.Currency;
                // Both text and index are restored, so the selection matches even if the saved
                // text is not in the list.
                CB_Currencies.SelectedIndex = Item.Data.AuthorizedCapital.CurrencyIndex;
                DP_Date1.SelectedDate = Item.Data.AuthorizedCapital.Date;
                TB_Rate.Text = Item.Data.AuthorizedCapital.Rate;

                CB_ownership.Text = Item.Data.PropertyType;
                CB_ownership.SelectedIndex = Item.Data.PropertyTypeIndex;
                TB_The_nominal_value.Text = Item.Data.NominalCost;
                TB_Number_of.Text = Item.Data.Count;
                TB_Share_of_the.Text = Item.Data.SharePercentage;
                TB_Sum.Text = Item.Data.ShareSum;

                CB_TOD.Text = Item.Data.MembershipReason.DocumentType;
                CB_TOD.SelectedIndex = Item.Data.MembershipReason.DocumentTypeIndex;
                DP_Date2.SelectedDate = Item.Data.MembershipReason.Date;
                TB_Number.Text = Item.Data.MembershipReason.Number;
                TB_Place.Text = Item.Data.MembershipReason.Place;

                // Only runs when editing; for a new item the address control keeps whatever Init
                // gave it.
                addrSys.Data = Item.Data.Organization.Address;
            }
            #endregion

            // Устанавливаем проверку вводимых значений
            CustomValidation cv = new CustomValidation(new List<CustomValidationItem>() 
            {
                new CustomValidationItem(GB1_CB_organizational_and_legal_form, CustomValidationType.OnlyChar ),
                new CustomValidationItem(TB_The_authorized_capital, CustomValidationType.Float ),
                new CustomValidationItem(TB_Rate, CustomValidationType.Float ),
                new CustomValidationItem(TB_Rate, CustomValidationType.FloatMoreZero ),
                new CustomValidationItem(TB_The_nominal_value, CustomValidationType.Float ),
                new CustomValidationItem(TB_Share_of_the, CustomValidationType.FloatMax100 ), 
                new CustomValidationItem(CB_ownership, CustomValidationType.OnlyChar ),
                new CustomValidationItem(CB_Currencies, CustomValidationType.OnlyChar ),
                new CustomValidationItem(CB_TOD, CustomValidationType.OnlyChar ), 
                new CustomValidationItem(TB_Number_of, CustomValidationType.Float ),
                new CustomValidationItem(TB_Sum, CustomValidationType.Float ),
            });
            // TB_Rate has two rules above, one for any number and one for a value above zero.
            cv.InitItems();

            this.DP_Date1.SetCheckDateToDay();
            this.DP_Date2.SetCheckDateToDay();

            // если новый, то ставим на первое
            if (Item == null)
            {
                // Index 0 is the currency that needs no rate, so a new entry starts with date and
                // rate disabled.
                CB_Currencies.SelectedIndex = 0;
            }
        }



        // устанавливаем ограничения по датам
        private void SetCheckDateFixControl()
        {
            // Const.GetStateOnValidate returns the current limit date and is passed
            // OnChangedStateOnHandler so it can report later changes.
            DateTime DT = Const.GetStateOnValidate(gData, OnChangedStateOnHandler);
            this.DP_Date2.SetCheckDateToCorrectFixDateToHint(DT);
            this.DP_Date1.SetCheckDateToCorrectFixDateToHint(DT);
        }

        // изменяем ограничения по датам
        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            // A null date leaves both pickers on their previous limit.
            if (e.date != null)
            {
                DateTime DT = (DateTime)e.date;
                this.DP_Date2.SetCheckDateToCorrectFixDateToHint(DT);
                this.DP_Date1.SetCheckDateToCorrectFixDateToHint(DT);

            }
        }

        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and returns this value
            // to the caller.
            DialogResult = true;
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Write-only; one size is applied to the group boxes, labels, inputs and the address
        /// control together.
        /// </summary>
        public int SetChildFontSize
        {
            set
            {
                GB1.FontSize = value;
                GB1_Label_organizational_and_legal_form.FontSize = value;
                GB1_Label_organizations.FontSize = value;

                GB1_CB_organizational_and_legal_form.FontSize = value;
                GB1_CB_organizations.FontSize = value;

                GB3.FontSize = value;

                Label_TB_The_authorized_capital.FontSize = value;
                Label_CB_Currencie.FontSize = value;
                Label_DP_Date1.FontSize = value;
                Label_TB_Rate.FontSize = value;

                TB_The_authorized_capital.FontSize = value;
                CB_Currencies.FontSize = value;
                DP_Date1.FontSize = value;
                TB_Rate.FontSize = value;

                GB4.FontSize = value;

                Label_CB_ownership.FontSize = value;
                Label_TB_The_nominal_value.FontSize = value;
                Label_TB_Number_of.FontSize = value;
                Label_TB_Share_of_the.FontSize = value;

                CB_ownership.FontSize = value;
                TB_The_nominal_value.FontSize = value;
                TB_Number_of.FontSize = value;
                TB_Share_of_the.FontSize = value;
                TB_Sum.FontSize = value;

                GB5.FontSize = value;

                Label_CB_TOD.FontSize = value;
                Label_DP_Date2.FontSize = value;
                Label_TB_Number.FontSize = value;

                CB_TOD.FontSize = value;
                DP_Date2.FontSize = value;
                TB_Number.FontSize = value;

                addrSys.FontSize = value;
            }
        }
        
        public IS51ItemData Data
        {
            get
            {
                // Builds a new object from the current control values on each read, so reading it
                // after edits reflects those edits.
                return new IS51ItemData
                {
                    Organization = new OrganizationData
                    {
                        Address = this.addrSys.Data,
                        Company = GB1_CB_organizations.Text,
                        CompanyIndex = GB1_CB_organizations.SelectedIndex,
                        OrganizationForm = GB1_CB_organizational_and_legal_form.Text,
                        OrganizationFormIndex = GB1_CB_organizational_and_legal_form.SelectedIndex
                    },
                    AuthorizedCapital = new CurrencyData
                    {
                        Sum = this.TB_The_authorized_capital.Text,
                        Currency = this.CB_Currencies.Text,
                        CurrencyIndex = this.CB_Currencies.SelectedIndex,
                        Date = this.DP_Date1.SelectedDate,
                        Rate = this.TB_Rate.Text
                    },
                    MembershipReason = new Reason
                    {
                        IsBasePurchase = true,
                        DocumentType = this.CB_TOD.Text,
                        DocumentTypeIndex = this.CB_TOD.SelectedIndex,
                        Date = this.DP_Date2.SelectedDate,
                        Number = this.TB_Number.Text,
                        Place = this.TB_Place.Text
                    },
                    PropertyType = this.CB_ownership.Text,
                    PropertyTypeIndex = this.CB_ownership.SelectedIndex,
                    NominalCost = this.TB_The_nominal_value.Text,
                    Count = this.TB_Number_of.Text,
                    SharePercentage = this.TB_Share_of_the.Text,
                    ShareSum = this.TB_Sum.Text
                };
            }
        }

        private void CB_Currencies_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // если  рубли, то  вводить ничего не нужно
            if (CB_Currencies.SelectedIndex == 0)
            {
                // With index 0 the capital is used as entered (see Get_The_authorized_capital), so
                // date and rate are not needed.
                DP_Date1.IsEnabled = false;
                TB_Rate.IsEnabled = false;
            }
            else
            {
                DP_Date1.IsEnabled = true;
                TB_Rate.IsEnabled = true;
            }
            return;
        }

        private void CB_ownership_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Recalculates before the inputs are enabled or disabled, using the newly selected
            // mode.
            Calc_ownership();
            if (CB_ownership.SelectedIndex == 0)
            {
                // Index 0 means the share is computed from nominal value and count; any other
                // index means the share is typed in directly.
                TB_The_nominal_value.IsEnabled = true;
                TB_Number_of.IsEnabled = true;
            }
            else
            {
                TB_The_nominal_value.IsEnabled = false;
                TB_Number_of.IsEnabled = false;
            }
        }

        /// <summary>
        /// In mode 0 the share is nominal value × count ÷ capital × 100, e.g. 100 × 50 ÷ 10000 ×
        /// 100 = 50; other modes only refresh the sum.
        /// </summary>
        private void Calc_ownership()
        {
            if (CB_ownership.SelectedIndex == 0)
            {
                double s_o_t = 0;

                try
                {
                    double S = Convert.ToDouble(TB_The_nominal_value.Text);
                    double S1 = Convert.ToDouble(TB_Number_of.Text);

                    // May throw if the capital text is not a number; the catch below absorbs it.
                    double S2 = Get_The_authorized_capital();

                    // A zero capital leaves the share at 0, which then writes an empty string.
                    if (S2 != 0)
                    {
                        s_o_t = S * S1 / S2 * 100;
                    }

                    string s = string.Empty;
                    if (s_o_t != 0)
                    {
                        // Tries 1 to 15 decimal places in order and keeps the first formatted text
                        // that converts to a non-zero number, so a tiny share is not shown as
                        // zero.
                        for (int i = 1; i <= 15; i++)
                        {
                            s = Const.FormatNumber(s_o_t, i);
                            if (Convert.ToDouble(s) != 0)
                            {
                                s = Const.FormatNumber(s_o_t, i);
                                break;
                            }
                        }
                    }

                    share_of_the = s_o_t;
                    // Only the percentage is written here; TB_Sum is filled by Calc_TB_Sum, which
                    // TB_Share_of_the_onTextChanged calls.
                    TB_Share_of_the.Text = s;
                }
                catch
                {
                    // On any unparsable input the stored share is reset, but the share box keeps
                    // its old text.
                    share_of_the = 0;
                }
            }
            else
            {
                Calc_TB_Sum();
            }
        }

        /// <summary>
        /// Sum = share ÷ 100 × capital in base currency, e.g. 25 ÷ 100 × 10000 = 2500, formatted
        /// with two decimals.
        /// </summary>
        private void Calc_TB_Sum()
        {
            string S = string.Empty;
            double SS = 0;

            try
            {
                if (CB_ownership.SelectedIndex != 0)
                {
                    // In mode 0 the share comes from the share_of_the field instead, so the
                    // unrounded value is used rather than the displayed text.
                    share_of_the = Convert.ToDouble(TB_Share_of_the.Text);
                }

                double S1 = Get_The_authorized_capital();
                // A zero capital, or any exception in this block, leaves S empty, so the sum box
                // is cleared.
                if (S1 != 0)
                {
                    SS = share_of_the / 100 * S1;
                    S = Const.FormatNumber(SS, 2);
                }
            }
            catch
            {
            }

            TB_Sum.Text = S;
        }
        private void TB_The_nominal_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calc_ownership();
        }

        private void TB_Number_of_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calc_ownership();
        }

        private void TB_The_authorized_capital_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calc_ownership();
        }

        /// <summary>
        /// Returns the capital in base currency: as typed for currency index 0, otherwise capital ×
        /// rate, e.g. 1000 × 90 = 90000.
        /// </summary>
        private double Get_The_authorized_capital()
        {
            double dResult = 0;
            // This first conversion sits outside the try, so an unparsable capital throws to the
            // caller; both callers catch it.
            dResult = Convert.ToDouble(TB_The_authorized_capital.Text);

            #region //Выбор на основании формата 

            if (CB_Currencies.SelectedIndex == 0)
            {
                dResult = Convert.ToDouble(TB_The_authorized_capital.Text);
            }
            else
            {
                try
                {
                    dResult = Convert.ToDouble(TB_The_authorized_capital.Text) * Convert.ToDouble(TB_Rate.Text);
                }
                catch
                {
                    // An unparsable rate gives 0, which makes the callers skip the division or the
                    // sum.
                    dResult = 0;
                }

            }

            #endregion

            return dResult;
        }

        // Развернуть/свернуть всё 
        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            if (this.EC == null)
            {
                // The address control's own expander is included so it opens and closes with the
                // four group boxes.
                EC = new ExpandCollapse(new List<Expander> { GB1, addrSys.expander, GB3, GB4, GB5 });
            }
            EC.DoIt();
        }

        // определить развернуть/свернуть
        private bool ExpandedGB1()
        {
            return (this.GB1_CB_organizational_and_legal_form.IsShowError == true) ||
                   (this.GB1_CB_organizations.IsShowError == true);
        }
        private bool ExpandedGB3()
        {
            return (this.TB_The_authorized_capital.IsShowError == true) ||
                   (this.CB_Currencies.IsShowError == true) ||
                   (this.DP_Date1.IsShowError == true) ||
                   (this.TB_Rate.IsShowError == true);
        }
        private bool ExpandedGB4()
        {
            return (this.CB_ownership.IsShowError == true) ||
                   (this.TB_The_nominal_value.IsShowError == true) ||
                   (this.TB_Number_of.IsShowError == true) ||
                   (this.TB_Share_of_the.IsShowError == true) ||
                   (this.TB_Sum.IsShowError == true);
        }
        private bool ExpandedGB5()
        {
            return (this.CB_TOD.IsShowError == true) ||
                   (this.DP_Date2.IsShowError == true) ||
                   (this.TB_Number.IsShowError == true) ||
                   (this.TB_Place.IsShowError == true);
        }

        // Инициализация
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // At load each group opens only if it holds a field with an error, and the address
            // block follows its own IsExpand flag.
            WinPos.Calc(this);
            // правим раскрытость списков
            GB1.IsExpanded = ExpandedGB1();
            this.addrSys.expander.IsExpanded = this.addrSys.IsExpand;
            GB3.IsExpanded = ExpandedGB3();
            GB4.IsExpanded = ExpandedGB4();
            GB5.IsExpanded = ExpandedGB5();
        }

        private void GB1_CB_organizational_and_legal_form_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Legal forms 1, 2, 7 and 8 select ownership index 0 (share computed from nominal
            // value and count); every other form selects index 1.
            switch (GB1_CB_organizational_and_legal_form.SelectedIndex)
            {
                case 1:
                case 2:
                case 7:
                case 8:
                    CB_ownership.SelectedIndex = 0;
                    break;
                default:
                    CB_ownership.SelectedIndex = 1;
                    break;
            }
        }

        private void TB_Share_of_the_onTextChanged(object sender, TextChangedEventArgs e)
        {
            // Covers both a typed share and the text written by Calc_ownership.
            Calc_TB_Sum();
        }

        private void TB_Rate_onTextChanged(object sender, TextChangedEventArgs e)
        {
            // A new rate changes the converted capital, which changes both the share and the sum.
            Calc_ownership();
        }

        #region // Инструменты помощи

        // функция показа выводимых элементов
        public void ShowInfoBtn()
        {
            BtInfo1.Visibility = Visibility.Visible;
            BtInfo2.Visibility = Visibility.Visible;
            BtQuestion2.Visibility = Visibility.Visible;
            BtInfo3.Visibility = Visibility.Visible;
            BtInfo4.Visibility = Visibility.Visible;
        }
        public void HideInfoBtn()
        {
            // Hidden keeps the buttons' layout space, so showing them again does not move other
            // controls.
            BtInfo1.Visibility = Visibility.Hidden;
            BtInfo2.Visibility = Visibility.Hidden;
            BtQuestion2.Visibility = Visibility.Hidden;
            BtInfo3.Visibility = Visibility.Hidden;
            BtInfo4.Visibility = Visibility.Hidden;
        }

        #endregion
    }
}

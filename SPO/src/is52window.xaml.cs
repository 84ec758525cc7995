/*
 * Builds and runs the modal editor for one IS52 row: combo boxes are filled from reference tables,
 * fields are loaded from an existing IS52Item if one is given, and on OK the caller reads a
 * freshly built IS52ItemData from Data. Currency and calculation-method choices enable or disable
 * the date, rate and price fields. When calculation index 2 is selected, the price sum is derived
 * as Total times the obligation amount, converted by rate unless currency index 0 is chosen. It is
 * recalculated on every edit of those inputs. The report date from GlobalData is applied as a
 * check hint to both date pickers and reapplied when that date changes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.Main;
using SPO.GroupControls;
using SPO.Controls;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для IS52Window.xaml
    /// </summary>
    public partial class IS52Window : Window
    {
        /// <summary>
        /// Глобальные данные приложения
        /// </summary>
        GlobalData gData;
        /// <summary>
        /// Управление видимостью строки информации об ошибках в свернутых блоках
        /// </summary>
        ExpandCollapse EC;

        /// <summary>
        /// Создается форма
        /// </summary>
        /// <param name="AGlobalData">Глобальные данные приложения</param>
        /// <param name="ListSprs">Спиоск имен справочников</param>
        /// <param name="Item">Содержимое формы</param>
        public IS52Window(GlobalData AGlobalData, List<string> ListSprs, IS52Item Item)
        {
            InitializeComponent();
            // The info buttons start hidden; only a caller calling ShowInfoBtn makes them visible.
            HideInfoBtn();
            gData = AGlobalData;
            addrSys.Init(gData);

            // With no reference DataSet, every combo box stays empty and the loop is skipped.
            if (gData.DataSetSprs != null)
            {
                // The order here is the contract with ListSprs: the i-th name in ListSprs fills
                // the i-th box in this list, so ListSprs must hold at most six names in this
                // order.
                List<comboBox> cbList = new List<comboBox> {
                    CB_Type_of_securities,
                    CB_organizational_and_legal_form,
                    CB_organizations,
                    CB_Currencies,
                    CB_Currencies2,
                    CB_calculation_by 
                };

                for (int i = 0; i < ListSprs.Count; i++)
                {
                    comboBox cmbx = cbList[i];
                    // Looking up a missing table name in a DataTableCollection yields null, so an
                    // unknown name leaves that box empty instead of failing.
                    DataTable dt = gData.DataSetSprs.Tables[ListSprs[i]];
                    if (cmbx != null && dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Each row must have a "value" column; only its text becomes a list
                            // entry.
                            cmbx.ItemsAdd(new ComboBoxItem { Content = dr["value"].ToString() });
                        }
                    }
                }
            }

            #region Set CheckDates mark
            // Runs before the item is loaded, so the pickers already carry the report-date hint
            // when their dates are set below.
            SetCheckDateFixControl();
            #endregion

            #region Init Controls if Item not empty
            if (Item != null)
            {
                // For each combo box the stored text is set first and the stored index second,
                // matching the pairs the Data getter writes back.
                CB_Type_of_securities.Text = Item.Data.View;
                CB_Type_of_securities.SelectedIndex = Item.Data.ViewIndex;
                CB_organizational_and_legal_form.Text = Item.Data.ReleasedSecurity.OrganizationForm;
                CB_organizational_and_legal_form.SelectedIndex = Item.Data.ReleasedSecurity.OrganizationFormIndex;
                CB_organizations.Text = Item.Data.ReleasedSecurity.Company;
                CB_organizations.SelectedIndex = Item.Data.ReleasedSecurity.CompanyIndex;
                TB_amount_of_the_obligation.Text = Item.Data.Amount.Sum;
                CB_Currencies.Text = Item.Data.Amount.Currency;
                CB_Currencies.SelectedIndex = Item.Data.Amount.CurrencyIndex;
                DP_Date.SelectedDate = Item.Data.Amount.Date;
                TB_Rate.Text = Item.Data.Amount.Rate;
                TB_Total.Text = Item.Data.Total;
                CB_calculation_by.Text = Item.Data.Price.CalculateOn;
                CB_calculation_by.SelectedIndex = Item.Data.Price.CalculateOnIndex;
                TB_amount_of_the_obligation2.Text = Item.Data.Price.Sum;
                CB_Currencies2.Text = Item.Data.Price.Currency;
                CB_Currencies2.SelectedIndex = Item.Data.Price.CurrencyIndex;
                DP_Date2.SelectedDate = Item.Data.Price.Date;
                TB_Rate2.Text = Item.Data.Price.Rate;
                // The whole address object is handed to the address control, which owns its
                // display from here on.
                addrSys.Data = Item.Data.ReleasedSecurity.Address;
            }
            #endregion

            // TB_Rate and TB_Rate2 get two rules each, so a rate must parse as a number and be
            // greater than zero; the currency and calculation boxes accept letters only.
            new CustomValidation(new List<CustomValidationItem> { 
                new CustomValidationItem(this.TB_amount_of_the_obligation, CustomValidationType.Float),
                new CustomValidationItem(this.TB_Rate, CustomValidationType.Float),
                new CustomValidationItem(this.TB_Rate, CustomValidationType.FloatMoreZero),
                new CustomValidationItem(this.TB_Total, CustomValidationType.Float),
                new CustomValidationItem(this.TB_amount_of_the_obligation2, CustomValidationType.Float),
                new CustomValidationItem(this.TB_Rate2, CustomValidationType.Float),
                new CustomValidationItem(this.TB_Rate2, CustomValidationType.FloatMoreZero),
                new CustomValidationItem(this.CB_Currencies, CustomValidationType.OnlyChar),
                new CustomValidationItem(this.CB_Currencies2, CustomValidationType.OnlyChar),
                new CustomValidationItem(this.CB_calculation_by, CustomValidationType.OnlyChar)
            }).InitItems();

            DP_Date.SetCheckDateToDay();
            DP_Date2.SetCheckDateToDay();

            //Options 
            if (Item == null)
            {
                // A new form starts with the first currency in both boxes, the case the amount
                // calculation treats as roubles, where no conversion date or rate is needed.
                CB_Currencies.SelectedIndex = 0;
                CB_Currencies2.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Проверка даты
        /// </summary>
        private void SetCheckDateFixControl()
        {
            // The returned date is the current report date; OnChangedStateOnHandler is passed
            // along so a later date change reaches the same two pickers.
            DateTime date = Const.GetStateOnValidate(gData, OnChangedStateOnHandler);
            DP_Date2.SetCheckDateToCorrectFixDateToHint(date);
            DP_Date.SetCheckDateToCorrectFixDateToHint(date);
        }

        /// <summary>
        /// Изменения на форме при изменении отчетной даты
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Параметры события OnChangedState</param>
        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            DateTime? date = e.date;
            if (date != null)
            {
                // A change event without a date leaves the existing hints in place.
                DateTime ValidateDate = (DateTime)e.date;
                DP_Date2.SetCheckDateToCorrectFixDateToHint(ValidateDate);
                DP_Date.SetCheckDateToCorrectFixDateToHint(ValidateDate);
            }
        }

        /// <summary>
        /// Получение информации, содержащейся в форме
        /// </summary>
        public IS52ItemData Data
        {
            get
            {
                // Each read builds new objects from the current control values, so the result
                // reflects the form at the moment of the call and holds no link to the item that
                // opened it.
                return new IS52ItemData
                {
                    ReleasedSecurity = new OrganizationData
                    {
                        Address = addrSys.Data,
                        Company = CB_organizations.Text,
                        CompanyIndex = CB_organizations.SelectedIndex,
                        OrganizationForm = CB_organizational_and_legal_form.Text,
                        OrganizationFormIndex = CB_organizational_and_legal_form.SelectedIndex
                    },
                    Amount = new CurrencyData
                    {
                        Currency = CB_Currencies.Text,
                        CurrencyIndex = CB_Currencies.SelectedIndex,
                        Date = DP_Date.SelectedDate,
                        Rate = TB_Rate.Text,
                        Sum = TB_amount_of_the_obligation.Text
                    },
                    View = CB_Type_of_securities.Text,
                    ViewIndex = CB_Type_of_securities.SelectedIndex,
                    Total = TB_Total.Text,
                    Price = new TotalPriceData
                    {
                        CalculateOn = CB_calculation_by.Text,
                        CalculateOnIndex = CB_calculation_by.SelectedIndex,
                        Currency = CB_Currencies2.Text,
                        CurrencyIndex = CB_Currencies2.SelectedIndex,
                        Sum = TB_amount_of_the_obligation2.Text,
                        Date = DP_Date2.SelectedDate,
                        Rate = TB_Rate2.Text
                    }
                };                    
            }
        }

        /// <summary>
        /// Обработчик нажатия на кнопку ОК в форме
        /// </summary>
        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it; true tells the
            // caller to read Data.
            this.DialogResult = true;
        }

        /// <summary>
        /// Обработчик нажатия на кнопку CANCEL в форме
        /// </summary>
        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            // False closes the dialog and tells the caller to discard the edits.
            this.DialogResult = false;
        }

        /// <summary>
        /// Установка размера шрифта всех дочерних контролов
        /// </summary>
        public int SetChildFontSize
        {
            set
            {
                // Write-only: one size is pushed to every label, input, the three group expanders
                // and the address control.
                Label_CB_Type_of_securities.FontSize = value;
                CB_Type_of_securities.FontSize = value;
                GB1.FontSize = value;
                Label_CB_organizational_and_legal_form.FontSize = value;
                CB_organizational_and_legal_form.FontSize = value;
                Label_CB_organizations.FontSize = value;
                CB_organizations.FontSize = value;
                GB2.FontSize = value;
                Label_TB_amount_of_the_obligation.FontSize = value;
                Label_CB_Currencie.FontSize = value;
                Label_DP_Date.FontSize = value;
                Label_TB_Rate.FontSize = value;
                TB_amount_of_the_obligation.FontSize = value;
                CB_Currencies.FontSize = value;
                DP_Date.FontSize = value;
                TB_Rate.FontSize = value;
                Label_TB_Total.FontSize = value;
                TB_Total.FontSize = value;
                GB3.FontSize = value;
                Label_CB_calculation_by.FontSize = value;
                Label_TB_amount_of_the_obligation2.FontSize = value;
                Label_CB_Currencie2.FontSize = value;
                Label_DP_Date2.FontSize = value;
                Label_TB_Rate2.FontSize = value;
                CB_calculation_by.FontSize = value;
                TB_amount_of_the_obligation2.FontSize = value;
                CB_Currencies2.FontSize = value;
                DP_Date2.FontSize = value;
                TB_Rate2.FontSize = value;
                addrSys.FontSize = value;
            }
        }

        #region Валюта выпуска. Эмиссионная стоимость
        private void CB_Currencies_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 needs no exchange conversion, so the date and rate of the issue currency are
            // switched off.
            if (CB_Currencies.SelectedIndex == 0)
            {
                DP_Date.IsEnabled = false;
                TB_Rate.IsEnabled = false;
            }
            else
            {
                DP_Date.IsEnabled = true;
                TB_Rate.IsEnabled = true;
            }
            
            // The obligation amount depends on the currency, so the derived price sum must be
            // recalculated after every currency change.
            SetNominalSum();
        }

        private void CB_Currencies_SelectionChanged2(object sender, SelectionChangedEventArgs e)
        {
            // Unlike the issue currency, this box does not feed the derived sum, so nothing is
            // recalculated here.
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

        private void CB_calculation_by_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 2 means the price sum is computed, not typed: all manual price inputs are
            // locked and the sum is filled at once.
            if (CB_calculation_by.SelectedIndex == 2)
            {
                TB_amount_of_the_obligation2.IsEnabled = false;
                CB_Currencies2.IsEnabled = false;
                DP_Date2.IsEnabled = false;
                TB_Rate2.IsEnabled = false;

                SetNominalSum();
            }
            else
            {
                TB_amount_of_the_obligation2.IsEnabled = true;
                CB_Currencies2.IsEnabled = true;
                DP_Date2.IsEnabled = true;
                TB_Rate2.IsEnabled = true;
                // After re-enabling everything, the price-currency handler runs again so that
                // currency index 0 switches its date and rate off once more.
                CB_Currencies_SelectionChanged2(sender, e);
            }
        }

        /// <summary>
        /// Выполняет подсчет суммы номинальной стоимости
        /// </summary>
        /// <returns></returns>
        private string CalcNominalSum()
        {
            // Any parse failure in Total, the amount or the rate lands in the empty catch, so the
            // result is an empty string and the price sum box is cleared instead of showing a
            // stale number.
            string Sum = string.Empty;
            try
            {
                // Example: Total "10", amount "1500", currency index 0 gives 10 × 1500 = 15000;
                // with another currency and rate "2.5" it gives 10 × 1500 × 2.5 = 37500, then
                // formatted to two decimals.
                double v = Convert.ToDouble(TB_Total.Text) * Get_amount_of_the_obligation();
                Sum = Const.FormatNumber(v, 2);
            }
            catch
            {
            }
            return Sum;
        }

        private double Get_amount_of_the_obligation()
        {
            double v = 0;
            // This parse runs before the branch, so an unparsable amount throws for every
            // currency, including index 0.
            v = Convert.ToDouble(TB_amount_of_the_obligation.Text);
            if (CB_Currencies.SelectedIndex == 0)
            {
                // 1. Если валюта выпуска "Рубли", 
                // то сумма обязательства = сумме обязательства, 
                // соответствующей эмиссионной стоимости.
                v = Convert.ToDouble(TB_amount_of_the_obligation.Text);
            }
            else
            {
                // Во всех остальных случаях сумма обязательства = произведению 
                // суммы обязательства, соответствующей эмиссионной стоимости, и 
                // курса валюты (графа 3 раздела 2.2. Сведения об эмиссионной стоимости ценных бумаг).
                try
                {
                    // If the rate fails to parse, the exception reaches the caller. This runs on
                    // every change of TB_Rate while calculation index 2 is selected.
                    v = Convert.ToDouble(TB_amount_of_the_obligation.Text) * Convert.ToDouble(TB_Rate.Text);
                }
                catch
                {
                    throw;
                }
            }
            return v;
        }
        #endregion

        /// <summary>
        /// Обработчик нажатия на КНОПКУ "Развернуть все"
        /// </summary>
        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            // The helper is created on the first click only and reused afterwards, so any state it
            // keeps between DoIt calls carries over.
            if (EC == null)
            {
                // The address expander is included so that block follows the same expand-all
                // action as the three groups.
                EC = new ExpandCollapse(new List<Expander> { GB1, GB2, GB3, addrSys.expander });
            }
            EC.DoIt();
        }

        #region // Expanders
        /// <summary>
        /// Проверка необходимости увеличения высоты блока
        /// </summary>
        /// <returns></returns>
        private bool ExpandedGB1()
        {
            // The security-type box is not checked, so an error there alone does not open the
            // first group.
            bool retrn = false;
            if (
                CB_organizational_and_legal_form.IsShowError ||
                CB_organizations.IsShowError
            )
            {
                retrn = true;
            }
            return retrn;
        }

        /// <summary>
        /// Проверка необходимости увеличения высоты блока
        /// </summary>
        /// <returns></returns>
        private bool ExpandedGB2()
        {
            // True when any field of the issue-price block shows an error, so the group opens on
            // load and the error is visible.
            bool retrn = false;
            if (
                TB_amount_of_the_obligation.IsShowError ||
                CB_Currencies.IsShowError ||
                DP_Date.IsShowError ||
                TB_Rate.IsShowError
            )
            {
                retrn = true;
            }
            return retrn;
        }

        /// <summary>
        /// Проверка необходимости увеличения высоты блока
        /// </summary>
        /// <returns></returns>
        private bool ExpandedGB3()
        {
            // Covers all five price-block inputs, including those that index 2 disables.
            bool retrn = false;
            if (
                CB_calculation_by.IsShowError ||
                TB_amount_of_the_obligation2.IsShowError ||
                CB_Currencies2.IsShowError ||
                DP_Date2.IsShowError ||
                TB_Rate2.IsShowError
            )
            {
                retrn = true;
            }
            return retrn;
        }
        #endregion

        /// <summary>
        /// Обработчик события Loaded для Window
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Window placement is settled first; the expander states below then change the layout
            // inside that position.
            WinPos.Calc(this);            

            // Groups open on load only when they contain a field showing an error; others stay
            // collapsed.
            GB1.IsExpanded = ExpandedGB1();
            // The address block decides its own initial state through IsExpand instead of an error
            // check here.
            addrSys.expander.IsExpanded = addrSys.IsExpand;
            GB2.IsExpanded = ExpandedGB2();
            GB3.IsExpanded = ExpandedGB3();
        }

        /// <summary>
        /// Установка суммы номинальной стоимости
        /// </summary>
        private void SetNominalSum()
        {
            // Outside index 2 the price sum is user input and must not be overwritten.
            if (CB_calculation_by.SelectedIndex == 2)
            {
                TB_amount_of_the_obligation2.Text = CalcNominalSum();
            }
        }

        /// <summary>
        /// Total is one factor of the derived sum, so each keystroke recalculates it.
        /// </summary>
        private void TB_Total_onTextChanged(object sender, TextChangedEventArgs e)
        {
            SetNominalSum();
        }

        /// <summary>
        /// The obligation amount is the second factor; an incomplete number clears the derived sum
        /// until it parses.
        /// </summary>
        private void TB_amount_of_the_obligation_onTextChanged(object sender, TextChangedEventArgs e)
        {
            SetNominalSum();
        }

        /// <summary>
        /// The rate matters only for a non-zero currency index, but the recalculation runs on every
        /// rate change regardless.
        /// </summary>
        private void TB_Rate_onTextChanged(object sender, TextChangedEventArgs e)
        {
            SetNominalSum();
        }

        #region Info
        /// <summary>
        /// Показать кнопку с подсказкой на форме
        /// </summary>
        public void ShowInfoBtn()
        {
            // The two info buttons and the question button are toggled together; the constructor
            // hides them, so a caller must call this after creating the window.
            BtInfo1.Visibility = Visibility.Visible;
            BtInfo2.Visibility = Visibility.Visible;
            BtQuestion2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Скрыть кнопку с подсказкой на форме
        /// </summary>
        public void HideInfoBtn()
        {
            // Called from the constructor, so hidden is the default state.
            BtInfo1.Visibility = Visibility.Collapsed;
            BtInfo2.Visibility = Visibility.Collapsed;
            BtQuestion2.Visibility = Visibility.Collapsed;
        }
        #endregion

    }
}

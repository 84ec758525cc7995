/*
 * A modal dialog for editing one static income item: amount, currency, date and rate. The
 * constructor fills the currency box from a lookup table, sets the date picker's allowed range
 * from the reporting period, copies the fields of an existing item, and attaches input validation.
 * Choosing the first currency entry disables the date and rate fields, and the Data getter then
 * leaves Date and Rate null. Save and Cancel only set DialogResult; Data builds a new object from
 * the controls each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SPO.Controls;
using SPO.DataClass;
using SPO.DataSets;
using SPO.Main;
using System.Data;


namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для OIRWindowStatic.xaml
    /// </summary>
    public partial class OIRWindowStatic : Window
    {
        private GlobalData gData;
        private OIRStaticData m_Data;

        public OIRWindowStatic(GlobalData AGlobalData, Sprs ADataSet, List<string> ListSprs, OIRStatic Item)
        {
            InitializeComponent();
            
            this.gData = AGlobalData;
            this.HideInfoBtn();
          
            if (ADataSet != null)
            {
                // Combo boxes are paired with the table names in ListSprs by position, so
                // ListSprs[0] fills CB_Currencies.
                List<comboBox> Ca = new List<comboBox>() { this.CB_Currencies };
                for(Int32 i = 0; i<ListSprs.Count; i++)
                {
                    comboBox C = Ca[i];
                    // A name missing from the data set yields null, and that box is left unfilled.
                    DataTable ST = ADataSet.Tables[ListSprs[i]];
                    if (C != null && ST != null)
                    {
                        foreach (DataRow row in ST.Rows)
                        {
                            // The "value" column of each row becomes the text of one entry, in
                            // table row order.
                            C.ItemsAdd(new ComboBoxItem() { Content = row["value"].ToString() }); 
                        }
                    }
                }
            }

    
            SetCheckPeriodDP_Date();

            if (Item != null)
            {
                this.TB_TAOI.Text           = Item.Data != null ? Item.Data.Sum : null;
                this.CB_Currencies.Text     = Item.Data != null ? Item.Data.Currency : null;
                // Without data the first entry, index 0, is selected.
                this.CB_Currencies.SelectedIndex = Item.Data != null ? Item.Data.CurrencyIndex : 0;
                if (Item.Data != null)
                {
                    if (Item.Data.Date != null)
                    { 
                        // When the item has no date, the picker keeps its default.
                        this.DP_Date.SelectedDate = Item.Data.Date.Value;
                    }
                }
                this.TB_Rate.Text           = Item.Data != null ? Item.Data.Rate : null;
            }

            // TB_Rate is listed twice, once per rule, so it gets both the float check and the
            // greater-than-zero check.
            List<CustomValidationItem> CVI = new List<CustomValidationItem>()
            {
                new CustomValidationItem(TB_TAOI    , CustomValidationType.Float),
                new CustomValidationItem(CB_Currencies  , CustomValidationType.OnlyChar),
                new CustomValidationItem(TB_Rate     , CustomValidationType.Float),
                new CustomValidationItem(TB_Rate     , CustomValidationType.FloatMoreZero)
            };
            
            new CustomValidation(CVI).InitItems();

            this.DP_Date.SetCheckDateToDay();
                        
            // A new item starts on the first currency, the entry that
            // CB_Currencies_SelectionChanged treats as needing no date or rate.
            if (Item == null)
            {
                CB_Currencies.SelectedIndex = 0;
            }
                        
        }

        private void SetCheckPeriodDP_Date()
        {
            // Each bound is read from gData together with a handler of this window, and the two
            // results set the picker's allowed range.
            this.DP_Date.SetCheckDateToCorrectRangePeriodHint(
                    Const.GetStartPeriodValidate(this.gData, new EventHandler<OnChangeDate>(this.OnChangedStartPeriodHandler)),
                    Const.GetEndPeriodValidate(this.gData, new EventHandler<OnChangeDate>(this.OnChangedEndPeriodHandler))
                );
        }

        // Событие изменения начала периода в родительском окне
        public void OnChangedStartPeriodHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
            {
                // Only the changed bound comes from the event. The end bound is read again from
                // gData with no handler attached.
                this.DP_Date.SetCheckDateToCorrectRangePeriodHint(e.date.Value, Const.GetEndPeriodValidate(gData, null));
            }
        }

        public void OnChangedEndPeriodHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
            {
                // This mirrors the start handler: the new end date is used, and the start is read
                // again from gData.
                this.DP_Date.SetCheckDateToCorrectRangePeriodHint(Const.GetStartPeriodValidate(gData, null), e.date.Value);
            }
        }

        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true.
            this.DialogResult = true;
        }

        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void CB_Currencies_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 is the entry for which no date or rate is taken; any other index enables
            // both fields.
            if (this.CB_Currencies.SelectedIndex == 0)
            {
                DP_Date.IsEnabled = false;
                TB_Rate.IsEnabled = false;
            }
            else
            {
                DP_Date.IsEnabled = true;
                TB_Rate.IsEnabled = true;
            }
            
        }
        
        /// <summary>
        /// Write-only: applies one size to the four labels and their four inputs.
        /// </summary>
        public Int32 SetChildFontSize
        {
            set
            {
                this.Label_TB_TAOI .FontSize = value;
                this.Label_CB_Currencies .FontSize = value;
                this.Label_DP_Date .FontSize = value;
                this.Label_TB_Rate .FontSize = value;

                this.TB_TAOI    .FontSize = value;
                this.CB_Currencies  .FontSize = value;
                this.DP_Date .FontSize = value;
                this.TB_Rate .FontSize = value;
            }
        }

        public OIRStaticData Data
        {
            get 
            { 
                // Sum falls back to "0" only when the text is blank and CheckOff is true; blank
                // text with CheckOff false is kept as is. For currency index 0, Date and Rate are
                // null even if the controls hold values.
                return new OIRStaticData() 
                { 
                    
                    Sum   = !String.IsNullOrWhiteSpace(this.TB_TAOI.Text) || this.TB_TAOI.CheckOff == false ? this.TB_TAOI.Text : "0",
                    Currency          = this.CB_Currencies.Text,
                    CurrencyIndex   = this.CB_Currencies.SelectedIndex,
                    Date            = (this.CB_Currencies.SelectedIndex == 0) ? (DateTime?)null : this.DP_Date.SelectedDate,
                    Rate            = this.CB_Currencies.SelectedIndex != 0 ? this.TB_Rate.Text : null

                };
            }
        }

        public void ShowInfoBtn()
        {
            this.ColumnBtnInfo.Width = GridLength.Auto;
            this.ColumnBtnQuestion.Width = GridLength.Auto;
        }

        public void HideInfoBtn()
        {
            // Zero-pixel columns hide the info and question buttons, and ShowInfoBtn returns them
            // to Auto width.
            this.ColumnBtnInfo.Width = new GridLength(0, GridUnitType.Pixel);
            this.ColumnBtnQuestion.Width = new GridLength(0, GridUnitType.Pixel);
        }
    }
}

using System;
using SPO.ContolLibrary;
using SPO.Main;
using SPO.DataClass;
using System.Windows.Controls;
using System.Windows;

namespace SPO
{
    /// <summary>
    /// Interaction logic for OtherIncomeRow.xaml
    /// </summary>
    public partial class OtherIncomeRow : UserControl, IItemData
    {
        #region EVENTS
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;
        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;
        #endregion

        #region VARS AND PROPERTIES
        #region VARS
        private OtherIncomeRowData FData;
        #endregion

        #region WPF INVORMATION
        public String ButtonDeleteToolTip
        {
            set
            {
                BtDel.ButtonToolTip = value;
            }
        }
        public String ButtonEditToolTip
        {
            set
            {
                BtEdit.ButtonToolTip = value;
            }
        }
        public ItemInfo Info { get; set; }
        /// <summary>
        /// Both bounds start as DateTime.MinValue until a period handler or caller sets them, so an
        /// early check marks any dated entry as out of range.
        /// </summary>
        public DateTime StartDateValidate { get; set; }
        public DateTime EndDateValidate { get; set; }
        #endregion

        #region VALIDATION INFORMATION
        public OtherIncomeRowData Data
        {
            get {
                return FData;
            }
            set
            {
                // Order matters: the fields and both marks are refreshed from the new value, so
                // the row never shows data from a previous item.
                FData = value;
                InitFields();
                ChecksDates();
                // InitFields and CheckIsGoodFill read FData without a null check, so assigning
                // null here throws.
                CheckIsGoodFill();
            }
        }
        #endregion
        #endregion

        public OtherIncomeRow()
        {
            InitializeComponent();
        }

        //Metods with validations
        #region Checkers 
        /// <summary>
        ///Checks Dates START and END or FORM and TO not moe than CURRENT PERIOD
        ///SET ERROR IN ROW
        /// </summary>
        public void OnChangedStartPeriodHandler(object sender, OnChangeDate e)
        {
            // A cleared date leaves the previous bound in place, so the check keeps using the last
            // chosen value.
            if (e.date != null)
            {
                this.StartDateValidate = (DateTime)e.date;
                this.ChecksDates();
            }
        }

        public void OnChangedEndPeriodHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
            {
                this.EndDateValidate = (DateTime)e.date;
                this.ChecksDates();
            }
        }
        #endregion
        #region Button Methods

        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            // The row itself, not the inner button, is passed as sender so the owning list can
            // tell which row was clicked.
            if (this.OnButtonEditClick != null)
                this.OnButtonEditClick(this, e);
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (this.OnButtonDeleteClick != null)
                this.OnButtonDeleteClick(this, e);
        }
        #endregion

        #region Only Validate Method
        private void ChecksDates()
        {
            //Проверить период
            //если выбранный период выходит за рамки
            //То поднять брошку - error
            if (FData != null && FData.Currency.Date != null)//Если выбран период
            {
                // The range is inclusive at both ends: a date equal to StartDateValidate or
                // EndDateValidate hides the date error mark.
                if (FData.Currency.Date >= this.StartDateValidate &&
                    FData.Currency.Date <= this.EndDateValidate)//И если выбранный период нормальный
                {
                    I_errDate.Visibility = Visibility.Hidden;//скрыть брооошку
                }
                else//ЕСли в рома ошибка, то 
                {
                    I_errDate.Visibility = Visibility.Visible;//Показать
                }
            }
            else//Если НЕ выбран период, то
            {
                // With no entry or no date there is nothing to compare, so the mark stays hidden.
                I_errDate.Visibility = Visibility.Hidden;//скрыть брошку
            }
        }

        public void CheckIsGoodFill()
        {
            if (FData.Validate())
            {
                img.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                img.Visibility = System.Windows.Visibility.Visible;
            }
        }
        #endregion

        #region Initial
        /// <summary>
        /// Initial fields
        /// </summary>
        private void InitFields()
        {
            // Runs only from the Data setter; FData is assumed non-null here.
            this.Column1.Text = FData.GetTitle();
            this.Column2.Text = Const.FormatNumber(GetIncome());
        }
        #endregion

        /// <summary>
        /// SPO.DataClass.BaseItemData
        /// </summary>
        public BaseData GetItemData()
        {
            return Data;
        }
        /// <summary>
        /// Holds the displayed row number; it is set from outside and not derived from Data.
        /// </summary>
        public String num
        {
            get
            {
                return this.Column0.Text;
            }
            set
            {
                this.Column0.Text = value;
            }
        }

        //Get methods
        public double GetIncome()
        {
            // With no data the row reports zero income instead of throwing.
            double clSum = 0;
            if (FData != null)
                clSum = (double)FData.GetIncome();
            return clSum;
        }
    }
}

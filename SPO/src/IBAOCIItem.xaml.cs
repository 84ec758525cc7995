/*
 * A list row that shows one bank account record in five text columns, with two warning icons.
 * Setting Data fills the columns, then checks the record's dates and whether it is completely
 * filled. The date limit starts at DateTime.MaxValue, so no date warning shows until a change-date
 * notification supplies a limit through OnChangedStateOnHandler. Edit and delete clicks are passed
 * on with the row itself as sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SPO.Main;
using SPO.DataClass;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для IBAOCIItem.xaml
    /// </summary>
    public partial class IBAOCIItem : UserControl, IItemData
    {
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;
        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;

        public IBAOCIItem()
        {
            InitializeComponent();
            // No date can be later than MaxValue, so the date warning stays hidden until a real
            // limit arrives.
            ValidateDate = DateTime.MaxValue;
        }

        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            // A null date keeps the previous limit, but the check still runs against the current
            // data.
            if (e.date != null)
            {
                ValidateDate = (DateTime)e.date;
            }
            CheckDates();
        }

        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonEditClick != null)
            {
                // Subscribers get this row as sender, not the inner button, so they can reach its
                // Data.
                OnButtonEditClick(this, e);
            }
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonDeleteClick != null)
            {
                OnButtonDeleteClick(this, e);
            }
        }

        public string ButtonDeleteToolTip { set { BtDel.ButtonToolTip = value; } }

        public string ButtonEditToolTip { set { BtEdit.ButtonToolTip = value; } }

        public ItemInfo Info { get; set; }

        public DateTime ValidateDate { get; set; }

        BankAccountItemData FData;

        public BankAccountItemData Data
        {
            get { return FData; }
            set
            {
                // FData must be assigned before the calls below read it, and InitFields reads it
                // without a null check.
                FData = value;
                InitFields();
                CheckDates();
                CheckIsGoodFill();
            }
        }

        private void CheckDates()
        {
            // One date later than the limit is enough. For example, with a limit of 31 March and a
            // CheckDate of 2 April, the warning shows. With no data, it hides.
            if (FData != null &&
                ((FData.Date != null && FData.Date > ValidateDate) ||
                (FData.CheckDate != null && FData.CheckDate > ValidateDate) ||
                (FData.RecievedFunds != null && FData.RecievedFunds.Date != null && FData.RecievedFunds.Date > ValidateDate) ||
                (FData.Balance != null && FData.Balance.Date != null && FData.Balance.Date > ValidateDate)))
            {
                I_errDate.Visibility = Visibility.Visible;
            }
            else
            {
                I_errDate.Visibility = Visibility.Hidden;
            }
        }

        public void CheckIsGoodFill()
        {
            // The img icon is the incomplete-fill marker: it shows only when Validate returns
            // false.
            if (FData.Validate())
            {
                img.Visibility = Visibility.Hidden;
            }
            else img.Visibility = Visibility.Visible;
        }

        private void InitFields()
        {
            Column1.Text = FData.GetBank();
            Column2.Text = FData.GetTypeAndCurrency();
            Column3.Text = FData.DateString;
            Column4.Text = Const.FormatNumber(FData.GetAccountBalance());
            Column5.Text = FData.GetAmountFundsReceived();
        }

        #region IItemData Members


        public DataClass.BaseData GetItemData()
        {
            return Data;
        }

        #endregion
    }
}

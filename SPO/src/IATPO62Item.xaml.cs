/*
 * A WPF row control that shows one IATPO62ItemData record in five text columns and marks it with
 * two warning images. Assigning Data fills the columns first, then shows the date warning if any
 * of three record dates is later than ValidateDate, then shows the fill warning when the record's
 * Validate returns false. ValidateDate starts at DateTime.MaxValue and is updated through
 * OnChangedStateOnHandler, which re-runs the date check. Edit and Delete clicks are re-raised with
 * the control itself as sender.
 */
using SPO.DataClass;
using SPO.Main;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace SPO
{
    public partial class IATPO62Item : UserControl, IItemData
    {
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;
        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;

        private IATPO62ItemData FData;

        public IATPO62Item()
        {
            InitializeComponent();
            // No date can be later than MaxValue, so the date warning stays hidden until a real
            // limit arrives.
            ValidateDate = DateTime.MaxValue;
        }
        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            // A null date keeps the previous limit, but the dates are still rechecked.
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
                this.OnButtonEditClick(this, e);
            }
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonDeleteClick != null)
            {
                this.OnButtonDeleteClick(this, e);
            }
        }

        public string ButtonDeleteToolTip { set { BtDel.ButtonToolTip = value; } }

        public string ButtonEditToolTip { set { BtEdit.ButtonToolTip = value; } }

        public ItemInfo Info { get;  set; }

        public DateTime ValidateDate { get; set; }
        public IATPO62ItemData Data
        {
            get { return FData; }
            set
            {
                // InitFields and CheckIsGoodFill read FData without a null test, so a non-null
                // record is expected here; only CheckDates tests for null.
                FData = value;
                InitFields();
                CheckDates();
                CheckIsGoodFill();
            }
        }

        private void CheckDates()
        {
            // A date counts only when its whole chain is non-null, so one Size.Date a day past
            // ValidateDate shows the warning even if the other two are earlier.
            if (FData != null && ((FData.CreationReason != null && FData.CreationReason.Date != null && FData.CreationReason.Date > ValidateDate)
                || (FData.Amount != null && FData.Amount.Total != null && FData.Amount.Total.Date != null && FData.Amount.Total.Date > ValidateDate)
                || (FData.Amount != null && FData.Amount.Size != null && FData.Amount.Size.Date != null && FData.Amount.Size.Date > ValidateDate)))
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
            if (FData.Validate())
            {
                img.Visibility = Visibility.Hidden;
            }
            else
            {
                img.Visibility = Visibility.Visible;
            }
        }

        private void InitFields()
        {
            Column1.Text = FData.Content;
            Column2.Text = FData.GetCreditorDebtor();
            Column3.Text = FData.GetBase();
            Column4.Text = Get_AOTO_and_TLOTBSD_Str();
            Column5.Text = FData.GetAnnualRate();

            BorderCol4.Background = GetBgColorCol4();
            BorderCol4.ToolTip = FData.GetToolTipCol4();

        }

        public string Get_AOTO_and_TLOTBSD_Str()
        {
            // Joins the two formatted figures as "first / second".
            return string.Format("{0} / {1}", Const.FormatNumber(FData.Get_AOTO()), Const.FormatNumber(FData.Get_TLOTBSD()));
        }

        public Brush GetBgColorCol4()
        {
            if (FData.IsAOTOless500000)
            {
                return Brushes.PaleVioletRed;
            }
            return Brushes.Transparent;
        }

        public BaseData GetItemData()
        {
            // Hands the record to IItemData callers as its BaseData type.
            return Data;
        }
    }
}

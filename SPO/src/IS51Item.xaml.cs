/*
 * WPF row control that shows one IS51ItemData record as five text columns, with edit and delete
 * buttons and warning marks. Assigning Data fills the columns, then compares the record's dates
 * with ValidateDate, then checks whether the record validates. OnChangedStateOnHandler can move
 * ValidateDate later and re-run the date check alone. The button clicks are passed on as the
 * control's own events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SPO.DataClass;
using SPO.Main;

namespace SPO
{
    /// <summary>
    /// Interaction logic for IS51Item.xaml
    /// </summary>
    public partial class IS51Item : UserControl, IItemData
    {
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;
        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;

        private IS51ItemData FData;

        public IS51Item()
        {
            InitializeComponent();
            // MaxValue means no record date can be later, so the date warning stays hidden until a
            // change-date event supplies a real limit.
            ValidateDate = DateTime.MaxValue;
        }

        #region Обработчики событий
        public void OnChangedStateOnHandler(object sender, SPO.Main.OnChangeDate e)
        {
            // A null date keeps the previous limit but still re-runs the date check.
            if (e.date != null)
            {
                ValidateDate = (DateTime)e.date;
            }
            CheckDates();
        }
        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            // Raising an event with no subscribers would throw, hence the null check.
            if (OnButtonEditClick != null)
            {
                // The sender is this row rather than the inner button, so a handler can tell which
                // item was clicked.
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
        #endregion
        #region Свойства
        #region Подсказки кнопок
        public ItemInfo Info { get; set; }
        public DateTime ValidateDate { get; set; }
        public string ButtonDeleteToolTip
        {
            set
            {
                BtDel.ButtonToolTip = value;
            }
        }

        public string ButtonEditToolTip
        {
            set
            {
                BtEdit.ButtonToolTip = value;
            }
        }
        
        public IS51ItemData Data
        {
            get { return FData; }
            set
            {
                // InitFields and CheckIsGoodFill read FData without a null check, so the assigned
                // value needs to be non-null.
                FData = value;
                InitFields();
                CheckDates();
                CheckIsGoodFill();
            }
        }
        private void CheckDates()
        {

            // && binds tighter than ||, so each half does its own null checks. If either the
            // capital date or the membership-reason date is later than ValidateDate, the warning
            // shows.
            if (FData != null && FData.AuthorizedCapital != null && (FData.AuthorizedCapital.Date != null && FData.AuthorizedCapital.Date > ValidateDate)
                || FData != null && FData.MembershipReason != null && (FData.MembershipReason.Date != null && FData.MembershipReason.Date > ValidateDate))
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
            // The img mark is visible only while Validate returns false.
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
            Column1.Text = FData.GetOrgAndForm();
            Column2.Text = FData.Organization.Address.ToString();
            Column3.Text = SPO.Const.FormatNumber(FData.GetAuthorizedCapital());
            Column4.Text = FData.GetShareOfThe();
            Column5.Text = FData.GetBasisParticipation();
            // A share above 100% tints column four and adds an explanatory tooltip. Otherwise the
            // Transparent brush and null tooltip clear any earlier warning.
            BorderCol4.Background = GetGrbBackgroundSharedPercent();
            BorderCol4.ToolTip = GetToolTipSharedPersent();
        }
        private object GetToolTipSharedPersent()
        {
            if (FData.IsSharePercentageMore100)
            {
                return "Доля не может превышать 100%. Проверьте, корректность введенных параметров";
            }
            else
            {
                return null;
            }
        }

        private Brush GetGrbBackgroundSharedPercent()
        {
            if (FData.IsSharePercentageMore100)
            {
                return Brushes.PaleVioletRed;
            }
            else
            {
                return Brushes.Transparent;
            }
        }
        #endregion
        #endregion Свойства
        /// <summary>
        /// Итого капитал организации
        /// </summary>
        /// <returns>Итого</returns>
        public double GetSum()
        {
            double ret = 0;

            // With no data assigned, the sum is 0.
            if (FData != null)
                ret = (double)FData.GetSum();

            return ret;
        }

        public BaseData GetItemData()
        {
            return Data;
        }
    }
}

using System;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.Main;

namespace SPO
{
    public partial class IOEItem : UserControl, IItemData
    {
        #region Встроенные события

        /// <summary>
        /// Handlers receive this row as sender. With no subscribers, the click does nothing.
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;

        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;

        #endregion

        #region поля класса

        private IOEItemData FData;

        #endregion

        #region Инициализация

        /// <summary>
        /// Позиция ИБЖ
        /// </summary>
        public IOEItem()
        {
            InitializeComponent();
            // With these defaults, any date passes until the period handlers supply real
            // bounds.
            this.StartDateValidate = DateTime.MinValue;
            this.EndDateValidate = DateTime.MaxValue;
        }

        /// <summary>
        /// Устанавливает дату начала периода для проверки даты приобретения
        /// </summary>        
        public void OnChangedStartPeriodHandler(object sender, OnChangeDate e)
        {
            // A null date leaves the current bound unchanged.
            if (e.date != null)
            {
                this.StartDateValidate = (DateTime)e.date;
                // The icon is rechecked at once so it follows period changes.
                CheckDates();
            }

        }

        /// <summary>
        /// Устанавливает дату окончания периода для проверки даты приобретения
        /// </summary>        
        public void OnChangedEndPeriodHandler(object sender, OnChangeDate e)
        {
            if (e.date != null)
            {
                this.EndDateValidate = (DateTime)e.date;
                CheckDates();
            }
        }

        #endregion

        #region события при клике на кнопки

        /// <summary>
        /// Вызов события редактирования элемента
        /// </summary>
        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonEditClick != null)
            {
                OnButtonEditClick(this, e);
            }
        }

        /// <summary>
        /// Вызов события удаления элемента
        /// </summary>
        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonDeleteClick != null)
            {
                OnButtonDeleteClick(this, e);
            }
        }

        #endregion

        #region св-ва

        /// <summary>
        /// Всплывающая подсказка для кнопки «Удалить»
        /// </summary>
        public string ButtonDeleteToolTip
        {
            set
            {
                this.BtDel.ButtonToolTip = value;
            }
        }

        /// <summary>
        /// Всплывающая подсказка для кнопки «Исправить»
        /// </summary>
        public string ButtonEditToolTip
        {
            set
            {
                this.BtEdit.ButtonToolTip = value;
            }
        }

        /// <summary>
        /// Информация по элементу
        /// </summary>        
        /// <see cref="ItemInfo"/>
        public ItemInfo Info { get; set; }

        /// <summary>
        /// Класс объекта данных
        /// </summary>
        /// <see cref="IOEItemCls"/>
        public IOEItemCls Cls { get; set; }

        /// <summary>
        /// проверяет что заполненая дата находится в периоде дат [StartDate <= FData.PurchaseReason.Date <= EndDate]
        /// </summary>
        public DateTime StartDateValidate { get; set; }

        /// <summary>
        /// проверяет что заполненая дата находится в периоде дат [StartDate <= FData.PurchaseReason.Date <= EndDate]
        /// </summary>
        public DateTime EndDateValidate { get; set; }

        /// <summary>
        /// Данные экста объекта
        /// </summary>
        public IOEItemData Data
        {
            get
            {
                return this.FData;
            }
            set
            {
                this.FData = value;
                this.InitFields();
                // Fields are filled first, then the date and fill warnings are recomputed from the
                // new data.
                this.CheckDates();
                this.CheckIsGoodFill();
            }
        }

        #endregion

        #region процедуры и функции класса

        /// <summary>
        /// Проверяет что заполненая дата находится в периоде дат [StartDate <= FData.PurchaseReason.Date <= EndDate]
        /// </summary>
        private void CheckDates()
        {
            // These null checks let the period handlers run before Data is assigned. With no
            // purchase date, the date icon is hidden.
            if (FData != null
            && FData.PurchaseReason != null
            && FData.PurchaseReason.Date != null
            && FData.PurchaseReason.Date.HasValue)
            {
                // Both bounds are inclusive, so a purchase dated exactly StartDateValidate or
                // EndDateValidate hides the icon.
                if (StartDateValidate <= FData.PurchaseReason.Date.Value && EndDateValidate >= FData.PurchaseReason.Date.Value)
                {
                    this.I_errDate.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.I_errDate.Visibility = Visibility.Visible;
                }
            }
            else
            {
                this.I_errDate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Проверяет, что все поля заполнены корректно.
        /// Если нет - выводит предупреждение.
        /// </summary>
        public void CheckIsGoodFill()
        {
            // FData must be set before this is called.
            if (this.FData.Validate())
            {
                this.img.Visibility = Visibility.Hidden;
            }
            else
            {
                this.img.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Заполняет поля элемента
        /// </summary>
        private void InitFields()
        {
            this.Column1.Text = FData.ToString();
            this.Column2.Text = Const.FormatNumber(FData.GetAUD());
            // InitFields requires SourceFunds and PurchaseReason to be non-null, although
            // CheckDates tolerates a missing PurchaseReason.
            this.Column3.Text = FData.SourceFunds.ToString();
            this.Column4.Text = FData.PurchaseReason.ToString();
        }

        /// <summary>
        /// Возвращает данные элемента
        /// </summary>
        /// <see cref="IOEItemData"/>
        public BaseData GetItemData()
        {
            // Unlike CarItem, Cls is not copied onto the data here.
            return this.Data;
        }

        #endregion
    }
}

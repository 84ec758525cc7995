using System;
using System.Windows;
using System.Windows.Controls;

using SPO.DataClass;
using SPO.Main;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для IS52Item.xaml
    /// </summary>
    public partial class IS52Item : UserControl, IItemData
    {
        /// <summary>
        /// Событие, срабатывающее при нажатии на кнопку "Редактировать" в строке
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;

        /// <summary>
        /// Событие, срабатывающее при нажатии на кнопку "Удалить" в строке
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;

        /// <summary>
        /// Стандартный конструктор
        /// </summary>
        public IS52Item()
        {
            InitializeComponent();
            // With MaxValue no date can be later, so the date mark stays hidden until a validation
            // date arrives.
            ValidateDate = DateTime.MaxValue;
        }

        /// <summary>
        /// Изменения на форме при изменении отчетной даты
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Параметры события OnChangedState</param>
        public void OnChangedStateOnHandler(object sender, OnChangeDate e)
        {
            DateTime? date = e.date;
            // A null date keeps the previous ValidateDate, but the dates are still re-checked.
            if (date != null) ValidateDate = (DateTime)e.date;
            CheckDates();
        }

        #region Обработчики кнопок
        /// <summary>
        /// При нажатии кнопки "Редактировать" происходит проверка того, что есть подключение на событие редактирования;
        /// В случае, если подключение есть, выполняется функция редактирования
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Параметры нажатия кнопки мыши внутри объекта RoutedEventArgs</param>
        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            // With no subscribers, the click does nothing.
            if (OnButtonEditClick != null) OnButtonEditClick(this, e);
        }

        /// <summary>
        /// При нажатии кнопки "Удалить" происходит проверка того, что есть подключение на событие удаления;
        /// В случае, если подключение есть, выполняется функция удаления
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Параметры нажатия кнопки мыши внутри объекта RoutedEventArgs</param>
        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonDeleteClick != null) OnButtonDeleteClick(this, e);
        }
        #endregion

        #region Установка всплывающих подсказок на кнопках
        /// <summary>
        /// Всплывающая подсказка кнопки "Удалить"
        /// </summary>
        public string ButtonDeleteToolTip
        {
            set { BtDel.ButtonToolTip = value; }                
        }

        /// <summary>
        /// Всплывающая подсказка кнопки "Редактировать"
        /// </summary>
        public string ButtonEditToolTip
        {
            set { BtEdit.ButtonToolTip = value; }
        }
        #endregion

        /// <summary>
        /// Информация о строке
        /// </summary>
        public ItemInfo Info { get; set; }

        /// <summary>
        /// До достижения этой даты выписка строка будет исключена из валидации
        /// </summary>
        public DateTime ValidateDate { get; set; }

        /// <summary>
        /// Получение и установка данных в строке
        /// </summary>
        public IS52ItemData Data
        {
            get { return FData; }
            set { 
                // The value must not be null, because InitFields reads FData without a check. The
                // fields are filled first, then both marks are updated.
                FData = value;
                InitFields();

                CheckDates();
                CheckIsGoodFill();
            }
        }

        /// <summary>
        /// Проверка дат
        /// </summary>
        private void CheckDates()
        {
            if (FData != null) 
            {
                // Only dates strictly later than ValidateDate are flagged, so a date equal to it
                // passes. Either the amount date or the price date is enough to show the mark.
                if ((FData.Amount != null && FData.Amount.Date != null && ((DateTime)FData.Amount.Date) > ValidateDate) ||
                    (FData.Price != null && FData.Price.Date != null && ((DateTime)FData.Price.Date) > ValidateDate)
                )
                {
                    I_errDate.Visibility = Visibility.Visible;
                    return;
                }
            }
            I_errDate.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Проверка заполнения строки
        /// </summary>
        public void CheckIsGoodFill()
        {
            // Data must be set first, because a null FData throws here.
            if (FData.Validate())
            {
                img.Visibility = Visibility.Collapsed;
            }
            else
            {
                img.Visibility = Visibility.Visible ;
            }
        }

        private IS52ItemData FData;

        /// <summary>
        /// Инициализация полей строки
        /// </summary>
        private void InitFields()
        {
            Column1.Text = FData.View;
            Column2.Text = FData.GetOrgInfo();
            Column3.Text = Const.FormatNumber(FData.GetAOTO());
            Column4.Text = FData.Total;
            Column5.Text = Const.FormatNumber(GetSum());
        }

        /// <summary>
        /// Получение суммы
        /// </summary>
        /// <returns></returns>
        public double GetSum()
        {
            // Falls back to 0 when there is no data or FData.GetSum throws, so the row shows zero
            // instead of failing.
            double Sum = 0;
            if (FData != null)
            {
                try
                {
                    Sum = (double)FData.GetSum();
                }
                catch
                {
                }
            }
            return Sum;
        }

        public BaseData GetItemData()
        {
            // Returns the same object the row holds.
            return Data;
        }
    }
}

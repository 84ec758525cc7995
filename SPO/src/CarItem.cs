using System;
using System.Windows;
using System.Windows.Controls;
using SPO.DataClass;
using SPO.Main;

namespace SPO
{
    /// <summary>
    /// Элемент УТС или ТС с ПТС или ГРЗ
    /// </summary>
    public partial class CarItem : UserControl, IItemData
    {
        #region Встроенные события

        /// <summary>
        /// Handlers receive this row as sender. With no subscribers, the click does nothing.
        /// </summary>
        public event EventHandler<RoutedEventArgs> OnButtonEditClick;

        public event EventHandler<RoutedEventArgs> OnButtonDeleteClick;

        #endregion

        #region поля класса

        private CarItemData FData;

        #endregion

        #region Инициализация

        /// <summary>
        /// Элемент УТС или ТС с ПТС или ГРЗ
        /// </summary>
        public CarItem()
        {
            InitializeComponent();
            // Until the owner sets a real bound, only a parsed year above 9999 shows the year
            // warning.
            YearValidate = 9999;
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
        /// <see cref="CarItemCls"/>
        public CarItemCls Cls { get; set; }

        /// <summary>
        /// устанавливает верхнюю границу для года выпуска
        /// если Year > YearValidate - вывести сообщение об ошибке
        /// </summary>
        public int YearValidate { get; set; }

        /// <summary>
        /// Данные экста объекта
        /// </summary>
        /// <see cref="CarItemData"/>
        public CarItemData Data
        {
            get
            {
                return this.FData;
            }
            set
            {
                this.FData = value;
                this.InitFields();
                // The year check runs only here, so YearValidate must be set before Data is
                // assigned. Changing YearValidate later does not refresh the icon. Fields are
                // filled first, then both warnings are recomputed from the new data.
                this.CheckIsDateValidate();
                this.CheckIsGoodFill();
            }
        }

        #endregion

        #region процедуры и функции класса
        /// <summary>
        /// проверяет верно ли выбран год выпуска
        /// </summary>
        private void CheckIsDateValidate()
        {
            // An empty or non-numeric year leaves the year icon as it was.
            if (Int32.TryParse(FData.Vehicle.Year, out int year))
            {
                // The comparison is strict, so a year equal to YearValidate is accepted.
                if (YearValidate < year)
                {
                    this.I_errDate.Visibility = Visibility.Visible;
                }
                else
                {
                    this.I_errDate.Visibility = Visibility.Hidden;
                }
            }            
        }

        /// <summary>
        /// Проверяет, что все поля заполнены корректно.
        /// Если нет - выводит предупреждение.
        /// </summary>
        public void CheckIsGoodFill()
        {
            // This is public so the owner can refresh the warning after changing the data in
            // place. FData must already be set.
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
            this.Column1.Text = FData.Vehicle.ToString();
            this.Column2.Text = FData.GetTOP();
            // With no registration, the column gets null rather than text.
            this.Column3.Text = FData.Vehicle.Registration != null ? FData.Vehicle.Registration.ToString() : FData.Vehicle.Registration;
        }

        /// <summary>
        /// Возвращает данные или экземпляра БД или класса или только что заполненые в CarWindow
        /// </summary>
        /// <see cref="CarItemData"/>
        public BaseData GetItemData()
        {
            // This stamps the row's current Cls onto the stored data object itself before handing
            // it out, so the change stays in FData.
            Data.Class = this.Cls;
            return Data;
        }

        #endregion
    }
}

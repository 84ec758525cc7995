/*
 * Edits one amount block made of a sum, a currency picked from a list, a date and an exchange
 * rate, with the text fields checked by CustomValidation set up in the constructor. The
 * constructor makes the date reject future days. Init must then be called with the global data: it
 * fills the currency list, selects the first entry and adds a hint for dates outside the reporting
 * period taken from Const. Choosing the first currency disables the date and rate, and Data
 * returns them as null in that case. Every edit sets IsChanged, which raises OnChanged to the
 * owner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SPO.Validation;
using SPO.Main;
using SPO.DataClass;

namespace SPO.GroupControls
{
    /// <summary>
    /// Блок Доход или Сумма обязательства!
    /// </summary>
    public partial class Currency : UserControl
    {
        /// <summary>
        /// Public delegate field, raised by the IsChanged setter each time it is set to true.
        /// </summary>
        public EventHandler<RoutedEventArgs> OnChanged;
        /// <summary>
        /// Set by Init; the period methods pass it to Const, so they need Init to have run.
        /// </summary>
        private GlobalData gData;

        /// <summary>
        /// Изменилость ли данные блока
        /// </summary>
        private Boolean FIsChanged = false;

        public Currency()
        {
            InitializeComponent();
            HideInfoBtn();
            // Registers validators for the text fields; course gets two, a float check and a
            // greater-than-zero check. The created object is not kept here.
            new CustomValidation(new List<CustomValidationItem>() {
                new CustomValidationItem(summa, CustomValidationType.Float),
                new CustomValidationItem(currency, CustomValidationType.OnlyChar),
                new CustomValidationItem(course, CustomValidationType.Float),
                new CustomValidationItem(course, CustomValidationType.FloatMoreZero)
            }).InitItems();
            // Blocking rule: the date control rejects a future date with a message box and clears
            // it.
            dt.SetCheckDateToDay();
        }

        #region валидация дат
        /// <summary>
        /// Метод для установки начала и конца действия валидации течущего периода в DatePicker
        /// </summary>
        public void SetCheckRangePeriodCurrency()
        {
            // Both bounds come from Const with handlers attached; if Const calls those handlers
            // later with a new boundary, the rule is set again. The date control applies the range
            // only while start is earlier than end, and only as a tooltip hint.
            dt.SetCheckDateToCorrectRangePeriodHint(Const.GetStartPeriodValidate(gData, new EventHandler<OnChangeDate>(OnChangedStartPeriodHandler)), Const.GetEndPeriodValidate(gData, new EventHandler<OnChangeDate>(OnChangedEndPeriodHandler)));
        }

        /// <summary>
        /// Обработчик собития, срабатывающего при изменении начала периода
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnChangedStartPeriodHandler(object sender, SPO.Main.OnChangeDate e)
        {
            // A null boundary is ignored, so the previous range stays. The other bound is read
            // again from Const with no handler.
            if (e.date != null)
            {
                dt.SetCheckDateToCorrectRangePeriodHint(e.date.Value, Const.GetEndPeriodValidate(gData, null));
            }
        }

        /// <summary>
        /// Обработчик собития, срабатывающего при изменении конца периода
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnChangedEndPeriodHandler(object sender, SPO.Main.OnChangeDate e)
        {
            // Mirror of the start handler: a new end from the event, the start read again from
            // Const, and null ignored.
            if (e.date != null)
            {
                dt.SetCheckDateToCorrectRangePeriodHint(Const.GetStartPeriodValidate(gData, null), e.date.Value);
            }
        }
        #endregion

        public void Init(SPO.Main.GlobalData AGlobalData)
        {
           // Must come first, because SetCheckRangePeriodCurrency below reads gData.
           gData = AGlobalData;

           // Each currency row adds its "value" column as an item, in table order.
           foreach (DataRow item in gData.DataSetSprs.Currencies.Rows)
            {
                currency.ItemsAdd(new ComboBoxItem() { Content = item["value"].ToString() });
            }
           // Index 0 is the entry that SelectionChanged treats as having no date or rate.
           currency.SelectedIndex = 0;
           SetCheckRangePeriodCurrency();
        }
		
		/// <summary>
        /// Свойство - Изменилась ли форма.
        /// </summary>
        public Boolean IsChanged
        {
            get
            {
                return FIsChanged;
            }
            set
            {
                // Setting false only stores the flag; setting true validates and raises OnChanged
                // every time, even if it was already true.
                FIsChanged = value;
                if (FIsChanged)
                {
                    IsGoodFill();
                    if (OnChanged != null) OnChanged(this, new RoutedEventArgs());
                }
            }
        }

        public bool IsExpand
        {
            get
            {
                // True when any of the four fields reports an active error through IsShowError.
                return summa.IsShowError || currency.IsShowError || dt.IsShowError || course.IsShowError;
            }
        }
		
        /// <summary>
        /// Проверка всех полей на корректное заполнение
        /// </summary>
        /// <returns></returns>
        public Boolean IsGoodFill()
        {
            return true;
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender == currency)
            {
                // Index 0 disables the date and rate; the disabled date control then hides its
                // icons, and Data reports both as null.
                if (currency.SelectedIndex == 0)
                {
                    dt.IsEnabled = false;
                    course.IsEnabled = false;
                }
                else
                {
                    dt.IsEnabled = true;
                    course.IsEnabled = true;
                }
            }
            // Any selection change, in either combo box, counts as an edit.
            IsChanged = true;
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            IsChanged = true;
        }

        #region Данные

        public CurrencyData Data
        {
            get
            {
                // Returns a new snapshot on every read; changing it does not reach the controls.
                return new CurrencyData() {
                    Sum = summa.Text,
                    Currency = currency.Text,
                    CurrencyIndex = currency.SelectedIndex,
                    Date = dt.IsEnabled ? dt.SelectedDate : null,
                    Rate = course.IsEnabled ? course.Text : null
                };
            }
            set
            {
                // A null value leaves the fields unchanged. Text is set before SelectedIndex, so
                // the index decides the final selection; the date and rate are written even when
                // those fields are disabled.
                if (value != null)
                {
                    summa.Text = value.Sum;
                    currency.Text = value.Currency;
                    currency.SelectedIndex = value.CurrencyIndex;
                    dt.SelectedDate = value.Date;
                    course.Text = value.Rate;
                }
            }
        }
        #endregion

        /// <summary>
        /// header ширинка колонки 1
        /// </summary>
        public double col1width
        {
            get
            {
                return column1.Width.Value;
            }
            set
            {
                // Always stored in pixels; the getter returns only the number, without the unit.
                column1.Width = new GridLength(value, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// header ширинка колонки 2
        /// </summary>
        public double col2width
        {
            get
            {
                return column2.Width.Value;
            }
            set
            {
                column2.Width = new GridLength(value, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// header ширинка колонки 3
        /// </summary>
        public double col3width
        {
            get
            {
                return column3.Width.Value;
            }
            set
            {
                column3.Width = new GridLength(value, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Размер шрифта Заголовка
        /// </summary>
        public double HeaderFontSize
        {
            get
            {
                return header.FontSize;
            }
            set
            {
                header.FontSize = value;
            }
        }

        /// <summary>
        /// Жирность шрифта Заголовка
        /// </summary>
        public FontWeight HeaderFontWeight
        {
            get
            {
                return header.FontWeight;
            }
            set
            {
                header.FontWeight = value;
            }
        }

        /// <summary>
        /// Отступы Заголовка
        /// </summary>
        public Thickness HeaderMargin
        {
            get
            {
                return GridHeader.Margin;
            }
            set
            {
                GridHeader.Margin = value;
            }
        }
		
        /// <summary>
        /// Текст Заголовка
        /// </summary>
        public String HeaderText
        {
            get
            {
                return header.Text;
            }
            set
            {
                header.Text = value;
            }
        }

        /// <summary>
        /// Отобразить кнопки информации и вопроса
        /// </summary>
        public void ShowInfoBtn()
        {
            // Auto lets the button columns size to their content; HideInfoBtn collapses them to 0
            // px, as the constructor does.
            ColumnBtnInfo.Width = GridLength.Auto;
            ColumnBtnQuestion.Width = GridLength.Auto;
        }

        /// <summary>
        /// Скрыть кнопки информации и вопроса
        /// </summary>
        public void HideInfoBtn()
        {
            ColumnBtnInfo.Width = new GridLength(0, GridUnitType.Pixel);
            ColumnBtnQuestion.Width = new GridLength(0, GridUnitType.Pixel);
        }
    }
}

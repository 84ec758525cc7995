/*
 * Dialog for entering one vehicle: type, brand, model, year of manufacture, registration and the
 * property data held by tp. The constructor fills the brand and year lists, restores an existing
 * item's values, attaches input filters and wires two year checks. While the year is typed, only a
 * warning icon is shown against the upper bound taken from GlobalData. When focus leaves the
 * field, hard errors are reported in a message box and the field is cleared. Save and Cancel only
 * set DialogResult; the entered values are read back through Data, which builds a new CarItemData
 * from the controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPO.Controls;
using SPO.DataClass;
using SPO.DataSets;
using SPO.Main;

namespace SPO
{
    /// <summary>
    /// Форма для заполнения данных по объекту УТС или ТС с ПТС или ГРЗ
    /// </summary>
    public partial class CarWindow : Window
    {
        #region Инициализация

        /// <summary>
        /// Форма для заполнения данных по объекту УТС или ТС с ПТС или ГРЗ
        /// </summary>
        /// <param name="AGlobalData"><see cref="GlobalData"/></param>
        /// <param name="ADataSet"><see cref="Sprs"/></param>
        /// <param name="ListSprs">список имен таблиц в ADataSet.
        /// В том порядке как показаны на форме элементы comboBox</param>
        /// <param name="Item">данные по объекту УТС или ТС с ПТС или ГРЗ;
        /// null - данные не заполнялись.</param>
        /// <param name="cls">класс объекта данных</param>
        public CarWindow(GlobalData AGlobalData, Sprs ADataSet, List<String> ListSprs, CarItem Item, CarItemCls cls)
        {
            InitializeComponent();
            this.gData = AGlobalData;
            HideInfoBtn();
            this.m_Class = cls;
            // The bool from the check decides whether the type field is marked as required.
            this.CheckRequildView(Check.CheckSelectedTypeForViewVehicle(cls));
			// Runs before the null check, so tp receives ADataSet even when it is null.
			tp.Init(ADataSet);
            if (ADataSet != null)
            {
                // Position i of this list pairs with table name ListSprs[i]; the null slot makes
                // the loop skip the second table, since model is typed into a plain text box.
                List<comboBox> CB_comboBox = new List<comboBox> { this.CB_Brand, null};
                for (Int32 i=0; i<ListSprs.Count; i++)// больше 2-х т.к. не используется comboBox Model
                {
                    comboBox m_comboBox = CB_comboBox[i];
                    DataTable dataSet = ADataSet.Tables[ListSprs[i]];
                    if (m_comboBox != null && dataSet != null)
                    {
                        foreach (DataRow dataRow in dataSet.Rows)
                        {
                            ComboBoxItem item = new ComboBoxItem();
                            // Each row must have a "value" column; its text becomes one brand
                            // item.
                            item.Content = dataRow["value"].ToString();
                            m_comboBox.ItemsAdd(item);
                        }
                    }
                }
            }
            // Lists years from the current one down to 1950 inclusive, the loop stopping when i
            // reaches 1949.
            for (int i = DateTime.Now.Year; i > 1949; i--) //выводит в CB_Year все года начиная с текущего    
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = i.ToString();
                CB_Year.ItemsAdd(item);
            }
            // Without an existing item, the fields stay empty and m_Class keeps the cls argument.
            if (Item != null)
            {
                this.Data = Item.Data;
                this.m_Class = Data.Class;
            }

            // Year accepts only digits; brand is filtered by the OnlyCharAndEng rule.
            CustomValidation CV = new CustomValidation(new List<CustomValidationItem>
            {
                new CustomValidationItem(this.CB_Year, CustomValidationType.OnlyNum),
                new CustomValidationItem(this.CB_Brand, CustomValidationType.OnlyCharAndEng)
            });
            CV.InitItems();
            // Focus loss performs the hard year checks, while text changes on the inner input box
            // only raise the soft warning.
            this.CB_Year.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(this.YearLostKeyboardFocus);
            this.CB_Year.CB_input.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(this.CB_YearOnSelectionChanged));
        }

        /// <summary>
        /// Resets the tooltip on every change, but only ever shows the icon; it never hides it.
        /// </summary>
        private void CB_YearOnSelectionChanged(object sender, TextChangedEventArgs e)
        {
            this.CB_Year.I_errDate.ToolTip = "Поле должно быть заполнено";
            String txt = this.CB_Year.Text;
            if (!String.IsNullOrEmpty(txt) && Int32.TryParse(txt, out Int32 year))
            {
                // Example: if GetYearPeriodTo returns 2023 and 2024 is typed, the icon appears
                // with the "check the year" tooltip.
                if (year > Const.GetYearPeriodTo(gData))
                {
                    this.CB_Year.I_errDate.Visibility = Visibility.Visible;
                    this.CB_Year.I_errDate.ToolTip = "Убедитесь, что год указан верно";
                }
            }
        }

        private void YearLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.CB_Year.I_errDate.ToolTip = "Поле должно быть заполнено";
            // An empty year is not reported here; the default tooltip says the field must be
            // filled.
            if (!String.IsNullOrEmpty(this.CB_Year.Text))
            {
                StringBuilder sb = new StringBuilder();
                if (Int32.TryParse(this.CB_Year.Text, out int year))
                {
                    if (year > DateTime.Now.Year)
                    {
                        sb.AppendWith(String.Format("Год изготовления {0}, не может быть больше текущего {1} года", year, DateTime.Now.Year), NewLine);
                    }
                    // Years 1900 to 1949 are accepted when typed, although the drop-down list
                    // starts at 1950.
                    if(year < OldYear)
                    {
                        sb.AppendWith(String.Format("Год изготовления {0}, не может быть меньше {1} года", year, OldYear), NewLine);
                    }

                    // Unlike the two checks above, exceeding the period bound adds no message, so
                    // the value is kept and only flagged.
                    if (year > Const.GetYearPeriodTo(gData))
                    {
                        this.CB_Year.I_errDate.Visibility = Visibility.Visible;
                        this.CB_Year.I_errDate.ToolTip = "Убедитесь, что год указан верно";
                    }
                }
                else
                {
                    sb.AppendWith(String.Format("Год изготовления может содержать только цифры"), NewLine);
                }
                
                // All collected messages are shown together; for 1899 only the lower-bound message
                // appears, and the text is then cleared.
                if (sb.Length > 0)
                {
                    MessageBox.Show(sb.ToString(), "Ошибка при вводе года изготовления", MessageBoxButton.OK, MessageBoxImage.Error);
                    this.CB_Year.Text = string.Empty;
                }
            }
        }

        #endregion

        #region Константы

        /// <summary>
        /// Lowest year accepted when the year is typed by hand.
        /// </summary>
        private const int OldYear = 1900;

        /// <summary>
        /// Separator between messages in the error box: a semicolon followed by the system line
        /// break.
        /// </summary>
        private string NewLine = String.Format(";{0}", Environment.NewLine);

        #endregion

        #region components

        /// <summary>
        /// подтверждает ввод и закрывает окно
        /// </summary>
        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true.
            this.DialogResult = true;
        }

        /// <summary>
        /// закрывает окно
        /// </summary>
        private void BtCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// скрывает/показывает lable_vid_Ex
        /// </summary>
        /// <param name="check">true - скрыть символ восклицательного знака '!'</param>
        private void CheckRequildView(bool check)
        {
            // The "!" label and the field's CheckOff flag always move together: check true hides
            // the mark and sets CheckOff to false.
            this.Label_vid_Ex.Visibility = check ? Visibility.Hidden : Visibility.Visible;
            this.TB_vid.CheckOff = !check;
        }

        #endregion

        #region поля класса

        private CarItemCls m_Class;

        private GlobalData gData;
        #endregion

        #region Свойства

        /// <summary>
        /// Write-only; applies one size to every label, input and the tp control.
        /// </summary>
        public int SetChildFontSize
        {
            set
            {
                this.Label_vid.FontSize = value;
                this.Label_Brand.FontSize = value;
                this.Label_Model.FontSize = value;
                this.Label_Year.FontSize = value;
                this.Label_PoR.FontSize = value;

                this.TB_vid.FontSize = value;
                this.CB_Brand.FontSize = value;
                this.TB_Model.FontSize = value;
                this.CB_Year.FontSize = value;
                this.TB_PoR.FontSize = value;
                this.tp.FontSize = value;
            }
        }

        /// <summary>
        /// Содержит данные по объекту УТС или ТС с ПТС или ГРЗ
        /// </summary>
        public CarItemData Data
        {
            get
            {
                // Registration becomes null when empty and is trimmed otherwise; the other texts
                // are passed on as typed.
                return new CarItemData
                {
                    Vehicle = new InformationVehicleData
                    {
                        View = TB_vid.Text,
                        Brand = this.CB_Brand.Text,
                        BrandIndex = this.CB_Brand.SelectedIndex,
                        ModelCar = TB_Model.Text,
                        Year = this.CB_Year.Text,
                        YearIndex = this.CB_Year.SelectedIndex,                       
                        Registration = String.IsNullOrEmpty(this.TB_PoR.Text) ? null : this.TB_PoR.Text.Trim()
                    },
                    Class = m_Class,
                    Property = tp.Data
                };
            }
            set
            {
                // A null value leaves all fields untouched.
                if (value != null)
                {
                    this.TB_vid.Text = value.Vehicle.View;
                    this.tp.Data = value.Property;
                    this.CB_Brand.Text = value.Vehicle.Brand;
                    // Both text and selected index are restored for brand and year, since either
                    // may hold the value.
                    this.CB_Brand.SelectedIndex = value.Vehicle.BrandIndex; 
                    this.TB_Model.Text = value.Vehicle.ModelCar;
                    this.CB_Year.Text = value.Vehicle.Year;
                    this.CB_Year.SelectedIndex = value.Vehicle.YearIndex;
                    this.TB_PoR.Text = value.Vehicle.Registration;
                }
            }
        }

        /// <summary>
        /// Hidden, not Collapsed, so the button keeps its space in the layout; the constructor
        /// starts with it hidden.
        /// </summary>
        public void ShowInfoBtn()
        {
            this.BtQuestion.Visibility = Visibility.Visible;
        }
        public void HideInfoBtn()
        {
            this.BtQuestion.Visibility = Visibility.Hidden;
        }
        #endregion
    }
}

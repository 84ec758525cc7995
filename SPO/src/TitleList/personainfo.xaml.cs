/*
 * A WPF user control for a person's surname, first name, patronymic, date of birth and sex. The
 * first-name and patronymic combo boxes are filled from gender-filtered dictionary tables in the
 * Sprs dataset, and IsSelf chooses which tables. The lists are refilled whenever the sex selector
 * changes, and the text typed for each sex is buffered so that toggling back restores it. Edits
 * set IsChanged, which revalidates and raises OnChanged; date changes also raise onChangeDate, and
 * sex switches raise OnSwitchNames for dependent controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SPO.DataClass;
using System.Data;

namespace SPO.TitleList
{
	/// <summary>
	/// Логика взаимодействия для PersonaInfo.xaml
	/// </summary>
	public partial class PersonaInfo : UserControl
	{
		public PersonaInfo()
        {
            // IsSelf defaults to true, which selects FIO_names and FIO_patronymic in SwitchNames;
            // callers set it false for the tables suffixed 3.
            this.IsSelf = true;
			this.InitializeComponent();
            this.SelectedSex.OnChanged += new EventHandler<RoutedEventArgs>(OnChangeRadioButtons);
            // Restricts the three name fields to letters through OnlyChar validation.
            List<Main.CustomValidationItem> validationItems = new List<Main.CustomValidationItem> 
            {
                new Main.CustomValidationItem(this.surname, Main.CustomValidationType.OnlyChar), 
                new Main.CustomValidationItem(this.name, Main.CustomValidationType.OnlyChar),
                new Main.CustomValidationItem(this.patronymic, Main.CustomValidationType.OnlyChar) 
            };
            new Main.CustomValidation(validationItems).InitItems();
            this.datebirth.SetCheckDateToDay();
		}

        private SPO.DataSets.Sprs FDataSetSprs;
        private Main.IParentPage ParentPage;

        /// <summary>
        /// Until this runs FDataSetSprs is null and SwitchNames does nothing, so the name lists
        /// stay empty; the call here fills them for the current sex.
        /// </summary>
        public void Init(SPO.DataSets.Sprs ADataSetSprs, Main.IParentPage AParentPage)
        {
            this.FDataSetSprs = ADataSetSprs;
            this.ParentPage = AParentPage;
            this.SwitchNames();
        }

        private bool FIsLoading = true;
        /// <summary>
        /// Starts true; while loading IsGoodFill returns the cached result, and setting it to false
        /// triggers a check.
        /// </summary>
        public bool IsLoading
        {
            get { return FIsLoading; }
            set
            {
                this.FIsLoading = value;
                if (!this.FIsLoading)
                {
                    this.IsGoodFill();
                }
            }
        }

        private double FoffsetLeft = 35;
        public double offsetLeft
        {
            get { return this.FoffsetLeft; }
            set
            {
                this.FoffsetLeft = value;
                this.column1.Width = new GridLength(this.FoffsetLeft, GridUnitType.Pixel);
            }
        }

        private double FFirstColumnWidth = 260;
        public double FirstColumnWidth
        {
            get { return this.FFirstColumnWidth; }
            set
            {
                this.FFirstColumnWidth = value;
                this.column2.Width = new GridLength(this.FFirstColumnWidth, GridUnitType.Pixel);
            }
        }

        private bool FIsChanged;
        /// <summary>
        /// Setting true revalidates and notifies OnChanged; false is stored silently.
        /// </summary>
        public bool IsChanged
        {
            get { return this.FIsChanged; }
            set
            {
                this.FIsChanged = value;
                if (FIsChanged)
                {
                    this.IsGoodFill();
                    if (this.OnChanged != null)
                    {
                        this.OnChanged(this, new RoutedEventArgs());
                    }
                }
            }
        }


        /// <summary>
        /// Text, combo selection and key-up edits mark the control changed regardless of IsLoading.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            this.IsChanged = true;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.IsChanged = true;
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
                this.IsChanged = true;
        }

        /// <summary>
        /// onChangeDate is raised before the loading check, so listeners receive the birth date
        /// even when it is set during loading; only the IsChanged mark is suppressed then.
        /// </summary>
        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender == this.datebirth && this.onChangeDate != null)
            {
                Main.OnChangeDate tmp = new Main.OnChangeDate();
                tmp.date = this.datebirth.SelectedDate;
                this.onChangeDate(this, tmp);
            }
            if (this.IsLoading)
            {
                return;
            }
            this.IsChanged = true;
        }

        public EventHandler<RoutedEventArgs> OnChanged;
        public EventHandler<Main.OnChangeDate> onChangeDate;


        /// <summary>
        /// Two saved name/patronymic pairs, one for each value of the sex selector, used by
        /// OnChangeRadioButtons.
        /// </summary>
        private string firstNamebuffer1 = string.Empty;
        private string thirdNamebuffer1 = string.Empty;
        private string firstNamebuffer2 = string.Empty;
        private string thirdNamebuffer2 = string.Empty;
        /// <summary>
        /// Saves the current text into the pair chosen by the selector value, reloads the lists,
        /// then restores the other pair, since SwitchNames calls Clear on both combos. Example:
        /// with A/B typed and Value now true, buffer 1 becomes A/B and the fields get buffer 2,
        /// which is empty at first. Toggling to false saves the current text into buffer 2 and
        /// brings back A/B.
        /// </summary>
        private void OnChangeRadioButtons(object sender, RoutedEventArgs e)
        {
            if (this.SelectedSex.Value == true)
            {
                this.firstNamebuffer1 = this.name.Text;
                this.thirdNamebuffer1 = this.patronymic.Text;
            }
            else
            {
                this.firstNamebuffer2 = this.name.Text;
                this.thirdNamebuffer2 = this.patronymic.Text;
            }
            SwitchNames();
            if (this.SelectedSex.Value == false)
            {
                this.name.Text = this.firstNamebuffer1;
                this.patronymic.Text = this.thirdNamebuffer1;
            }
            else
            {
                this.name.Text = this.firstNamebuffer2;
                this.patronymic.Text = this.thirdNamebuffer2;
            }
            this.IsChanged = true;
            // Passes the new sex on so dependent controls can switch their own name lists.
            if (this.OnSwitchNames != null)
            {
                Main.SwitchNamesEventArgs tmp = new Main.SwitchNamesEventArgs();
                tmp.ismale = this.SelectedSex.Value;
                this.OnSwitchNames(this, tmp);
            }
        }

        public EventHandler<Main.SwitchNamesEventArgs> OnSwitchNames;

        private bool FIsGoodFill = true;
        /// <summary>
        /// Unlike the passport control, the unchanged check comes before the field check, so
        /// nothing is validated until IsChanged is true; the cached value starts as true.
        /// </summary>
        public bool IsGoodFill()
        {
            if (this.IsLoading)
            {
                return this.FIsGoodFill;
            }
            
            if (!this.IsChanged)
            {
                return FIsGoodFill;
            }
            bool fields = Main.Check.CheckUIElementList(
                new List<UIElement>() 
                    { 
                        this.surname, 
                        this.name, 
                        this.patronymic, 
                        this.datebirth
                    });
            FIsGoodFill = fields;
            return fields;
        }

        private void SwitchNames()
        {
            this.SwitchNames(this.SelectedSex.Value);
        }

        /// <summary>
        /// Does nothing before Init supplies the dataset. Otherwise it builds a DataTable.Select
        /// filter such as gender='male' and adds one combo item per matching row's name column,
        /// reading the primary tables when IsSelf is true and the tables suffixed 3 otherwise.
        /// </summary>
        private void SwitchNames(bool IsMale)
        {
            if (this.FDataSetSprs == null)
            {
                return;
            }

            // Clearing first keeps the lists from accumulating across sex switches.
            this.name.Clear();

            string sex = IsMale ? "male" : "female";

            string filter = string.Format("gender='{0}'", sex);

            System.Collections.IEnumerable mass = null;

            if (this.IsSelf)
            {
                mass = this.FDataSetSprs.FIO_names.Select(filter);
            }
            else
            {
                mass = this.FDataSetSprs.FIO_names3.Select(filter);
            }

            foreach (var item in mass)
            {
                this.name.ItemsAdd(new ComboBoxItem()
                    {
                        Content = (item as DataRow)["name"].ToString()
                    });
            }

            this.patronymic.Clear();

            if (this.IsSelf)
            {
                mass = this.FDataSetSprs.FIO_patronymic.Select(filter);
            }
            else
            {
                mass = this.FDataSetSprs.FIO_patronymic3.Select(filter);
            }

            foreach (var item in mass)
            {
                this.patronymic.ItemsAdd(new ComboBoxItem()
                    {
                        Content = (item as DataRow)["name"].ToString()
                    });
            }

        }

        public DataClass.PersonalInfoData Data
        {
            get
            {
                return new PersonalInfoData()
                {
                   SecondName = this.surname.Text,
                   FirstName = this.name.Text,
                   ThirdName = this.patronymic.Text,
                   DateOfBirth = this.datebirth.SelectedDate,
                   Sex = this.SelectedSex.Value ? SPO.DataClass.Sex.Male : SPO.DataClass.Sex.Female,
                };
            }
            set
            {
                if(value != null)
                {
                    // Sex is set before the names so that, if the switch fires
                    // OnChangeRadioButtons, the names that handler restores are overwritten by the
                    // loaded ones.
                    this.SelectedSex.Value = value.Sex == Sex.Male;
                    this.surname.Text = value.SecondName;
                    this.name.Text = value.FirstName;
                    this.patronymic.Text = value.ThirdName;
                    this.datebirth.SelectedDate = value.DateOfBirth;
                }
            }
        }
		
        /// <summary>
        /// Default hint shown by the info button with an empty title; PersonalMethodInfo replaces
        /// it.
        /// </summary>
        private string m_MethodInfo = "Фамилия, имя, отчество указываются в именительном падеже согласно паспорту. При отсутствии отчества соответствующее поле не заполняется.";
		private void Personal_Data_Info_Click(object sender, RoutedEventArgs e)
		{
            ParentPage.ShowInfoWin(string.Empty, this.m_MethodInfo);
		}
		
        public string title
        {
            get { return this.BlockTitle.Text; }
            set { this.BlockTitle.Text = value; }
        }
		
        public void PersonalMethodInfo(string info)
        {
            m_MethodInfo = info;
        }
        /// <summary>
        /// Read only inside SwitchNames, so a change takes effect at the next list fill, from Init
        /// or a sex switch.
        /// </summary>
        public bool IsSelf { get; set; }
	}
}

/*
 * Edits a person's sex, name parts, position type, position, subdivision and phone, and reports
 * edits through IsChanged and OnChanged. Init stores the shared GlobalData, fills the name and
 * patronymic lists for the current sex, and fills the position types. Later changes of sex refill
 * both lists from the same reference tables. The chosen position type decides whether the position
 * picker can be used, and the picker's dialog is keyed by that type's index. Data reads every
 * field into a PersonalInfoFailData and writes them back.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SPO.DataClass;
using SPO.Main;

namespace SPO
{
    public partial class PersonalInfoFail : UserControl
    {
        /// <summary>
        /// Set only by Init. SwitchNames reads the reference tables through it, so Init must run
        /// before the sex selector raises a change.
        /// </summary>
        GlobalData gData;

        private bool FIsChanged = false;
        public EventHandler<RoutedEventArgs> OnChanged;

        public PersonalInfoFail()
        {
            InitializeComponent();
            SelectedSex.OnChanged += OnChangeRadioButtons;
        }

        void OnChangeRadioButtons(object sender, RoutedEventArgs e)
        {
            SwitchNames();
            IsChanged = true;
        }

        void SwitchNames()
        {
            SwitchNames(SelectedSex.Value);
        }

        /// <summary>
        /// Both lists are cleared and refilled with rows whose gender column is exactly "male" or
        /// "female". Rows with any other gender value are never offered.
        /// </summary>
        void SwitchNames(bool IsMale)
        {
            name.Clear();
            foreach (DataRow row in gData.DataSetSprs.FIO_names3.Rows)
            {
                string gender = row["gender"].ToString();
                if (IsMale && gender == "male")
                    name.ItemsAdd(new ComboBoxItem { Content = row["name"].ToString() });
                if (!IsMale && gender == "female")
                    name.ItemsAdd(new ComboBoxItem { Content = row["name"].ToString() });
            }

            patronymic.Clear();
            foreach (DataRow row in gData.DataSetSprs.FIO_patronymic3.Rows)
            {
                string gender = row["gender"].ToString();
                if (IsMale && gender == "male")
                    patronymic.ItemsAdd(new ComboBoxItem { Content = row["name"].ToString() });
                if (!IsMale && gender == "female")
                    patronymic.ItemsAdd(new ComboBoxItem { Content = row["name"].ToString() });
            }
        }

        public void Init(GlobalData AGlobalData)
        {
            gData = AGlobalData;
            SwitchNames();

            Const.FillComboBox(TypeOfPositions, gData.DataSetSprs.TypeOfPositions);
        }

        /// <summary>
        /// Raises OnChanged on every assignment of true, even if the flag is already true.
        /// Assigning false resets the flag without notice.
        /// </summary>
        public bool IsChanged
        {
            get { return FIsChanged; }
            set
            {
                FIsChanged = value;
                if (FIsChanged && OnChanged != null)
                    OnChanged(this, new RoutedEventArgs());
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // dynamic lets one handler read SelectedIndex from whichever selector raised the
            // event; -1 means nothing is selected.
            int part =  ((dynamic)sender).SelectedIndex;

            // True when at least one known position has a Part equal to that index. For example,
            // index 2 enables the picker only if some position has Part 2.
            bool any = PositionCollection.Instance.Items.Any((Position p) => p.Part == part);

            // Only the position-type selector gates the picker. It also clears the earlier choice
            // so that it does not carry over to the new type.
            if (sender == TypeOfPositions)
            {
                UC_IS_Position.CanSelect = any;
                UC_IS_Position.ClearSelected();
            }

            IsChanged = true;
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            IsChanged = true;
        }

        public PersonalInfoFailData Data
        {
            get
            {
                PersonalInfoFailData ret = new PersonalInfoFailData();
                ret.ismale = SelectedSex.Value;
                ret.surname = surname.Text;
                ret.name = name.Text;
                ret.patronymic = patronymic.Text;
                ret.typeposition = TypeOfPositions.Text;
                ret.positionName = UC_IS_Position.text;
                ret.structural_subdivision = StructuralSubdivision.Text;
                ret.phone = phone.Text;
                return ret;
            }

            set
            {
                // A null value leaves every field untouched.
                if (value != null)
                {
                    this.SelectedSex.Value = value.ismale;
                    this.surname.Text = value.surname;
                    this.name.Text = value.name;
                    this.patronymic.Text = value.patronymic;
                    this.TypeOfPositions.Text = value.typeposition;
                    this.UC_IS_Position.text = value.positionName;
                    this.StructuralSubdivision.Text = value.structural_subdivision;
                    this.phone.Text = value.phone;
                }
            }
        }

        /// <summary>
        /// The last position returned by the selection dialog. It is cleared when the picker
        /// reports it is empty.
        /// </summary>
        Position m_post;
        private void UC_IS_Position_OnSelect(object sender, RoutedEventArgs e)
        {
            m_post = FuncPosition.SelectPosition(TypeOfPositions.SelectedIndex);

            // A null result leaves both the text and the change flag as they were.
            if (m_post != null)
            {
                UC_IS_Position.text = m_post.Name;
                IsChanged = true;
            }
        }

        private void UC_IS_Position_OnChange(object sender, RoutedEventArgs e)
        {
            if(UC_IS_Position.IsNull)
                m_post = null;

            IsChanged = true;
        }
    }
}

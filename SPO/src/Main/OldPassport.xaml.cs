/*
 * User control for entering a previously issued passport: surname, given name, patronymic,
 * series/number, issue date and issuing authority, all hidden until the CB_Have checkbox is
 * ticked. Edits from the inner controls and from the series control's own OnChanged all set
 * IsChanged, which re-runs IsGoodFill and raises OnChanged for the host. Init must supply the
 * reference data set and parent page before SwitchNames can fill the name lists and before the
 * help button can open the info window. Data packs the fields into a PassportInfoData and unpacks
 * one back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SPO.Controls;
using SPO.DataClass;
using SPO.DataSets;
using System.Windows.Input;

namespace SPO.Main
{
    /// <summary>
    /// Логика взаимодействия для OldPassport.xaml
    /// </summary>
    public partial class OldPassport : UserControl
    {
        private Sprs FDataSetSprs;
        private IParentPage ParentPage;

        /// <summary>
        /// Raised on every change; the host subscribes to learn that this block was edited.
        /// </summary>
        public EventHandler<RoutedEventArgs> OnChanged;

        private bool FIsChanged;
        /// <summary>
        /// True only while the constructor runs, so that setup steps such as hiding the fields do
        /// not count as user edits.
        /// </summary>
        private bool IsLoading = true;

        #region FirstColumnWidth

        private double FFirstColumnWidth = 260;

        public double FirstColumnWidth
        {
            get
            {
                return FFirstColumnWidth;
            }
            set
            {
                FFirstColumnWidth = value;
                // Applies the width to the first grid column at once, as a fixed pixel size.
                column1.Width = new GridLength(FFirstColumnWidth, GridUnitType.Pixel);
            }
        }

        #endregion

        #region IsChanged

        public bool IsChanged
        {
            get
            {
                return FIsChanged;
            }
            // Setting false only clears the flag, while setting true also re-checks the fill and
            // notifies the OnChanged subscriber.
            set
            {
                FIsChanged = value;
                if (FIsChanged)
                {
                    IsGoodFill();

                    if (OnChanged != null)
                        OnChanged(this, new RoutedEventArgs());
                }
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Date changes made during construction are ignored, so they do not mark the control
            // edited.
            if (IsLoading)
                return;
            IsChanged = true;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsChanged = true;
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            IsChanged = true;
        }

        #endregion

        #region CheckBox

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            ShowHideFields(true);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowHideFields(false);
        }

        /// <summary>
        /// Shows or collapses every grid row after row 0, which stays visible, and switches the
        /// field controls between Visible and Hidden.
        /// </summary>
        private void ShowHideFields(bool flag)
        {
            if (!IsLoading)
                IsChanged = true;

            GridLength glheight;

            // Hidden keeps a control's layout space, so the rows are also set to zero height to
            // actually collapse the block.
            if (flag)
                glheight = GridLength.Auto;
            else
                glheight = new GridLength(0, GridUnitType.Pixel);

            for (int i = 1; i < grid.RowDefinitions.Count; i++)
                grid.RowDefinitions[i].Height = glheight;

            surname.Visibility = (flag) ? Visibility.Visible : Visibility.Hidden;
            name.Visibility = (flag) ? Visibility.Visible : Visibility.Hidden;
            patronymic.Visibility = (flag) ? Visibility.Visible : Visibility.Hidden;
            series.Visibility = (flag) ? Visibility.Visible : Visibility.Hidden;
            date.Visibility = (flag) ? Visibility.Visible : Visibility.Hidden;
            authority.Visibility = (flag) ? Visibility.Visible : Visibility.Hidden;
        }

        public bool IsHave
        {
            get
            {
                // An indeterminate checkbox (null IsChecked) counts as not having a previous
                // passport.
                var flag = CB_Have.IsChecked; if (flag.HasValue) return CB_Have.IsChecked.Value; else return false;
            }
            set
            {
                CB_Have.IsChecked = value;
            }
        }

        #endregion

        #region IsGoodFill
        /// <summary>
        /// When IsHave is false the list stays empty and only that empty list is checked; when true
        /// the series control is checked first and, if it fails, false is returned without looking
        /// at the other fields.
        /// </summary>
        public bool IsGoodFill()
        {
            bool isGood = true;

            List<UIElement> list = new List<UIElement>();

            if (IsHave)
            {
                isGood = series.IsGoodFill();
                if (isGood)
                    list.AddRange(new List<UIElement>() { surname, name, patronymic, date, authority });
            }

            if (isGood)
                isGood = Check.CheckUIElementList(list);

            return isGood;
        }

        #endregion

        public OldPassport()
        {
            InitializeComponent();

            series.OnChanged += onChanged;
            // Runs while IsLoading is still true, so hiding the fields here does not set
            // IsChanged.
            ShowHideFields(false);

            // The three name fields are limited to letters through the OnlyChar validation type.
            List<CustomValidationItem> items = new List<CustomValidationItem>();
            items.Add(new CustomValidationItem(surname, CustomValidationType.OnlyChar));
            items.Add(new CustomValidationItem(name, CustomValidationType.OnlyChar));
            items.Add(new CustomValidationItem(patronymic, CustomValidationType.OnlyChar));
            CustomValidation val = new CustomValidation(items);
            val.InitItems();

            date.SetCheckDateToDay();

            IsLoading = false;
        }

        public void Init(Sprs ADataSetSprs, IParentPage AParentPage)
        {
            FDataSetSprs = ADataSetSprs;
            ParentPage = AParentPage;
        }

        /// <summary>
        /// Refills the name and patronymic drop-down lists with entries of one gender; does nothing
        /// if Init has not supplied the data set yet.
        /// </summary>
        public void SwitchNames(bool IsMale)
        {
            if (FDataSetSprs == null)
                return;

            name.Clear();
            foreach (System.Data.DataRow rowName in FDataSetSprs.FIO_names.Rows)
            {
                // Only rows whose gender is exactly "male" or "female" are used; for IsMale true a
                // row with "female" or any other value is skipped.
                var gender = rowName["gender"].ToString();
                if (IsMale && gender == "male")
                    name.ItemsAdd(new ComboBoxItem() { Content = rowName["name"].ToString() });

                if (!IsMale && gender == "female")
                    name.ItemsAdd(new ComboBoxItem() { Content = rowName["name"].ToString() });
            }
            patronymic.Clear();
            foreach (System.Data.DataRow rowName in FDataSetSprs.FIO_patronymic.Rows)
            {
                var gender = rowName["gender"].ToString();
                if (IsMale && gender == "male")
                    patronymic.ItemsAdd(new ComboBoxItem() { Content = rowName["name"].ToString() });

                if (!IsMale && gender == "female")
                    patronymic.ItemsAdd(new ComboBoxItem() { Content = rowName["name"].ToString() });
            }
        }

        #region Data

        public PassportInfoData Data
        {
            get
            {
                // A new object is built on each read from the current control values, with
                // HasPrevious taken from the checkbox.
                return new PassportInfoData()
                {
                    HasPrevious = IsHave,

                    SecondName = surname.Text,
                    FirstName = name.Text,
                    ThirdName = patronymic.Text,
                    SN = series.Data,
                    Date = date.SelectedDate,
                    IssuingAuthority = authority.Text,

                };
            }
            set
            {
                // A null value leaves the fields unchanged; the checkbox is not set here, so
                // IsHave has to be set separately to show the restored fields.
                if (value != null)
                {
                    surname.Text = value.SecondName;
                    name.Text = value.FirstName;
                    patronymic.Text = value.ThirdName;
                    series.Data = value.SN;
                    date.SelectedDate = value.Date;
                    authority.Text = value.IssuingAuthority;
                }
            }
        }

        #endregion

        private void onChanged(object sender, RoutedEventArgs e)
        {
            IsChanged = true;
        }

        /// <summary>
        /// Shows three paragraphs of help text about when previous passport details must be given;
        /// needs ParentPage from Init.
        /// </summary>
        private void MethodQuestionClick(object sender, RoutedEventArgs e)
        {
            ParentPage.ShowInfoWin(new Paragraph(new Run("а) Вывод на печать сведений о ранее выданном паспорте не предусмотрен. Тем не менее, указание данной информации необходимо для идентификации лица, представляющего сведения, в программном обеспечении кадровой службы.")));
            ParentPage.AppendToInfoWin(new Paragraph(new Run("б) Сведения о ранее выданном паспорте указываются в случае, если замена документа была произведена в отчетном периоде или в текущем  (на момент заполнения) году. Если данные были указаны при заполнении справки в прошлом периоде, то повторное представление не требуется.")));
            ParentPage.AppendToInfoWin(new Paragraph(new Run("в) Для лиц, не являющихся госслужащими,  не замещающих государственную должность, не осуществляющих трудовую деятельность в организациях с государственным участием указывать сведения о ранее выданных паспортах не требуется.")));
        }
    }
}

/*
 * Form block for a recipient name, reporting period and report date, with change tracking and fill
 * validation. Init must run first: it supplies the reference dataset and parent page, sets the
 * dates to the previous calendar year and fills the name and patronymic lists with male entries.
 * Edits set IsChanged, which revalidates the fields and raises OnChanged; while IsLoading is true,
 * date changes do not mark the form changed and IsGoodFill returns its cached result. Period edits
 * are checked for order and, if valid, announced through onChangePeriod and remembered as the
 * fallback for the next rejected edit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using SPO.DataSets;
using SPO.TitleList;
using SPO.Controls;
using SPO.DataClass;
using SPO.Main;

namespace SPO.TitleList
{
    /// <summary>
    /// Interaction logic for HelpAvailable.xaml
    /// </summary>
    public partial class HelpAvailable : UserControl
    {
        public HelpAvailable()
        {
            InitializeComponent();
            // The three name fields are registered for letters-only validation; the validator
            // instance itself is not stored.
            new CustomValidation(new List<CustomValidationItem> { 
                new CustomValidationItem(surname, CustomValidationType.OnlyChar),
                new CustomValidationItem(name, CustomValidationType.OnlyChar),
                new CustomValidationItem(patronymic, CustomValidationType.OnlyChar)
            }).InitItems();

            period_to.SetCheckDateToDay();
            period_from.SetCheckDateToDay();
            stateon.SetCheckDateToDay();
        }

        private SPO.DataSets.Sprs FDataSetSprs;
        private IParentPage ParentPage;

        public void Init(SPO.DataSets.Sprs ADataSetSprs, IParentPage AParentPage)
        {
            FDataSetSprs = ADataSetSprs;
            ParentPage = AParentPage;
            // По умолчанию отчетным периодом считается прошедший год
            SetDefaultStateOn();
            // Must come after FDataSetSprs is assigned, since SwitchNames returns early on a null
            // dataset.
            SwitchNames(true);
        }
        // Установить дату по умолчанию - отчетной считается дата 31.12 прошедшего года
        public void SetDefaultStateOn()
        {
            // If today is in year N, the period runs from January 1 to December 31 of N-1, and the
            // report date equals the period end.
            int year = DateTime.Today.Year - 1;
            period_from.SelectedDate = new DateTime(year, 1, 1);
            stateon.SelectedDate = period_to.SelectedDate = new DateTime(year, 12, 31);
        }
        private bool FIsChanged = false;
        public bool IsChanged
        {
            get
            {
                return FIsChanged;
            }
            // Only setting true revalidates and raises OnChanged; setting false just resets the
            // flag.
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
        private bool FIsLoading = true;
        public bool IsLoading
        {
            get { return FIsLoading; }
            // Leaving the loading state revalidates, though IsGoodFill keeps returning the cached
            // value until IsChanged is true.
            set { FIsLoading = value; if (!FIsLoading) IsGoodFill(); }
        }

        private double FoffsetLeft = 35;
        public double offsetLeft
        {
            get { return FoffsetLeft; }
            set
            {
                FoffsetLeft = value;
                // Each width setter also resizes its grid column in pixels, so the stored value
                // and the layout change together.
                column1.Width = new GridLength(FoffsetLeft, GridUnitType.Pixel);
            }
        }
        private double FFirstColumnWidth = 260;
        public double FirstColumnWidth
        {
            get { return FFirstColumnWidth; }
            set
            {
                FFirstColumnWidth = value;
                column2.Width = new GridLength(FFirstColumnWidth, GridUnitType.Pixel);
            }
        }
        /// <summary>
        /// A public delegate field rather than an event, so callers may replace or invoke it
        /// directly.
        /// </summary>
        public EventHandler<RoutedEventArgs> OnChanged;
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsChanged = true;
        }

        public EventHandler<OnChangePeriod> onChangePeriod;
        /// <summary>
        /// Last accepted period bounds, restored when a new edit puts the start after the end; both
        /// start as null.
        /// </summary>
        private DateTime? dt_period_from = null;
        private DateTime? dt_period_to = null;
        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // The report date picker skips the period check but still marks the form changed
            // below.
            if (sender == period_from || sender == period_to)
            {
                bool periodValid = true;
                if (period_from.SelectedDate != null)
                    if (period_to.SelectedDate != null)
                        if (period_from.SelectedDate > period_to.SelectedDate)
                        {
                            MessageBox.Show("Дата начала отчетного периода, не может быть больше даты окончания отчетного периода", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                            // Example: accepted period January 1 to December 31, and the user
                            // moves the start past December 31; both pickers revert to the
                            // accepted bounds and no onChangePeriod is raised.
                            period_from.SelectedDate = dt_period_from;
                            period_to.SelectedDate = dt_period_to;
                            periodValid = false;
                        }
                if (periodValid)
                {
                if (onChangePeriod != null)
                    onChangePeriod(this, new OnChangePeriod()
                    {
                        period_from = period_from.SelectedDate,
                        period_to = period_to.SelectedDate
                    });

                // The bounds are remembered only after listeners have been told, so the next
                // rejection reverts to this pair.
                dt_period_from = period_from.SelectedDate;
                dt_period_to = period_to.SelectedDate;

                }
            }

            // Date changes made while IsLoading is true, such as the defaults or values set
            // through Data, are not counted as edits.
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
        bool FIsGoodFill = true;
        /// <summary>
        /// Before loading ends or before any change, the result is the cached value, initially
        /// true, so an untouched form reports as well filled; otherwise all seven fields are
        /// checked and the result is cached.
        /// </summary>
        public bool IsGoodFill()
        {
            if (IsLoading)
                return FIsGoodFill;
            if (!IsChanged)
                return FIsGoodFill;

            bool goodfill =
                Check.CheckUIElementList(
                    new List<UIElement>(){
                        available_in,
                        period_from,
                        period_to,
                        surname,
                        name,
                        patronymic,
                        stateon
                    }
                );

            FIsGoodFill = goodfill;
            return goodfill;
        }


        public void onSwitchNames(object sender, SwitchNamesEventArgs e)
        {
            SwitchNames(e.ismale);
        }
        public void SwitchNames(bool IsMale)
        {
            // There is nothing to load before Init supplies the dataset.
            if (FDataSetSprs == null)
                return;
            name.Clear();

            // A row is kept only when its gender column is exactly male or female matching the
            // flag; any other gender value is skipped in both lists.
            foreach (DataRow row in FDataSetSprs.FIO_names2.Rows)
            {
                string str = row["gender"].ToString();
                if (IsMale && str == "male")
                    name.ItemsAdd(new ComboBoxItem() { Content = row["name"].ToString() });
                if (!IsMale && str == "female")
                    name.ItemsAdd(new ComboBoxItem() { Content = row["name"].ToString() });
            }

            patronymic.Clear();

            foreach (DataRow row in FDataSetSprs.FIO_patronymic2.Rows)
            {
                string str = row["gender"].ToString();
                if (IsMale && str == "male")
                    patronymic.ItemsAdd(new ComboBoxItem() { Content = row["name"].ToString() });
                if (!IsMale && str == "female")
                    patronymic.ItemsAdd(new ComboBoxItem() { Content = row["name"].ToString() });
            }

        }
        public HelpAvailableData Data
        {
            get
            {
                // Builds a new snapshot from the current control values on every read.
                return new HelpAvailableData()
                {
                    To = available_in.Text,
                    Period = new TermsData()
                    {
                        DateFrom = period_from.SelectedDate,
                        DateTo = period_to.SelectedDate
                    },
                    SecondName = surname.Text,
                    FirstName = name.Text,
                    ThirdName = patronymic.Text,
                    StateOn = stateon.SelectedDate
                };
            }

            set
            {
                // A null value leaves the controls untouched; a non-null value must carry a
                // Period, which is dereferenced without a check.
                if (value != null)
                {
                    available_in.Text = value.To;
                    period_from.SelectedDate = value.Period.DateFrom;
                    period_to.SelectedDate = value.Period.DateTo;
                    surname.Text = value.SecondName;
                    name.Text = value.FirstName;
                    patronymic.Text = value.ThirdName;
                    stateon.SelectedDate = value.StateOn;
                }
            }
        }

        private void Date_Info_Click(object sender, RoutedEventArgs e)
        {
            // The info handlers call ParentPage, so they rely on Init having set it.
            ParentPage.ShowInfoWin(string.Empty, "Отчетной датой для указания сведений об имуществе, принадлежащем на праве собственности, о вкладах в банках, ценных бумагах, об обязательствах имущественного характера является:\n•\tпервое число месяца, предшествующего месяцу подачи документов для замещения соответствующей должности – для граждан, представляющих сведения в связи с назначением на должность;\n•\tконец отчетного периода (то есть 31 декабря) – для лиц, замещающих должности и представляющих сведения на ежегодной основе.");
        }

        private void Period_Info_Click(object sender, RoutedEventArgs e)
        {
            ParentPage.ShowInfoWin(string.Empty, "Отчетным периодом для указания сведений о доходах и расходах является:\n•\tкалендарный год, предшествующий году подачи документов для замещения соответствующей должности – для граждан, представляющих сведения в связи с назначением на должность;\n•\tпериод с 1 января по 31 декабря – для лиц, замещающих должности и представляющих сведения на ежегодной основе.");
        }

        private void AboutThisProperty_Info_Click(object sender, RoutedEventArgs e)
        {
            string text = "Должны быть указаны собственные Ф.И.О. в дательном падеже.\nПример: Иванову Ивану Ивановичу";
            ParentPage.ShowInfoWin(string.Empty, text);
        }

        public void SetStateOn(DateTime dt)
        {
            // Overrides the report date chosen by SetDefaultStateOn or the Data setter.
            stateon.SelectedDate = dt;
        }
    }
}

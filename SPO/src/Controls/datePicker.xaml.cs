/*
 * Wraps a WPF DatePicker (DP_input) with two warning icons: I_err marks a required date that is
 * empty, and I_errDate carries a tooltip listing broken date rules. Callers switch rules on with
 * the SetCheckDateToXXX methods. These add a DateCheckMessage to Flags and store bounds in the
 * shared DateCheck, StartCheck and EndCheck. On each date change, CheckIsFill runs first and
 * resets both icons, then DateOnChanged checks every flag. Plain flags collect text that is shown
 * in a message box and clears the date, while Hint flags only fill the I_errDate tooltip.
 * Afterwards the control passes the change on to its subscribers.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using SPO.Main;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;

namespace SPO.Controls
{
    /// <summary>
    /// Логика взаимодействия для datePicker.xaml
    /// </summary>
    public partial class datePicker : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Tooltip text for both icons until a rule message replaces it; SetDefaultToolTipDate puts
        /// it back on I_errDate before each rule pass.
        /// </summary>
        private const String DefaultToolTip = "Поле должно быть заполнено";

        private const String TextDateMoreToday = "Указанная дата не может быть больше текущей";
        /// <summary>
        /// Format string taking the start and end of the period, both written with
        /// ToShortDateString in DateOnChanged.
        /// </summary>
        private const String TextDateRangePeriod = "Указанная дата может быть только с {0} по {1}";
        /// <summary>
        /// Format string taking DateCheck as a short date string.
        /// </summary>
        private const String TextDateFixDay = "Указанная дата не может быть больше даты: {0}";

        private const String TextHeaderError = "Ошибка при указании даты";
        /// <summary>
        /// Shared by CorrectFixDayHint and CorrectRangePeriodHint, which report the same text
        /// without naming the dates.
        /// </summary>
        private const String TextDateCorrectError = "Указанная дата не соответствует отчетному периоду. Убедитесь, что дата указана верно";

        //фильтр на минимально возможный возраст внесения человека в декларацию
        private const int ageFilter = 18;
        /// <summary>
        /// Separator argument given to AppendWith for every rule message: a semicolon followed by
        /// the platform line break.
        /// </summary>
        private String NewLineForCheck = String.Format(";{0}", Environment.NewLine);
        private const String TextAgeLess18YearErrror = "Возраст не должен составлять менее 18 лет. Убедитесь, что дата указана верно";
        /// <summary>
        /// Used when the birth date plus 18 years falls before DateCheck.
        /// </summary>
        private const String TextAgeMore18YearErrror = "Сведения о доходах, расходах, об имуществе и обязательствах имущественного характера представляются на ребенка, не достигшего совершеннолетия на отчетный период.\nУбедитесь, что дата рождения указана верно.";

        /// <summary>
        /// Тип собыития - выбор даты в дейтпикере
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> onSelectedDateChanged;

        /// <summary>
        /// Тип события - данные DatePicker изменились
        /// </summary>
        public event EventHandler<OnChangeDate> onChangedDate;

        /// <summary>
        /// Типо события - обработка PreviewTextInput
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public event TextCompositionEventHandler onPreviewTextInput;

        public datePicker()
        {
            InitializeComponent();
            // Starts I_err with the default text; the toolTip setter also falls back to it on
            // null.
            SetDefaultToolTip();
            // Flags is created only after InitializeComponent has run, so DateOnChanged checks it
            // for null; rules added later by the SetCheckDateToXXX methods go into this list.
            Flags = new List<DateCheckMessage>();
        }

        /// <summary>
        /// Текущая дата контрола
        /// </summary>
        public Nullable<DateTime> SelectedDate
        {
            get
            {
                return DP_input.SelectedDate;
            }
            set
            {
                // Writes to the inner picker; DateOnChanged uses this setter with null to clear a
                // rejected date.
                DP_input.SelectedDate = value;
            }
        }
        
        /// <summary>
        /// Обработка изменения выбранной даты в dataPickerWatermark
        /// </summary>
        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Order matters: CheckIsFill first sets both icons from the empty/filled state (hiding
            // I_errDate for a filled date), and only afterwards can DateOnChanged show I_errDate
            // with a fresh hint.
            CheckIsFill();
            DateOnChanged();
            // Subscribers are told only after validation, so if DateOnChanged rejected the date,
            // the value sent below is already null.
            if (onSelectedDateChanged != null) onSelectedDateChanged(this, e);
            // OnChangeDate carries SelectedDate as read at this point, not the value held in e.
            if (onChangedDate != null) onChangedDate(this, new OnChangeDate()
            {
                date = SelectedDate,
            });
        }

        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A disabled control is never flagged, because CheckIsFill hides both icons when
            // IsEnabled is false; on enabling, the date rules run again so their hint can come
            // back.
            CheckIsFill();
            if (this.IsEnabled) DateOnChanged();
        }

        /// <summary>
        /// Показывает или скрывает индикатор
        /// </summary>
        /// <param name="flag"></param>
        private void ShowHideImgErr(Boolean flag)
        {
            // I_err only reflects the empty-field state; the call below applies the same flag to
            // I_errDate and resizes the icon column.
            if (flag)
            {
                I_err.Visibility = Visibility.Visible;
            }
            else
            {
                I_err.Visibility = Visibility.Hidden;
            }
            ShowHideImgErrDate(flag);
        }

        /// <summary>
        /// Sets I_errDate visibility and keeps the icon column width in step: 0 px when both icons
        /// are hidden, 21 px when either shows. Because it reads I_err, ShowHideImgErr must set
        /// I_err before calling it.
        /// </summary>
        public void ShowHideImgErrDate(Boolean flag)
        {
            if (flag)
            {
                I_errDate.Visibility = Visibility.Visible;
            }
            else
            {
                I_errDate.Visibility = Visibility.Hidden;
            }
            if (!flag && I_err.Visibility == Visibility.Hidden)
            {
                ColErr.Width = new GridLength(0, GridUnitType.Pixel);
            }
            else
            {
                ColErr.Width = new GridLength(21, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Проверка заполнения поля на пустоту
        /// </summary>
        private void CheckIsFill()
        {
            // The empty check applies only to an enabled control with CheckOff false; otherwise
            // both icons are hidden. Hiding here also hides I_errDate, so an earlier rule hint
            // disappears until DateOnChanged runs again.
            if (this.IsEnabled && !CheckOff)
            {
                if (DP_input.SelectedDate.HasValue)
                {
                    ShowHideImgErr(false);
                }
                else
                {
                    ShowHideImgErr(true);
                }
            }
            else
            {
                ShowHideImgErr(false);
            }
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Forwards the raw text input with the inner sender, not this control, so subscribers
            // see the original source.
            if (onPreviewTextInput != null) onPreviewTextInput(sender, e);
        }

        /// <summary>
        /// Свойство - всплывающая подсказка, меняется ToolTip у иконки с ошибкой
        /// </summary>
        public Object toolTip
        {
            get
            {
                return I_err.ToolTip;
            }
            set
            {
                // Null restores the default text instead of leaving the icon without a tooltip.
                if (value == null)
                {
                    SetDefaultToolTip();
                }
                else
                {
                    I_err.ToolTip = value;
                }
            }
        }

        /// <summary>
        /// Установить на иконке ошибки текст, стоящий по умолчанию
        /// </summary>
        private void SetDefaultToolTip()
        {
            I_err.ToolTip = DefaultToolTip;
        }

        /// <summary>
        /// Called at the start of every DateOnChanged pass so an old rule message is not left on
        /// I_errDate.
        /// </summary>
        private void SetDefaultToolTipDate()
        {
            I_errDate.ToolTip = DefaultToolTip;
        }

        /// <summary>
        /// Свойство, по которому определяется видна ли иконка, указывающая на ошибку, или нет
        /// </summary>
        private Boolean IsShowErr
        {
            get
            {
                // Reads only I_err, so a visible I_errDate alone does not count here; IsShowError
                // checks both.
                return I_err.Visibility == Visibility.Visible;
            }
        }

        /// <summary>
        /// Свойство, показывающее, нужно ли показывать ошибку или не нужно
        /// </summary>
        public Boolean ShowErr
        {
            get { return IsShowErr; }
            set
            {
                // True forces both icons visible whatever the date is; false does not just hide
                // them but reruns CheckIsFill, so an empty required field stays flagged.
                if (value)
                {
                    ShowHideImgErr(true);
                }
                else
                {
                    CheckIsFill();
                }
            }
        }

        /// <summary>
        /// Свойство, по которому определяется проверять заполненность в текущем поле или невыполнять проверку
        /// </summary>
        public Boolean CheckOff { get; set; }

        /// <summary>
        /// Обрабоотка загрузки формы, на форме сразу нужно убирать ошибку, если ее свойство CheckOff устновлено в true
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // With CheckOff set, icons shown by checks made before loading are hidden; with
            // CheckOff false the current state is kept.
            if (CheckOff)
            {
                ShowHideImgErr(false);
            }
        }

        /// <summary>
        /// Ативна ли подсказка
        /// </summary>
        public Boolean IsShowError
        {
            get
            {
                // False whenever CheckOff is set or the control is disabled, even if an icon is
                // still visible; otherwise true when either icon shows.
                return ((!CheckOff) && (IsEnabled) && (I_errDate.Visibility==Visibility.Visible || I_err.Visibility == Visibility.Visible));
            }
        }

        /// <summary>
        /// Установить параметры утной даты
        /// </summary>
        public void SetCheckDateToDay()
        {
            // Each rule appears at most once in Flags; calling the setter again changes nothing.
            if (!Flags.Contains(DateCheckMessage.MoreToDay))
            {
                Flags.Add(DateCheckMessage.MoreToDay);
            }
        }

        public void SetCheckDateToDayToHint()
        {
            if (!Flags.Contains(DateCheckMessage.MoreToDayHint))
            {
                Flags.Add(DateCheckMessage.MoreToDayHint);
            }
        }

        /// <summary>
        /// Устновить параметры для проверки входящей даты на попадание в действующий период
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public void SetCheckDateToPeriod(DateTime start, DateTime end)
        {
            // StartCheck and EndCheck are shared by RangePeriod, RangePeriodHint and
            // CorrectRangePeriodHint, so bounds set for one rule apply to all of them.
            // DateOnChanged ignores the bounds unless start is strictly earlier than end.
            StartCheck = start;
            EndCheck = end;
            // Calling again with new bounds updates the dates but does not add the flag a second
            // time.
            if (!Flags.Contains(DateCheckMessage.RangePeriod))
            {
                Flags.Add(DateCheckMessage.RangePeriod);
            }
        }

        public void SetCheckDateToPeriodToHint(DateTime start, DateTime end)
        {
            StartCheck = start;
            EndCheck = end;
            if (!Flags.Contains(DateCheckMessage.RangePeriodHint))
            {
                Flags.Add(DateCheckMessage.RangePeriodHint);
            }
        }

        /// <summary>
        /// Установить даты, по которым выполнять проверку входящей даты соот-ию классу DateChecKMessage
        /// </summary>
        /// <param name="date"></param>
        public void SetCheckDateToFixDate(DateTime date)
        {
            // DateCheck is one value shared by FixDay, FixDayHint, CorrectFixDayHint and
            // AgeMore18YearToFixDayHint; whichever setter runs last sets it for all of them.
            DateCheck = date;
            if (!Flags.Contains(DateCheckMessage.FixDay))
            {
                Flags.Add(DateCheckMessage.FixDay);
            }
        }

        public void SetCheckDateToFixDateToHint(DateTime date)
        {
            DateCheck = date;
            if (!Flags.Contains(DateCheckMessage.FixDayHint))
            {
                Flags.Add(DateCheckMessage.FixDayHint);
            }
        }

        public void SetCheckDateToCorrectFixDateToHint(DateTime date)
        {
            DateCheck = date;
            if (!Flags.Contains(DateCheckMessage.CorrectFixDayHint))
            {
                Flags.Add(DateCheckMessage.CorrectFixDayHint);
            }
        }

        public void SetCheckDateToCorrectRangePeriodHint(DateTime start, DateTime end)
        {
            StartCheck = start;
            EndCheck = end;
            if (!Flags.Contains(DateCheckMessage.CorrectRangePeriodHint))
            {
                Flags.Add(DateCheckMessage.CorrectRangePeriodHint);
            }
        }

        /// <summary>
        /// возраст не может быть менее 18 лет
        /// </summary>
        public void SetCheckDateToAgeLess18YearToFixDayHint()
        {
            // Needs no stored date, because DateOnChanged compares against the current moment.
            if (!Flags.Contains(DateCheckMessage.AgeLess18YearToFixDayHint))
            {
                Flags.Add(DateCheckMessage.AgeLess18YearToFixDayHint);
            }
        }

        /// <summary>
        /// ребенок не должен достигнуть 18 лет к указанной дате
        /// </summary>
        public void SetCheckDateToAgeMore18YearToFixDayHint(Nullable<DateTime> date)
        {
            // A null date is stored as given, and DateOnChanged then skips this rule while
            // DateCheck stays null.
            DateCheck = date;
            if (!Flags.Contains(DateCheckMessage.AgeMore18YearToFixDayHint))
            {
                Flags.Add(DateCheckMessage.AgeMore18YearToFixDayHint);
            }
        }

        /// <summary>
        /// Флаг, согласно которому выполняется проверка на все действия или нет. Устанавливается путем вызова одного из методов SetCheckDateToXXX
        /// </summary>
        private List<DateCheckMessage> Flags
        {
            get;
            set;
        }
        
        /// <summary>
        /// Дата для проверки входит ли валидируемая дата в какую-то конеретную дату
        /// </summary>
        private Nullable<DateTime> DateCheck
        {
            get;
            set;
        }

        /// <summary>
        /// Начало периода для проверки входит ли валидируемая дата в этот период
        /// </summary>
        private Nullable<DateTime> StartCheck
        {
            get;
            set;
        }

        /// <summary>
        /// Конец периода для проверки входит ли валидируемая дата в период
        /// </summary>
        private Nullable<DateTime> EndCheck
        {
            get;
            set;
        }
        
        /// <summary>
        /// Метод, в котором конкретного при была выбрана из DatePicker, в зависимости от того какие свойства двета выполняются функции валидации
        /// </summary>
        private void DateOnChanged()
        {
            // Resets the hint text first; the visibility of I_errDate is not reset here but by
            // CheckIsFill beforehand.
            SetDefaultToolTipDate();
            // An empty date runs no rule; emptiness is handled by CheckIsFill.
            if (SelectedDate.HasValue)
            {
                // Two collectors: messages in TextDateOnChanged reject the date, while those in
                // TextDateOnChangedHint only go to the tooltip.
                StringBuilder TextDateOnChanged = new StringBuilder();
                StringBuilder TextDateOnChangedHint = new StringBuilder();
                if (Flags != null)
                {
                    // Flags is walked in the order the rules were added, which is the order their
                    // messages appear.
                    foreach (var item in Flags) 
                    {
                        if (item == DateCheckMessage.MoreToDay || item == DateCheckMessage.MoreToDayHint)
                        {
                            // Compares with DateTime.Now including the time of day, so a date at
                            // midnight today passes and any later day fails.
                            if (SelectedDate.Value > DateTime.Now)
                            {
                                if (item == DateCheckMessage.MoreToDay)
                                {
                                    TextDateOnChanged.AppendWith(TextDateMoreToday, NewLineForCheck);
                                }
                                else
                                {
                                    TextDateOnChangedHint.AppendWith(TextDateMoreToday, NewLineForCheck);
                                }
                            }
                        }
                        if (item == DateCheckMessage.RangePeriod || item == DateCheckMessage.RangePeriodHint)
                        {
                            if (StartCheck != null && EndCheck != null)
                            {
                                // Equal or reversed bounds turn the check off. The bounds are
                                // inclusive: with a period from the first to the last day of a
                                // year, both of those days pass and the day after the end fails.
                                if (StartCheck.Value < EndCheck.Value)
                                {
                                    if (StartCheck.Value > SelectedDate.Value || EndCheck.Value < SelectedDate.Value)
                                    {
                                        if (item == DateCheckMessage.RangePeriod)
                                        {
                                            TextDateOnChanged.AppendWith(String.Format(TextDateRangePeriod, StartCheck.Value.ToShortDateString(), EndCheck.Value.ToShortDateString()), NewLineForCheck);
                                        }
                                        else
                                        {
                                            TextDateOnChangedHint.AppendWith(String.Format(TextDateRangePeriod, StartCheck.Value.ToShortDateString(), EndCheck.Value.ToShortDateString()), NewLineForCheck);
                                        }
                                    }
                                }
                            }
                        }
                        if (item == DateCheckMessage.FixDay || item == DateCheckMessage.FixDayHint)
                        {
                            if (DateCheck != null)
                            {
                                // Only a date after DateCheck fails; the same day passes.
                                if (DateCheck.Value < SelectedDate.Value)
                                {
                                    if (item == DateCheckMessage.FixDay)
                                    {
                                        TextDateOnChanged.AppendWith(String.Format(TextDateFixDay, DateCheck.Value.ToShortDateString()), NewLineForCheck);
                                    }
                                    else
                                    {
                                        TextDateOnChangedHint.AppendWith(String.Format(TextDateFixDay, DateCheck.Value.ToShortDateString()), NewLineForCheck);
                                    }
                                }
                            }
                        }
                        if (item == DateCheckMessage.CorrectFixDayHint)
                        {
                            if (DateCheck != null)
                            {
                                if (DateCheck.Value < SelectedDate.Value)
                                {
                                    // Same comparison as FixDay, but with a fixed text that does
                                    // not show the date.
                                    TextDateOnChangedHint.AppendWith(TextDateCorrectError, NewLineForCheck);
                                }
                            }
                        }
                        if (item == DateCheckMessage.CorrectRangePeriodHint)
                        {
                            if (StartCheck != null && EndCheck != null)
                            {
                                if (StartCheck.Value < EndCheck.Value)
                                {
                                    if (StartCheck.Value > SelectedDate.Value || EndCheck.Value < SelectedDate.Value)
                                    {
                                        TextDateOnChangedHint.AppendWith(TextDateCorrectError, NewLineForCheck);
                                    }
                                }
                            }
                        }
                        if (item == DateCheckMessage.AgeLess18YearToFixDayHint)
                        {
                            // AddYears keeps the day and month, moving 29 February to 28 February
                            // in a non-leap year.
                            DateTime eighteenthBirthday = SelectedDate.Value.AddYears(ageFilter);
                            // Example: a birth date 17 years ago gives an eighteenth birthday one
                            // year ahead, which is later than now, so the hint is added; a birth
                            // date 19 years ago gives one a year past, so nothing is added.
                            if (eighteenthBirthday > DateTime.Now)
                                TextDateOnChangedHint.AppendWith(TextAgeLess18YearErrror, NewLineForCheck);
                        }
                        if (item == DateCheckMessage.AgeMore18YearToFixDayHint)
                        {
                            DateTime eighteenthBirthday = SelectedDate.Value.AddYears(ageFilter);
                            // Adds the hint when the person turned 18 strictly before DateCheck;
                            // turning 18 on that day or later passes.
                            if (DateCheck != null)
                                if (eighteenthBirthday < DateCheck)
                                    TextDateOnChangedHint.AppendWith(TextAgeMore18YearErrror, NewLineForCheck);
                        }
                    }
                }
               
                // Any blocking message wins. The user sees it in a modal box, the text and date
                // are cleared, the calendar returns to the current month, and the hint text is
                // dropped so I_errDate stays as CheckIsFill left it.
                if (TextDateOnChanged.Length > 0)
                {
                    MessageBox.Show(TextDateOnChanged.ToString(), TextHeaderError, MessageBoxButton.OK, MessageBoxImage.Error);
                    DP_input.Text = String.Empty;
                    SelectedDate = null;
                    DP_input.DisplayDate = DateTime.Now;
                    TextDateOnChangedHint.Clear();
                }
                // Hints reach the tooltip only when no blocking message was found, because the
                // hint builder is cleared otherwise.
                if (TextDateOnChangedHint.Length > 0)
                {
                    I_errDate.ToolTip = TextDateOnChangedHint.ToString();
                    ShowHideImgErrDate(true);
                }
            }
        }

        /// <summary>
        /// расчет возраста
        /// </summary>
        /// <param name="bday">дата рождения</param>
        /// <returns></returns>
        private int CalcAge(DateTime bday)
        {
            // Age in whole years: the year difference, minus one when this year's birthday is
            // still ahead. Example: with a year difference of 30 and the birthday later this year,
            // today minus 30 years is earlier than the birth date, so 29 is returned.
            DateTime today = DateTime.Now;
            int age = today.Year - bday.Year;
            if (bday > today.AddYears(-age)) age = age - 1;
            return age;
        }
    }
}

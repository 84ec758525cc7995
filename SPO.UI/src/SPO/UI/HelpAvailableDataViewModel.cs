/*
 * Backs the heading part of a statement form: where it is submitted, the reporting period, the
 * owner's surname, first name and patronymic, and the as-of date. Each edit is written into the
 * wrapped HelpAvailableData and then revalidated. The surname and patronymic boxes suggest entries
 * from reference lists, picked by the Sex flag of the PersonalInfoViewModel passed in. A find
 * command starts a 1500 ms one-shot timer, and its elapsed handler filters the list on a
 * background task and opens a drop-down. When that view model raises OnChangeSex, the names are
 * swapped with ones remembered per sex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SPO.Core;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using System.Timers;
using SPO.Model;

namespace SPO.UI
{
    public class HelpAvailableDataViewModel : ViewModelBaseGeneric<HelpAvailableData>
    {
        #region Fields

        /// <summary>
        /// One-shot timers (AutoReset false) that delay the surname and patronymic searches by 1500
        /// ms after the find commands run.
        /// </summary>
        private Timer secondNameTimer;
        private Timer thirdNameTimer;
        /// <summary>
        /// Supplies the Sex flag that selects male or female suggestion lists and raises the
        /// OnChangeSex event handled below.
        /// </summary>
        private PersonalInfoViewModel personalInfoViewModel;

        #endregion Fields

        #region constructors

        /// <summary>
        /// Both data arguments are required, and a null for either throws ArgumentNullException
        /// before any state is set. InitializeCheckErrors runs last, so validation is wired only
        /// after the collections, commands and timers exist.
        /// </summary>
        public HelpAvailableDataViewModel(String header, HelpAvailableData helpAvailableData,
            PersonalInfoViewModel personalInfoViewModel)
            : base(helpAvailableData, null)
        {
            if (helpAvailableData == null)
            {
                throw new ArgumentNullException("HelpAvailableDataViewModel.HelpAvailableData not to be null");
            }

            if (personalInfoViewModel== null)
            {
                throw new ArgumentNullException("HelpAvailableDataViewModel.PersonalInfoViewModel not to be null");
            }

            IsEnabledSearchFunctionSecondName = true;
            IsEnabledSearchFunctionThirdName = true;

            Title = header;

            this.personalInfoViewModel = personalInfoViewModel;
            this.personalInfoViewModel.OnChangeSex += new EventHandler<EventArgs>(OnChangeSexHandler);

            // Start with the unfiltered list for the current sex, so the drop-downs have items
            // before any text is typed.
            SecondNamesCollection = GetSelectedSecondNameCollection();
            ThirdNameCollection = GetSelectedThirdNameCollection();

            textFindSecondNamesCommand = new RelayCommand(OnTextFindSecondNamesCommand);
            // The find command only restarts this timer; the search itself runs in
            // secondNameTimerElapsed once the interval passes, and AutoReset false makes it fire
            // once per start.
            secondNameTimer = new Timer(1500);
            secondNameTimer.Elapsed += secondNameTimerElapsed;
            secondNameTimer.AutoReset = false;

            textFindThirdNamesCommand = new RelayCommand(OnTextFindThirdNamesCommand);
            thirdNameTimer = new Timer(1500);
            thirdNameTimer.Elapsed += thirdNameTimerElapsed;
            thirdNameTimer.AutoReset = false;

            InitializeCheckErrors();
        }

        #endregion constructors

        #region IDataErrorInfo memebers

        /// <summary>
        /// Links data property names to the view-model properties that show their errors, as
        /// "DataName@ViewName" pairs; for example "To@WhereTo" ties Item.To to WhereTo and its
        /// IsShowError and ErrorMessage members. The lists are cleared first, so calling this again
        /// adds no duplicates.
        /// </summary>
        public override void InitializeCheckErrors()
        {
            Item.NotifiedView = this;
            Item.DataVSViewProps.Clear();

            Item.DataVSViewProps.Add("To@WhereTo");
            Item.DataVSViewProps.Add("FirstName@FirstName");
            Item.DataVSViewProps.Add("SecondName@SecondName");
            Item.DataVSViewProps.Add("ThirdName@ThirdName");
            Item.DataVSViewProps.Add("StateOn@StateOn");

            // Period is a separate data object with its own notified view and pair list, so its
            // dates are registered on it rather than on Item.
            Item.Period.NotifiedView = this;
            Item.Period.DataVSViewProps.Clear();

            Item.Period.DataVSViewProps.Add("DateFrom@PeriodFrom");
            Item.Period.DataVSViewProps.Add("DateTo@PeriodTo");
        }

        #endregion IDataErrorInfo memebers

        #region handlers collections memebers

        /// <summary>
        /// Swaps the owner's names between two per-sex memories. The current names are saved into
        /// the slots opposite to the present Sex value (Male when Sex is false, Female when true),
        /// and the slots matching Sex are restored. This fits a Sex that already holds the new
        /// value. Example: when Sex turns true, the names typed under false go to the Female slots
        /// and the Male slots come back; switching again restores the typed names. The slots start
        /// empty, so the first switch clears the fields.
        /// </summary>
        private void OnChangeSexHandler(object sender, EventArgs e)
        {
            if (!personalInfoViewModel.Sex)
            {
                MemorySecondNameMale = SecondName;
                MemoryThirdNameMale = ThirdName;
                MemoryFirstNameMale = FirstName;
            }
            else
            {
                MemorySecondNameFemale = SecondName;
                MemoryThirdNameFemale = ThirdName;
                MemoryFirstNameFemale = FirstName;
            }

            // The suggestion lists are reloaded for the new sex before the names are restored.
            // Both search flags stay off while the setters rewrite the fields and are turned back
            // on only afterwards.
            SecondNamesCollection = GetSelectedSecondNameCollection();
            ThirdNameCollection = GetSelectedThirdNameCollection();
            IsEnabledSearchFunctionSecondName = false;
            IsEnabledSearchFunctionThirdName = false;

            if (personalInfoViewModel.Sex)
            {
                SecondName = MemorySecondNameMale;
                ThirdName = MemoryThirdNameMale;
                FirstName = MemoryFirstNameMale;
            }
            else
            {
                SecondName = MemorySecondNameFemale;
                ThirdName = MemoryThirdNameFemale;
                FirstName = MemoryFirstNameFemale;
            }

            IsEnabledSearchFunctionSecondName = true;
            IsEnabledSearchFunctionThirdName = true;
        }

        #endregion handlers collections memebers

        #region WhereTo_Property

        /// <summary>
        /// The Header and Descriptions properties return fixed caption text for the view's labels.
        /// </summary>
        public String DescriptionsWhereTo
        {
            get
            { return "Кадровое подразделение федерального государственного органа, иного органа или организации"; }
        }

        /// <summary>
        /// Reads as an empty string when Item.To is null; each write validates and marks the data
        /// modified.
        /// </summary>
        public String WhereTo
        {
            get { return Item.To ?? String.Empty; }
            set
            {
                Item.To = value; NotifyPropertyChanged("WhereTo"); Validate(); SetIsModifedTrue();
            }
        }

        /// <summary>
        /// True only when validation classed Item.To as Unfilled.
        /// </summary>
        public Boolean IsShowErrorUnfilledWhereTo
        {
            get { return Item.To_errorType == ErrorType.Unfilled; }
        }

        public String ErrorMessageWhereTo
        {
            get { return Item.To_errorMessage; }
        }

        public String HeaderWhereTo
        {
            get { return "Справка представляется в"; }
        }

        #endregion WhereTo_Property

        #region Period_Property

        /// <summary>
        /// Rejects a start date later than the current end date. The message is shown and Item
        /// keeps its old date, but PropertyChanged is still raised so the bound control rereads the
        /// stored value. Example: with the end at 31.03, a start of 01.04 is refused, while 31.03
        /// itself is accepted because only a strictly later start fails. A null start, or any start
        /// while the end is null, is accepted, and setting the same value does nothing.
        /// </summary>
        public DateTime? PeriodFrom
        {
            get { return Item.Period.DateFrom; }
            set
            {
                if (Item.Period.DateFrom != value)
                {
                    if ((Item.Period.DateTo != null) && (Item.Period.DateTo < value))
                    {
                        Message.Show("Дата начала отчетного периода, не может быть больше даты окончания отчетного периода", "Ошибка");
                    }
                    else
                    {
                        Item.Period.DateFrom = value;
                        Validate();
                        SetIsModifedTrue();
                    }
                    NotifyPropertyChanged("PeriodFrom");
                }
            }
        }

        /// <summary>
        /// Unfilled and NotValid are separate flags, so the view can tell an empty date from an
        /// invalid one.
        /// </summary>
        public Boolean IsShowErrorUnfilledPeriodFrom
        {
            get { return Item.Period.DateFrom_errorType == ErrorType.Unfilled; }
        }

        public Boolean IsShowErrorDateValidPeriodFrom
        {
            get { return Item.Period.DateFrom_errorType == ErrorType.NotValid; }
        }

        public String ErrorMessagePeriodFrom
        {
            get { return Item.Period.DateFrom_errorMessage; }
        }

        #endregion Period_Property

        #region PeriodTo Property memebers

        /// <summary>
        /// Mirrors PeriodFrom: an end earlier than the current start is refused with the same
        /// message and the old date is announced again; equal dates and null pass.
        /// </summary>
        public DateTime? PeriodTo
        {
            get { return Item.Period.DateTo; }
            set
            {
                if (Item.Period.DateTo != value)
                {
                    if ((Item.Period.DateFrom != null) && (Item.Period.DateFrom > value))
                    {
                        Message.Show("Дата начала отчетного периода, не может быть больше даты окончания отчетного периода", "Ошибка");
                    }
                    else
                    {
                        Item.Period.DateTo = value;
                        Validate();
                        SetIsModifedTrue();
                    }
                    NotifyPropertyChanged("PeriodTo");
                }
            }
        }

        public Boolean IsShowErrorUnfilledPeriodTo
        {
            get { return Item.Period.DateTo_errorType == ErrorType.Unfilled; }
        }

        public Boolean IsShowErrorDateValidPeriodTo
        {
            get { return Item.Period.DateTo_errorType == ErrorType.NotValid; }
        }

        public String ErrorMessagePeriodTo
        {
            get { return Item.Period.DateTo_errorMessage; }
        }

        #endregion PeriodTo Property memebers

        #region HeaderPeriod Property memebers

        public String HeaderPeriod
        {
            get
            { return "Сведения о доходах, расходах за отчетный период"; }
        }
        public String HeaderPeriod2
        {
            get
            { return "об имуществе, принадлежащем"; }
        }

        public String DescriptionsPeriod
        {
            get
            { return String.Empty; }
        }

        #endregion HeaderPeriod Property memebers

        #region FirstName Property memebers

        /// <summary>
        /// Stores the value with its first letter upper-cased by TextBoxWatermark.FirstSymbolUpper,
        /// so the getter may return a different case than was typed. It sets IsModifed directly
        /// rather than through SetIsModifedTrue.
        /// </summary>
        public String FirstName
        {
            get { return Item.FirstName ?? String.Empty; }
            set
            {
                Item.FirstName = TextBoxWatermark.FirstSymbolUpper(value); NotifyPropertyChanged("FirstName"); Validate(); IsModifed = true;
            }
        }

        public Boolean IsShowErrorUnfilledFirstName
        {
            get { return Item.FirstName_errorType == ErrorType.Unfilled; }
        }

        public String ErrorMessageFirstName
        {
            get { return Item.FirstName_errorMessage; }
        }

        public String HeaderFirstName
        {
            get { return "Имя"; }
        }

        #endregion FirstName Property memebers

        #region SecondName, ThirdName they memberss

        /// <summary>
        /// Suggestion list for the surname box, replaced whole either by the sex-based list or by a
        /// filtered search result.
        /// </summary>
        public IEnumerable<Item3PropString> SecondNamesCollection
        {
            get { return secondNamesCollection; }
            set
            {
                secondNamesCollection = value;
                NotifyPropertyChanged("SecondNamesCollection");
            }
        }

        private IEnumerable<Item3PropString> secondNamesCollection;
        public RelayCommand textFindSecondNamesCommand;
        public RelayCommand TextFindSecondNamesCommand
        {
            get { return textFindSecondNamesCommand; }
        }
        /// <summary>
        /// Stop then Start restarts the 1500 ms wait, so a quick run of calls yields one search
        /// 1500 ms after the last call.
        /// </summary>
        private void OnTextFindSecondNamesCommand()
        {
            secondNameTimer.Stop();
            secondNameTimer.Start();
        }

        /// <summary>
        /// Runs on a timer thread and filters the sex-based surname list by the current SecondName
        /// text on a background task. The continuation writes the field directly and raises
        /// SecondNamesCollection itself. It opens the drop-down only when at least one match came
        /// back; an empty or null result leaves the drop-down state as it was.
        /// </summary>
        private void secondNameTimerElapsed(Object sender, ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() => FuncDirs.FindFiltredText(GetSelectedSecondNameCollection(), SecondName)).ContinueWith((t) =>
                {
                    secondNamesCollection = t.Result;
                    NotifyPropertyChanged("SecondNamesCollection");
                    if ((secondNamesCollection != null) && (secondNamesCollection.Count() > 0)) IsShowDropDownSecondName = true;
                });
        }

        /// <summary>
        /// The change is announced only when the value actually differs; nothing in this class sets
        /// it back to false.
        /// </summary>
        public Boolean IsShowDropDownSecondName
        {
            get { return isShowDropDownSecondName; }
            set
            {
                if (isShowDropDownSecondName != value)
                {
                    isShowDropDownSecondName = value;
                    NotifyPropertyChanged("IsShowDropDownSecondName");
                }
            }
        }

        private Boolean isShowDropDownSecondName;

        /// <summary>
        /// Uses the same first-letter upper-casing as FirstName, and each write validates and marks
        /// the data modified. Writing here does not start a search; only the find command does.
        /// </summary>
        public String SecondName
        {
            get { return Item.SecondName ?? String.Empty; }
            set
            {
                Item.SecondName = TextBoxWatermark.FirstSymbolUpper(value); NotifyPropertyChanged("SecondName"); Validate(); SetIsModifedTrue();
            }
        }

        public Boolean IsShowErrorUnfilledSecondName
        {
            get { return Item.SecondName_errorType == ErrorType.Unfilled; }
        }

        public String ErrorMessageSecondName
        {
            get { return Item.SecondName_errorMessage; }
        }

        public String HeaderSecondName
        {
            get { return "Фамилия"; }
        }

        /// <summary>
        /// Same handling as SecondName, applied to the patronymic.
        /// </summary>
        public String ThirdName
        {
            get { return Item.ThirdName ?? String.Empty; }
            set
            {
                Item.ThirdName = TextBoxWatermark.FirstSymbolUpper(value); NotifyPropertyChanged("ThirdName"); Validate(); SetIsModifedTrue();
            }
        }

        public Boolean IsShowErrorUnfilledThirdName
        {
            get { return Item.ThirdName_errorType == ErrorType.Unfilled; }
        }

        public String ErrorMessageThirdName
        {
            get { return Item.ThirdName_errorMessage; }
        }

        public String HeaderThirdName
        {
            get { return "Отчество"; }
        }

        /// <summary>
        /// Suggestion list for the patronymic box, replaced by the sex-based list or by a filtered
        /// search result.
        /// </summary>
        public IEnumerable<Item3PropString> ThirdNameCollection
        {
            get { return thirdNameCollection; }
            set
            {
                thirdNameCollection = value; NotifyPropertyChanged("ThirdNameCollection");
            }
        }

        private IEnumerable<Item3PropString> thirdNameCollection;
        public RelayCommand textFindThirdNamesCommand;
        public RelayCommand TextFindThirdNamesCommand
        {
            get { return textFindThirdNamesCommand; }
        }
        /// <summary>
        /// Same flow as secondNameTimerElapsed, filtering the sex-based patronymic list by
        /// ThirdName.
        /// </summary>
        private void thirdNameTimerElapsed(Object sender, ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() => FuncDirs.FindFiltredText(GetSelectedThirdNameCollection(), ThirdName)).ContinueWith((t) =>
                {
                    thirdNameCollection = t.Result;
                    NotifyPropertyChanged("ThirdNameCollection");
                    if ((thirdNameCollection != null) && (thirdNameCollection.Count() > 0)) IsShowDropDownThirdName = true;
                });
        }
        /// <summary>
        /// Starts the patronymic timer; with AutoReset false it fires once, 1500 ms after being
        /// started.
        /// </summary>
        private void OnTextFindThirdNamesCommand()
        {
            thirdNameTimer.Start();
        }

        public Boolean IsShowDropDownThirdName
        {
            get { return isShowDropDownThirdName; }
            set
            {
                if (isShowDropDownThirdName != value)
                {
                    isShowDropDownThirdName = value;
                    NotifyPropertyChanged("IsShowDropDownThirdName");
                }
            }
        }

        private Boolean isShowDropDownThirdName;

        public String DescriptionsName
        {
            get { return "Владелец имущества (должны быть указаны Ф.И.О. в дательном падеже, например: Иванову Ивану Ивановичу)"; }
        }

        #endregion SecondName, ThirdName they memberss

        #region StateOn Property memebers

        /// <summary>
        /// Unlike the period dates, this makes no range check; any value, null included, is stored
        /// and left to Validate.
        /// </summary>
        public DateTime? StateOn
        {
            get { return Item.StateOn; }
            set
            {
                Item.StateOn = value; NotifyPropertyChanged("StateOn"); Validate(); SetIsModifedTrue();
            }
        }

        public Boolean IsShowErrorUnfilledStateOn
        {
            get { return Item.StateOn_errorType == ErrorType.Unfilled; }
        }

        public Boolean IsShowErrorDateValidStateOn
        {
            get { return Item.StateOn_errorType == ErrorType.NotValid; }
        }

        public String ErrorMessageStateOn
        {
            get { return Item.StateOn_errorMessage; }
        }

        public String HeaderStateOn
        {
            get
            { return "на праве собственности, о вкладах в банках, ценных бумагах, об обязательствах имущественного характера по состоянию на"; }
        }

        public String DescriptionsStateOn
        {
            get
            { return String.Empty; }
        }

        #endregion StateOn Property memebers

        #region  IsEnabledSearchFunction

        /// <summary>
        /// Plain flags that raise a notification on every set, even when the value is unchanged;
        /// OnChangeSexHandler turns them off and on around its name swap.
        /// </summary>
        public Boolean IsEnabledSearchFunctionSecondName
        {
            get { return isEnabledSearchFunctionSecondName; }
            set { isEnabledSearchFunctionSecondName = value; NotifyPropertyChanged("IsEnabledSearchFunctionSecondName"); }
        }

        public Boolean IsEnabledSearchFunctionThirdName
        {
            get { return isEnabledSearchFunctionThirdName; }
            set { isEnabledSearchFunctionThirdName = value; NotifyPropertyChanged("IsEnabledSearchFunctionThirdName"); }
        }

        private Boolean isEnabledSearchFunctionSecondName;
        private Boolean isEnabledSearchFunctionThirdName;

        #endregion IsEnabledSearchFunction

        #region Memory PropertyDate Collections memebers

        /// <summary>
        /// Names remembered per sex by OnChangeSexHandler. They start as empty strings, so
        /// restoring a sex not yet visited clears the fields.
        /// </summary>
        private String MemoryFirstNameMale = String.Empty;
        private String MemoryFirstNameFemale = String.Empty;
        private String MemorySecondNameMale = String.Empty;
        private String MemorySecondNameFemale = String.Empty;
        private String MemoryThirdNameMale = String.Empty;
        private String MemoryThirdNameFemale = String.Empty;

        #endregion Memory PropertyDate Collections memebers

        #region IsExpanded Property

        /// <summary>
        /// Public auto-property that holds the state; writing it directly skips the IsExpanded
        /// notification.
        /// </summary>
        public Boolean isExpanded { get; set; }
	    public Boolean IsExpanded {
	        get { return isExpanded; }
	        set {
	            isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
	        }
	    }
               
        #endregion IsExpanded Property

        #region Utils

        /// <summary>
        /// Picks the male rows of FIO_names2 when Sex is true and the female rows otherwise. Sex is
        /// read when this runs, but the Where is deferred, so the rows are filtered again each time
        /// the result is enumerated.
        /// </summary>
        private IEnumerable<Item3PropString> GetSelectedSecondNameCollection()
        {
            if (personalInfoViewModel.Sex)
                return Globals.DataSetSprs.FIO_names2.Where(p => p.Gender == "male");
            else
                return Globals.DataSetSprs.FIO_names2.Where(p => p.Gender == "female");
        }

        /// <summary>
        /// Applies the same sex-based choice to FIO_patronymic2.
        /// </summary>
        private IEnumerable<Item3PropString> GetSelectedThirdNameCollection()
        {
            if (personalInfoViewModel.Sex)
                return Globals.DataSetSprs.FIO_patronymic2.Where(p => p.Gender == "male");
            else
                return Globals.DataSetSprs.FIO_patronymic2.Where(p => p.Gender == "female");
        }

        #endregion Utils
    }
}

/*
 * Shows the recent-files list read from the XML at ParentWin.RecentFile, filtered by form code and
 * report year, and opens form pages either blank from the four buttons or loaded from a chosen
 * file. Reading the list goes through GetRecentItem, which backfills missing report_date and
 * type_spr elements by loading each file and then saves the XML. Once a form page is open,
 * formPage and onSave point at it, and saving, printing and closing are forwarded to it, while the
 * info-window calls and the modified flag go to ParentWin. Page_Loaded fills the list before the
 * year choices, and each combo-box change rebuilds the list.
 */
namespace SPO
{
    using SPO.Controls;
    using SPO.DataClass;
    using SPO.Main;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Navigation;
    using System.Xml.Linq;

    /// <summary>
    /// Логика взаимодействия для ListFile.xaml
    /// </summary>
    public partial class ListFile : Page, IInfoWin, ISave
    {
        /// <summary>
        /// Главный доступ к окне программы
        /// </summary>
        public MainWindow ParentWin { get; set; }

        /// <summary>
        /// Fixed filter choices built in the constructor; CB_Filter_Loaded binds them, and index 0
        /// is the AllForm entry that shows every form.
        /// </summary>
        private List<FilterItem> filterItems;
        /// <summary>
        /// Year chosen in CB_FilterYear; null means no year filter.
        /// </summary>
        private int? filterYearSelected = null;
        /// <summary>
        /// Set false by GetRecentItem before its query runs and true by GetReportDate or GetTypeSpr
        /// when they add an element, so GetRecentItem knows whether to save the XML.
        /// </summary>
        private bool isChangeListFile = false;
        /// <summary>
        /// Captions in the same order as the FormCode values paired with them in the constructor;
        /// reordering here changes which caption each filter gets.
        /// </summary>
        private List<string> FilterTitles = new List<string>()
        {
            "выводить все",
            "на себя",
            "на супругу (супруга)",
            "на несовершеннолетнего ребенка",
            "заявление о невозможности предоставить сведения",
        };
        /// <summary>
        /// The open form page seen as ISave; null until a page is opened, or when the page does not
        /// implement ISave, in which case save, print and close calls do nothing.
        /// </summary>
        private ISave onSave;
        /// <summary>
        /// The form page last created by a button or by OpenRecentFile; null after an unknown form
        /// code.
        /// </summary>
        private Page formPage;

        #region Начальная инициализация

        public ListFile()
        {
            InitializeComponent();
            
            filterItems = new List<FilterItem>()
            {
                new FilterItem(){Title = FilterTitles[0], Code = FormCode.AllForm},
                new FilterItem(){Title = FilterTitles[1], Code = FormCode.FormCodeOnSelf},
                new FilterItem(){Title = FilterTitles[2], Code = FormCode.FormCodeFamilyMember},
                new FilterItem(){Title = FilterTitles[3], Code = FormCode.FormCodeOnImperfectChild},
                new FilterItem(){Title = FilterTitles[4], Code = FormCode.FormCodeFail},
            }; 
        }

        #endregion

        #region Методы класса

        /// <summary>
        /// Inverted flag: true hides the main window's toolbar, false shows it.
        /// </summary>
        private void HideToolBts(Boolean AHide)
        {
            ParentWin.ShowHideToolBar(!AHide);
        }

        /// <summary>
        /// Выбор доступных действий
        /// </summary>
        private void OpenHelp()
        {
            // Shows the toolbar, registers the page as the app-wide current page, navigates to it
            // and keeps its ISave view for later save and print calls; formPage must be set before
            // this is called.
            this.HideToolBts(false);
            ((App)Application.Current).Global.Page = formPage as IParentPage;
            NavigationService.Navigate(formPage);
            onSave = formPage as ISave;
        }

        #endregion

        #region Обработка Формы

        private void BtOnSelf_Click(object sender, RoutedEventArgs e)
        {
            // Each of these four handlers creates a fresh page bound to this ListFile, replacing
            // any earlier formPage, then calls OpenHelp.
            formPage = new onSelf(this);
            OpenHelp();
        }

        private void BtOnFamilyMember_Click(object sender, RoutedEventArgs e)
        {
            formPage = new onFamilyMember(this);
            OpenHelp();
        }

        private void BtImperfectChild_Click(object sender, RoutedEventArgs e)
        {
            formPage = new onImperfectChild(this);
            OpenHelp();
        }

        private void StatementFailureProvideInformation_Click(object sender, RoutedEventArgs e)
        {
            formPage = new onFail(this);
            OpenHelp();
        }

        #endregion

        #region Результат от сохранения

        public RecentFileInfo SaveToFile(string APath, bool SaveAs)
        {
            // Returns null when no page is open, and also when the page's save throws, because the
            // exception is caught here.
            RecentFileInfo result = null;
            try
            {
                if (onSave != null)
                {
                    result = onSave.SaveToFile(APath, SaveAs);
                }
            }
            catch
            {
            }
            return result;
        }

        #endregion

        #region Печать

        public bool PrintHelp()
        {
            // False when no form page is open; otherwise whatever the page's PrintHelp returns.
            bool result = false;

            if (onSave != null)
            {
                result = onSave.PrintHelp();
            }

            return result;
        }

        #endregion

        #region Информация о заявителе

        public void ShowInfoWin(string ATitle, string AText)
        {
            // These four members only pass through to ParentWin's info window, so ParentWin must
            // be set before they are called.
            ParentWin.ShowInfoWin(ATitle, AText);
        }

        public void ShowInfoWin(Block e)
        {
            ParentWin.ShowInfoWin(e);
        }

        public void AppendToInfoWin(Block e)
        {
            ParentWin.AppendToInfoWin(e);
        }

        public void SetInfoWinCaption(string ACaption)
        {
            ParentWin.SetInfoWinCaption(ACaption);
        }

        #endregion

        #region Список последних файлов

        private void ReloadRecent()
        {
            // Without the recent-files XML the method returns before touching the toolbar or the
            // list, so rows already shown stay.
            if (!File.Exists(ParentWin.RecentFile)) return;

            //Hide the toolbar
            this.HideToolBts(true);

            //Clear Row
            this.RecentList.RowDefinitions.Clear();
            // Rows and children are both cleared so row indexes restart at zero for the rebuilt
            // list.
            this.RecentList.Children.Clear();

            // load xml
            List<RecentItem> ll = GetRecentItem();
            
            // Null before CB_Filter_Loaded has set a selection, in which case no form-code
            // filtering is applied.
            FilterItem fItem = this.FilterSelected;
            DateTime dtday;
            int recentRow = 0;
            bool show;
            FormCode fCode;
            bool show2;
            foreach (RecentItem item in ll)
            {
                show = true;

                // Filter
                if (fItem != null)
                {
                    show = false;

                    if (fItem.Code == FormCode.AllForm)
                    {
                        show = true;
                    }
                    else
                    {
                        // form_code is stored as the integer value of a FormCode; text that is not
                        // an integer makes Convert.ToInt32 throw.
                        fCode = (FormCode)Convert.ToInt32(item.form_code);
                        if (fItem.Code == fCode)
                        {
                            show = true;
                        }
                    }
                }


                if (filterYearSelected.HasValue)
                {
                    // A year filter hides entries whose report_date cannot be parsed or falls in
                    // another year, and can only narrow what the form filter let through.
                    show2 = false;

                    // report_date is written with ToShortDateString and read back with TryParse,
                    // both in the current culture.
                    if (DateTime.TryParse(item.report_date, out dtday))
                    {
                        if (dtday.Year == filterYearSelected.Value)
                        {
                            show2 = true;
                        }
                    }

                    show = show && show2;
                }
                
                // Build
                if (show && File.Exists(item.name))
                {
                    // new row
                    RowDefinition row = new RowDefinition();
                    // Only entries that passed both filters and whose file still exists get a row;
                    // entries for missing files stay in the XML but are not shown.
                    this.RecentList.RowDefinitions.Add(row);

                    // new panel
                    RecentItemFile baritem = new RecentItemFile() { Data = item };
                    // Bt_Click receives both open and delete requests from this row.
                    baritem.OnClick += new EventHandler<RecentItemFileEvent>(this.Bt_Click);
                    this.RecentList.Children.Add(baritem);

                    // Register in parent grid
                    Grid.SetColumn(baritem, 0);
                    // recentRow counts only shown rows, so rows stay contiguous: with three
                    // entries where the second is filtered out, the first goes to row 0 and the
                    // third to row 1.
                    Grid.SetRow(baritem, recentRow);

                    // row data
                    recentRow++;                              
                }
                
            }
        }

        private List<RecentItem> GetRecentItem()
        {
            // Each file element needs name, fio_surname, fio_name, stateon, form_code and
            // last_updated children; a missing one makes .Value throw.
            XDocument xdoc = XDocument.Load(this.ParentWin.RecentFile);

            // Reset before the query; the helpers set it while the query is enumerated.
            isChangeListFile = false;

            List<RecentItem> rr_items = null;
            // The query is lazy: GetReportDate and GetTypeSpr run, and may add elements to xdoc,
            // only when Reverse().ToList() enumerates it below.
            IEnumerable<RecentItem> items =
                from item in xdoc.Descendants("file")
                select new RecentItem()
                {
                    name = item.Element("name").Value,
                    fio_surname = item.Element("fio_surname").Value,
                    fio_name = item.Element("fio_name").Value,
                    stateon = item.Element("stateon").Value,
                    form_code = item.Element("form_code").Value,
                    last_updated = item.Element("last_updated").Value,
                    report_date = GetReportDate(item),
                    type_spr = GetTypeSpr(item),
                };

            // Reverses document order, so the last file element in the XML is listed first.
            rr_items = items.Reverse().ToList();

            //if need add new items?
            if (isChangeListFile)
            {
                // Saves backfilled elements, so later loads read them directly instead of opening
                // each file again.
                xdoc.Save(ParentWin.RecentFile);
            }

            return rr_items;
        }

        /// <summary>
        /// The type on the sheet of the form's person (Model.CurrentPersonData); a statement of
        /// inability's sheet has no type chosen, so its label stays empty.
        /// </summary>
        private string GetTypeSpr(XElement xElement)
        {
            // is element
            if (xElement.Element("type_spr") != null)
            {
                // An existing type_spr element is returned as stored, even when empty.
                return xElement.Element("type_spr").Value;
            }
            
            // get new element
            string fileName = xElement.Element("name").Value;
            // Stays empty when the file is missing or cannot be loaded; the value is written back
            // only when the file exists, so entries for missing files are retried on every load.
            string typeSpr = string.Empty;
            if (File.Exists(fileName))
            {
                try
                {  
                    Model data = new Model();
                    data = PersonSelectData.LoadModel(fileName);
                    if (data.FailData != null)
                    {
                        typeSpr = string.Empty;
                    }
                    // The sheet of the form's person: the model writes both sheets in every file.
                    if (data.CurrentPersonData != null && data.CurrentPersonData.Type != null)
                    {
                        // Stores the ReferenceType member name rather than its number;
                        // Enum.GetName gives null for a value with no named member.
                        typeSpr = Enum.GetName(typeof(ReferenceType), data.CurrentPersonData.Type.Type);
                    }
                }
                catch (Exception)
                {
                }

                // write info in xml
                xElement.Add(new XElement("type_spr", typeSpr));
                // Marked as changed even after a load error, so the value is saved and the file is
                // not opened again for this field.
                isChangeListFile = true;
            }

            return typeSpr;
        }

        private string GetReportDate(XElement xElement)
        {
            // is element
            if (xElement.Element("report_date") != null)
            {
                // An existing report_date is returned as stored.
                return xElement.Element("report_date").Value;
            }

            // get new element
            string fileName = xElement.Element("name").Value;
            // Today's date one year back, used as is when the file is missing; nothing is written
            // to the XML in that case.
            string reportDateStr = GetDefaultDate();
            if (File.Exists(fileName))
            {
                string lastUpdatedStr = xElement.Element("last_updated").Value;
                

                DateTime reportDateLastUpdated, 
                         reportDateDefault = DateTime.Now;
                if (DateTime.TryParse(lastUpdatedStr, out reportDateLastUpdated))
                {
                    // Fallback is last_updated's date one year earlier: day D of year N gives day
                    // D of year N−1 (29 February becomes 28 February). If last_updated does not
                    // parse, the current date and time stay.
                    reportDateDefault = reportDateLastUpdated.Date.AddYears(-1);
                }

                try
                {
                    Model data = new Model();
                    data = PersonSelectData.LoadModel(fileName);
                    if (data.FailData != null)
                    {
                        reportDateStr = reportDateDefault.ToShortDateString();
                    }

                    DateTime? reportDate = reportDateDefault;
                    TitleList_Data sheet = data.CurrentPersonData;
                    if (sheet != null && sheet.HelpAvailable != null && sheet.IsHelpAvailable)
                    {
                        // The help period's end date is used when the sheet says help is
                        // available; a null DateTo falls back to reportDateDefault below.
                        reportDate = sheet.HelpAvailable.Period.DateTo;
                    }

                    reportDateStr = reportDate.HasValue ? reportDate.Value.ToShortDateString() : reportDateDefault.ToShortDateString();
                }
                catch (Exception)
                {
                }


                // write info in xml
                xElement.Add(new XElement("report_date", reportDateStr));
                // Written back even when loading threw, with whatever reportDateStr held then, so
                // the file is not opened again for this field.
                isChangeListFile = true;
            }

            return reportDateStr;
        }

        private string GetDefaultDate()
        {
            // Today's date one year back in the current culture's short date format.
            return DateTime.Now.Date.AddYears(-1).ToShortDateString();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //Load recent
            ReloadRecent();

            // The year choices come from a second read of the XML after the rows are built.
            LoadFilterYear();
        }

        private void LoadFilterYear()
        {
            if (!File.Exists(this.ParentWin.RecentFile)) return;

            List<RecentItem> ll = GetRecentItem();
            List<string> ls = new List<string>();
            // The first choice "Все" does not parse as an integer, which
            // CB_FilterYear_SelectionChanged turns into no year filter.
            ls.Add("Все");

            DateTime dt;
            foreach(RecentItem item in ll)
            {
                if (DateTime.TryParse(item.report_date, out dt))
                {
                    // Each year appears once, in the order first met in the reversed list, not
                    // sorted.
                    if (!ls.Contains(dt.Year.ToString()))
                    {
                        ls.Add(dt.Year.ToString());
                    }
                }
            }

            CB_FilterYear.ItemsSource = ls;
            CB_FilterYear.SelectedIndex = 0;
        }

        private RecentFileInfo OpenRecentFile(ButtonData ABtInfo)
        {
            RecentFileInfo result = null;

            //Disable windows
            ParentWin.DisbaleWin();

            // Max starts at 2 and AddMax later adds the page count; DoStep is called once here,
            // once after the page is chosen and once at the end, and SetSourceFile is handed the
            // window.
            Progrss progress = new Progrss();
            progress.Topmost = true;
            progress.SetMax(2);
            progress.Show();
            progress.DoStep();

            // Whatever happens while the page loads, the progress window closes and the main
            // window is enabled again; an error still goes on to Bt_Open_Click's message or the
            // unhandled-error notice.
            try
            {
                // The int form code picks the page type; an unknown code leaves formPage null,
                // shows a message and makes the method return null.
                switch ((FormCode)ABtInfo.FormCode)
                {
                    case FormCode.FormCodeOnSelf:
                        formPage = new onSelf(this);
                        break;
                    case FormCode.FormCodeFamilyMember:
                        formPage = new onFamilyMember(this);
                        break;
                    case FormCode.FormCodeOnImperfectChild:
                        formPage = new onImperfectChild(this);
                        break;
                    case FormCode.FormCodeFail:
                        formPage = new onFail(this);
                        break;
                    default:
                        formPage = null;

                        //Unknow
                        MessageBox.Show("Unknow form code!", "Информация", MessageBoxButton.OK, MessageBoxImage.Information);
                        break;
                }
                progress.DoStep();

                // Load file
                if (formPage != null)
                {
                    // Runs only for a known form code and ends by building the RecentFileInfo that
                    // Bt_Open_Click adds to the recent list; PageInfo is cast with as, giving null
                    // for a type other than IFIOInfo.
                    this.HideToolBts(false);
                    // onSave is used right after, so each page type created above must implement
                    // ISave.
                    onSave = formPage as ISave;

                    // Update Form
                    progress.AddMax(onSave.CountPage());
                    // The page count is added before SetSourceFile reads the file, so the progress
                    // window already has those steps.
                    onSave.SetSourceFile(ABtInfo.FileName, progress);

                    // Config
                    switch ((ButtonAction)ABtInfo.Action)
                    {
                        case ButtonAction.Open:
                            this.ParentWin.SetTitle(ABtInfo.FileName);
                            onSave.SetSettings(new SettingsInfo());
                            break;
                        case ButtonAction.Clarify:
                            onSave.SetSettings(new SettingsInfo() { IsClarify = true });
                            break;
                        case ButtonAction.CNOTBOE:
                            onSave.SetSettings(new SettingsInfo() { IsCNOTBOE = true });
                            break;
                    }

                    //update global
                    ((App)Application.Current).Global.Page = formPage as IParentPage;
                
                    //Navigate
                    NavigationService.Navigate(formPage);

                    //Ready
                    result = new RecentFileInfo(
                        ABtInfo.FileName,
                        (onSave.PageInfo() as IFIOInfo),
                        ABtInfo.FormCode,
                        true);
                }
                progress.DoStep();
            }
            finally
            {
                progress.Close();

                //Enable window
                ParentWin.EnableWin();
            }

            return result;
        }

        private void DeleteFromRecentByFileName(string AFileName, bool user_ask)
        {
            // With user_ask false the entry is removed without asking.
            bool proceed = true;

            if (user_ask)
            {
                MessageBoxResult req = MessageBox.Show("Файл будет удален из списка: " + AFileName, "Удаление из списка", MessageBoxButton.YesNo, MessageBoxImage.Question);
                proceed = req == MessageBoxResult.Yes;
            }

            if (proceed)
            {
                XDocument xdoc = XDocument.Load(ParentWin.RecentFile);
                // Matches every file element whose name equals AFileName exactly (ordinal,
                // case-sensitive), so duplicates are removed together; the root element must be
                // named files.
                IEnumerable<XElement> data = xdoc.Elements("files").Elements("file").Where(elemet => elemet.Element("name").Value == AFileName);
                // Remove works from a snapshot of the matches, so each one is detached even though
                // the query reads the same tree.
                data.Remove();
                xdoc.Save(ParentWin.RecentFile);
            }
        }

        private void Bt_Click(object sender, RecentItemFileEvent e)
        {
            // Sender is the RecentItemFile row whose Data carries the entry.
            RecentItemFile obj = (RecentItemFile)sender;
            
            //is remove?
            if (e.bt_action == ButtonAction.Delete)
            {
                // Asks first; the list is rebuilt afterwards whether or not the user confirmed.
                this.DeleteFromRecentByFileName(obj.Data.name, true);
                this.ReloadRecent();

                //To break
                return;
            }

            //Open
            ButtonData bt_info = new ButtonData((int)e.bt_action, obj.Data.name, (int)obj.Code);
            // The form code comes from the row's Code property, not from the form_code text.
            this.OpenRecentFile(bt_info);
        }

        private void Bt_Open_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog fd = new Microsoft.Win32.OpenFileDialog();
            fd.DefaultExt = ".xml";
            fd.Filter = "Xml Files (.xml)|*.xml";
             
            Nullable<bool> result = fd.ShowDialog();
            if (result == true)
            {
                // The file-action buttons are hidden while loading and shown again after success
                // and failure alike, because the catch below handles any error.
                Grid_File_Action.Visibility = Visibility.Hidden;

                String FileName = fd.FileName;
                try
                {
                    SPO.DataClass.Model model = PersonSelectData.LoadModel(FileName);
                    // The model's Form value becomes the form code, so the page type follows the
                    // file's content.
                    ButtonData bt_info = new ButtonData((int)ButtonAction.Open, FileName, Convert.ToInt32(model.Form));
                    RecentFileInfo rfi = this.OpenRecentFile(bt_info);
                    if (rfi != null)
                    {
                        // Only an opened page is added; null comes back for an unknown form code.
                        this.ParentWin.AddToRecent(rfi);
                    }
                }
                catch
                {
					// Any error while loading or opening, including one from a form page's
					// SetSourceFile, ends here with the file name shown.
					MessageBox.Show("Не удалось открыть файл: " + FileName, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                }

                Grid_File_Action.Visibility = Visibility.Visible;
            }
        }

#endregion

        #region Close MVC


        public void CloseMethodWindows()
        {
            // Does nothing when no form page is open.
            if (onSave != null)
            {
                onSave.CloseMethodWindows();
            }
        }

        #endregion

        #region IIsModifed

        public bool IsModifed
        {
            get
            {
                // The flag lives in ParentWin, so it is shared with the main window.
                return ParentWin.IsModifed;
            }

            set
            {
                ParentWin.IsModifed = value;
            }
        }

        #endregion

        #region ISave Members (empty)

        /// <summary>
        /// ListFile is itself an ISave but has no file of its own, so this and the ISave members
        /// below do nothing or return empty values; real work goes through onSave.
        /// </summary>
        public void SetSourceFile(string AFileName, SPO.Controls.Progrss ProgrssWin)
        {
            
        }

        #endregion

        #region Ukaz

        public void ShowUkaz()
        {
            // Looks for Files\Ukaz.rtf beside the entry assembly; Process.Start is given the
            // document path, relying on the shell's .rtf association.
            string fileName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Files\Ukaz.rtf";

            try
            {
                if (File.Exists(fileName))
                {
                    Process.Start(fileName);
                }
                else
                {
					MessageBox.Show("Файл не найден:\n" + fileName, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                // Start errors, such as no program for .rtf, are shown with their message instead
                // of escaping.
                MessageBox.Show("Возможно не установлена программа для чтения файлов с расширением .rtf. Ошибка:\n" + ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Фильтр

        /// <summary>
        /// Any form-filter change rebuilds the list from the XML.
        /// </summary>
        private void CB_Filter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReloadRecent();
        }

        private void CB_Filter_Loaded(object sender, RoutedEventArgs e)
        {
            CB_Filter.ItemsSource = filterItems;
            // Selecting index 0 picks the all-forms entry and raises CB_Filter_SelectionChanged,
            // which rebuilds the list.
            CB_Filter.SelectedIndex = 0;
        }

        FilterItem FilterSelected
        {
            get
            {
                // Null until CB_Filter_Loaded runs; ReloadRecent treats null as no form filter.
                return (FilterItem)CB_Filter.SelectedItem;
            }
        }

        #endregion


        #region ISave Members


        public void SetSettings(SettingsInfo ASI)
        {
            
        }

        public object PageInfo()
        {
            // No page of its own: no info and zero pages.
            return null;
        }

        public int CountPage()
        {
            return 0;
        }

        #endregion

        private void ButtonMethod_Click(object sender, RoutedEventArgs e)
        {
            // Same lookup and error handling as ShowUkaz, for the PDF in Files.
            string fileName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Files\Методические рекомендации.pdf";

            try
            {
                if (File.Exists(fileName))
                {
                    Process.Start(fileName);
                }
                else
                {
                    MessageBox.Show("Файл не найден:\n" + fileName, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Возможно не установлена программа для чтения файлов с расширением .pdf. Ошибка:\n" + ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CB_FilterYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int year;
            // Any item that is not a year number, such as "Все", clears the year filter; the list
            // is then rebuilt with both filters.
            if (int.TryParse(((string)(CB_FilterYear.SelectedItem)), out year))
            {
                filterYearSelected = year;
            }
            else
            {
                filterYearSelected = null;
            }
            ReloadRecent();
        }

        private void CB_FilterYear_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}

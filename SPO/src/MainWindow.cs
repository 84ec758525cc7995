/*
 * The main window loads reference data at startup and then hosts the ListFile page, through which
 * the help document is saved, printed and shown. The constructor sets Russian culture on the UI
 * thread and empties the temp folder. Window_Loaded then starts six background loads, and
 * OnCollectionsLoaded runs once all of them have finished, whether they succeeded or failed. It
 * reports the failures in one message box, publishes the dataset and the countries into the App's
 * Global data, and navigates to a new ListFile. Saving goes through ListFile, then updates the
 * title, the last save folder and the recent-files XML; IsModifed drives the Save button and the
 * prompt shown on closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;
using System.Xml;
using System.Threading.Tasks;
using System.IO.Compression;
using System.ComponentModel;
using SPO.Main;
using System.Reflection;
using System.Globalization;
using System.Threading;
using SPO.DataClass;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IInfoWin
    {
        /// <summary>
        /// Empty until the first save whose result is not null; after that it holds the folder of
        /// the last saved file and is passed back to LF.SaveToFile as its starting folder.
        /// </summary>
        string LastSaveDir = string.Empty;

        /// <summary>
        /// Assigned on a worker thread by LoadPostCollection; it is set only once that task has
        /// finished without error.
        /// </summary>
        public List<Position> m_listPost;
        /// <summary>
        /// Assigned on a worker thread by LoadFOIVCollection, in the same way as m_listPost.
        /// </summary>
        public List<Foiv> m_listFoiv;
        /// <summary>
        /// Set by SetFIAS when the FiasLoader task completes.
        /// </summary>
        private FIASCollection m_FIASList;
        private CountriesCollection m_Countries;
        /// <summary>
        /// Created inside LoadSprsDataSet before the file check, so it is not null even when the
        /// file is missing, and it is then handed to Global empty.
        /// </summary>
        private SPO.DataSets.Sprs DataSetSprs;

        private ToolTipWindow InfoWin = null; // окно с методическими рекомендациями
        /// <summary>
        /// Null until OnCollectionsLoaded runs; SaveFile and Window_Closing check for null before
        /// using it.
        /// </summary>
        private ListFile LF = null;

        /// <summary>
        /// Folder of the entry assembly; every reference-data path below is built from it with a
        /// backslash.
        /// </summary>
        private readonly String assemblyLocation =
            System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        private bool FIsModifed = false;

        public MainWindow()
        {
            InitializeComponent();

            // Removing the default BrowseBack gestures stops keys such as Backspace from
            // navigating MainFrame back to a previous page.
            NavigationCommands.BrowseBack.InputGestures.Clear();

            // Set only on the current (UI) thread; the date text written by AddToRecent,
            // SetHelpTitle and SetHelpTitle2 comes out in ru-RU format.
            CultureInfo customCulture = CultureInfo.CreateSpecificCulture("ru-RU");

            Thread.CurrentThread.CurrentCulture = customCulture;
            Thread.CurrentThread.CurrentUICulture = customCulture;

            ShowHideToolBar(false);

            // The window is fitted to the work area; if its designed width is wider than the
            // screen, it is clipped and maximized.
            this.Height = SystemParameters.WorkArea.Height;
            if (this.Width > SystemParameters.WorkArea.Width)
            {
                this.Width = SystemParameters.WorkArea.Width;
                WindowState = System.Windows.WindowState.Maximized;
            }

            // Runs on every start, so nothing in the temp folder survives from a previous session.
            ClearTempDir();
        }

        private void ClearTempDir()
        {
            // Deletes the folder recursively and then recreates it; if a file inside is locked,
            // Directory.Delete throws and the window constructor fails.
            String tempDir = Const.GetTempDir();

            if (Directory.Exists(tempDir))
            {
                Directory.Delete(tempDir, true);
            }

            Directory.CreateDirectory(tempDir);
        }

        public void ToBegin()
        {
            // Resets the title to the bare version text and reloads the existing ListFile page;
            // setting IsModifed to false also disables Save.
            Title = Const.MainWindowTitleVersion;
            MainFrame.Navigate(LF);
            // ListFile hides the toolbar only when a recent list exists, so it is hidden here too.
            ShowHideToolBar(false);
            IsModifed = false;
        }

        public void ShowHideToolBar(bool flag)
        {
            // The toolbar is shown or hidden by setting its grid row to 70 or 0 pixels rather than
            // by changing its visibility.
            if (flag)
            {
                ToolBarRowHeight.Height = new GridLength(70, GridUnitType.Pixel);
            }
            else
            {
                ToolBarRowHeight.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        private void SetFIAS(Task<FIASCollection> collection)
        {
            // Reading Result rethrows the loader's AggregateException if that task faulted, so
            // this continuation faults too and the error reaches OnCollectionsLoaded.
            this.m_FIASList = collection.Result;
        }

        private void OnCollectionsLoaded(Task[] tasks)
        {
            // ContinueWhenAll calls this on a thread-pool thread, so the UI work is wrapped in an
            // action and run through the Dispatcher.
            Action action = new Action(() =>
                                                   {
                                                       if (tasks.Any(t => t.IsFaulted))
                                                       {
                                                           // Only faulted tasks contribute; each adds one line
                                                           // holding the first inner exception's message after
                                                           // flattening, so two missing files give two lines.
                                                           var exceptions = tasks.Where(t => t.IsFaulted).Select(t => t.Exception);

                                                           StringBuilder sbMessage = new StringBuilder();
                                                           sbMessage.AppendLine("В процессе загрузки возникли ошибки:");
                                                           foreach (AggregateException exception in exceptions)
                                                           {
                                                               AggregateException ex = exception.Flatten();
                                                               sbMessage.AppendLine(string.Format("{0};", ex.InnerExceptions[0].Message)); 
                                                           }
                                                           MessageBox.Show(sbMessage.ToString());
                                                       }

                                                       // Startup continues even after errors: ListFile is
                                                       // still created and Global is set up, with an empty
                                                       // CountriesCollection in place of m_Countries if the
                                                       // countries load failed.
                                                       LF = new ListFile();
                                                       ((App)Application.Current).Global = new GlobalData() { DataSetSprs = this.DataSetSprs, Countries = this.m_Countries ?? new CountriesCollection() };
                                                       LF.ParentWin = this;
                                                       MainFrame.Navigate(LF);
                                                   }
                                    );

            // When already on the UI thread the action runs at once; otherwise BeginInvoke queues
            // it without waiting.
            if (this.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                this.Dispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Handles progress reports from FiasLoader and marshals them to the UI thread in the same
        /// way as OnCollectionsLoaded.
        /// </summary>
        private void OnLoadingProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Action action = new Action(() =>
                                                   {
                                                       int progress = e.ProgressPercentage;
                                                       TB_StatusBar.Text = "Идет загрузка справочников... " + progress.ToString() + "%";
                                                       PB_StatusBar.Value = progress;

                                                       // The status bar row is hidden only when the
                                                       // reported value is exactly 100; any other final
                                                       // value leaves it visible.
                                                       if (progress == 100)
                                                       {
                                                           G_StatusBar.Visibility = Visibility.Hidden;
                                                           RowStatusBar.Height = new GridLength(0, GridUnitType.Pixel);
                                                       }
                                                   }
                                );

            if (this.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                this.Dispatcher.BeginInvoke(action);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = Const.MainWindowTitleVersion;

            // Five of the loads are started with StartNew, and the FIAS load is started by
            // FiasLoader; LoadSprsDataSet and LoadDirs both read SprFile at the same time.
            Task sprsLoading = LoadSprsDataSet(this.SprFile);
            Task dirsLoading = LoadDirs(this.SprFile);
            Task posLoading = LoadPostCollection(this.PostFile);
            Task foivLoading = LoadFOIVCollection(this.FoivFile);
            Task fiasLoading = this.LoadFIASCollection();
            Task countriesLoading = LoadCountries();

            // ContinueWhenAll fires after every task has completed, including faulted ones, which
            // is why OnCollectionsLoaded checks IsFaulted itself.
            Task.Factory.ContinueWhenAll(new Task[] { 
                                                    sprsLoading,
                                                    dirsLoading, 
                                                    posLoading, 
                                                    foivLoading, 
                                                    fiasLoading, 
                                                    countriesLoading }
                                                    , this.OnCollectionsLoaded);
        }

        private Task LoadSprsDataSet(string SprFile)
        {
            return Task.Factory.StartNew(() =>
                {
                    this.DataSetSprs = new SPO.DataSets.Sprs();
                    if (File.Exists(SprFile))
                    {
                        DataSetSprs.ReadXml(SprFile);                                        
                    }
                    else
                    {
                        // Thrown inside the task, so it becomes the task's fault and is reported
                        // by OnCollectionsLoaded rather than crashing the window.
                        throw new Exception("Отсутствует файл со справочниками");
                    }
                }
            );
        }

        private Task LoadDirs(string SprFile)
        {
            return Task.Factory.StartNew(() =>
                {
                    Dirs.Instance.Load(SprFile);
                }
            );
        }

        private Task LoadPostCollection(string PostFile)
        {
            return Task.Factory.StartNew(() =>
                                {
                                    // ToList turns the items returned by GetItems into a list
                                    // while still on the worker thread.
                                    this.m_listPost = PositionCollection.Instance.GetItems(PostFile).ToList(); 
                                }
                );
        }

        private Task LoadCountries()
        {
            return Task.Factory.StartNew(() =>
                {
                    // A missing countries file faults this task and leaves m_Countries null, which
                    // OnCollectionsLoaded then replaces with an empty collection.
                    if (File.Exists(CountriesFile))
                    {
                        using (FileStream stream = File.OpenRead(CountriesFile))
                        {
                            XmlSerializer formatter = new XmlSerializer(typeof(CountriesCollection));
                            this.m_Countries = (CountriesCollection)formatter.Deserialize(stream);
                        }
                    }
                    else
                    {
                        throw new Exception("Отсутствует справочник стран");
                    }
                }
            );
        }

        private Task LoadFOIVCollection(string FoivFile)
        {
            return Task.Factory.StartNew(() =>
                    {
                        this.m_listFoiv = FoivCollection.Instance.GetItems(FoivFile).ToList();
                    }
                );
        }

        private Task LoadFIASCollection()
        {
            string dataDir = FIASDir;
            // This runs on the UI thread, not in a task, so the FIAS folder must exist. An
            // exception here is thrown from Window_Loaded itself and is not gathered into the load
            // error message.
            var pathes = Directory.GetFiles(dataDir);

            // The progress handler is attached before LoadAsync starts, so no early progress
            // reports are missed.
            FiasLoader loader = new FiasLoader();
            loader.ProgressChanged += OnLoadingProgressChanged;
            // The continuation is what gets returned, so ContinueWhenAll also waits for m_FIASList
            // to be assigned, not only for the load itself.
            var collectionLoading = loader.LoadAsync(pathes)
                                          .ContinueWith(this.SetFIAS);

            return collectionLoading;
        }

        private void BtPrint_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled while printing runs, which stops a second click from starting
            // another print before PrintHelp returns.
            BtPrint.IsEnabled = false;

            if (!LF.PrintHelp())
            {
                MessageBox.Show("Просмотр/печать - не доступны", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            BtPrint.IsEnabled = true;
        }

        #region Действия по сохранению данных
        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFile(false);
        }

        private void SaveFile(bool SaveAs)
        {
            // A null result from SaveToFile leaves the title, the last save folder and the recent
            // list unchanged.
            if (LF != null)
            {
                RecentFileInfo rfi = LF.SaveToFile(LastSaveDir, SaveAs); 
                if (rfi != null)
                {
                    // The title, the folder and the recent entry are updated even when Status is
                    // false; only a full save clears IsModifed.
                    SetTitle(rfi.FileName);
                    LastSaveDir = System.IO.Path.GetDirectoryName(rfi.FileName);
                    AddToRecent(rfi);
                    if (rfi.Status)
                    {
                        IsModifed = false;
                        MessageBox.Show("Данные сохранены", "Информация", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show("Не удалось сохранить все данные", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                   
                }
            }
        }
        #endregion

        #region расшираенный функционал - работа со списком последних файлов
        /// <summary>
        /// Reads RecentFile or creates a new one with a files root, removes earlier entries for the
        /// same file name, appends the new entry last and writes the whole document back.
        /// </summary>
        public void AddToRecent(RecentFileInfo ARFI)
        {
            const string name_file        = "file";
            const string name_name        = "name";
            const string name_lastupdated = "last_updated";
            const string name_surname     = "fio_surname";
            const string name_fio         = "fio_name";
            const string name_stateon     = "stateon";
            const string name_formCode    = "form_code";
            const string name_reportDate  = "report_date";

            XmlDocument xDoc = new XmlDocument();
            XmlNode xFiles = null;

            // если файл существует берем из него
            if (CheckExistsRecent())
            {
                xDoc.Load(RecentFile);
                xFiles = xDoc.DocumentElement;
            }

            // иначе создаем новый файл и корневой элемент
            else
            {
                // DocumentElement is still null here, so InsertBefore with a null reference
                // appends the declaration, and the files root is then added after it.
                XmlDeclaration xDec = xDoc.CreateXmlDeclaration("1.0", null, null);
                xDec.Encoding = "UTF-8";
                XmlElement srt = xDoc.DocumentElement;
                xDoc.InsertBefore(xDec, srt);

                xFiles = xDoc.CreateElement("files");
                xDoc.AppendChild(xFiles);
            }

            // удаляем предыдущие записи о данном файле
            foreach (XmlNode node in xFiles.ChildNodes)
            {
                // Element names are compared without regard to case, but the stored file name must
                // match ARFI.FileName exactly, including case.
                if ( (node.Name.ToLower() == name_file.ToLower())
                    && (node.ChildNodes.Cast<XmlNode>().Where(n => n.Name.ToLower() == name_name.ToLower()
                                                                && n.InnerText == ARFI.FileName)
                                                        .Count() != 0)
                    )
                {
                    xFiles.RemoveChild(node);
                }
            }

            // The new entry goes at the end, so the most recent save is the last file element.
            XmlNode xFile = xDoc.CreateElement(name_file);
            xFiles.AppendChild(xFile);

            //Название файла
            XmlNode xmlFilename = xDoc.CreateElement(name_name);
            xmlFilename.InnerText = ARFI.FileName;
            xFile.AppendChild(xmlFilename);

            //Дата и время последнего изменения файла.
            XmlNode xmlDateTime = xDoc.CreateElement(name_lastupdated);
            // Formatted with the ru-RU culture set in the constructor, so the day comes before the
            // month.
            xmlDateTime.InnerText = System.DateTime.Now.ToString(); 
            xFile.AppendChild(xmlDateTime);

            //Фамилия заполнителя
            XmlNode xmlFam = xDoc.CreateElement(name_surname);
            xmlFam.InnerText = ARFI.Surname;
            xFile.AppendChild(xmlFam);

            // The xmlFam variable is reused for the first-name element.
            xmlFam = xDoc.CreateElement(name_fio);
            xmlFam.InnerText = ARFI.name;
            xFile.AppendChild(xmlFam);

            //Наименование субъекта государственного учета
            XmlNode xmlStateOn = xDoc.CreateElement(name_stateon);
            xmlStateOn.InnerText = ARFI.StateOn;
            xFile.AppendChild(xmlStateOn);

            //Код формы.
            XmlNode xmlCode = xDoc.CreateElement(name_formCode);
            xmlCode.InnerText = ARFI.FormCode;
            xFile.AppendChild(xmlCode);

            //Отчетная дата.
            XmlNode xmlReportDate = xDoc.CreateElement(name_reportDate);
            xmlReportDate.InnerText = ARFI.ReportDate;
            xFile.AppendChild(xmlReportDate);

            // Overwrites RecentFile; the application-data folder from Const.GetDirApplicationData
            // must already exist.
            xDoc.Save(RecentFile);
        }
        #endregion
        /// <summary>
        /// Paths are joined with a literal backslash, so they assume Windows path syntax.
        /// </summary>
        public string RecentFile
        {
            get
            {
                string mypath = Const.GetDirApplicationData();
                return mypath + @"\RecentList.xml";
            }
        }

        public string SprFile
        {
            get
            {
                return this.assemblyLocation + @"\Files\Sprs.xml";
            }
        }

        public string PostFile
        {
            get
            {
                return this.assemblyLocation + @"\Files\Post.xml";
            }
        }

        public string FoivFile
        {
            get
            {
                return this.assemblyLocation + @"\Files\okogu.xml";
            }
        }

        public string CountriesFile
        {
            get
            {
                return this.assemblyLocation + @"\Files\Countries.xml";
            }
        }

        public string FIASFile
        {
            get
            {
                return this.assemblyLocation + @"\Files\FIAS.xml";
            }
        }

        /// <summary>
        /// Every file in this folder is passed to FiasLoader by LoadFIASCollection.
        /// </summary>
        public string FIASDir
        {
            get
            {
                return this.assemblyLocation + @"\Files\FIAS";
            }
        }

        private bool CheckExistsRecent()
        {
            return File.Exists(RecentFile);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // If there are unsaved changes and the user answers anything other than Yes, closing
            // is cancelled and the helper windows stay open.
            if (IsModifed)
            {
                MessageBoxResult mbRes  = MessageBox.Show("Если продолжить данные будут утеряны, продолжить?", "Справка была изменена", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (mbRes != MessageBoxResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Closes the help window and the method windows opened through ListFile, so they do
            // not outlive the main window.
            if (InfoWin != null) { InfoWin.Close(); }
            if (LF != null)
            {
                LF.CloseMethodWindows();
            }
        }

        #region Работа с методическими рекомендациями

        /// <summary>
        /// Clearing the field means the next show call builds a fresh window instead of using a
        /// closed one.
        /// </summary>
        private void OnCloseInfoWin(object sender, CloseWindowArgs e)
        {
            InfoWin = null;
        }

        /// <summary>
        /// Replaces any open help window with a new one, sets its text and then shows it.
        /// </summary>
        public void ShowInfoWin(string ATitle, string AText)
        {
            CheckExistsInfoWin();
            InfoWin.SetText(AText);
            ShowInfoWin();
        }
       
        public void ShowInfoWin(Block e)
        {
            CheckExistsInfoWin();
            InfoWin.SetText(e);
            ShowInfoWin();
        }

        /// <summary>
        /// Uses InfoWin directly, so one of the ShowInfoWin overloads must have created it, and it
        /// must not have been closed, before this call or SetInfoWinCaption.
        /// </summary>
        public void AppendToInfoWin(Block e)
        {
           InfoWin.AppendText(e);   
        }

        public void SetInfoWinCaption(string ACaption)
        {
            this.InfoWin.SetTitle(ACaption);
        }

        private void CheckExistsInfoWin()
        {
            // Both branches create a new window; an existing one is closed first. Storing the new
            // window only after Close means that if OnCloseInfoWin runs during Close, it nulls the
            // old reference, not the new one.
            if (InfoWin == null)
            {
                InfoWin = new ToolTipWindow();
                InfoWin.OnCloseWindow += new EventHandler<CloseWindowArgs>(OnCloseInfoWin);
            }
            else
            {
                InfoWin.Close();
                InfoWin = new ToolTipWindow();
                InfoWin.OnCloseWindow += new EventHandler<CloseWindowArgs>(OnCloseInfoWin);
            }
            InfoWin.SetTitle("Методические рекомендации");
        }

		private void ShowInfoWin()
		{
			// Errors from Show or Focus are shown in a message box instead of being passed on to
			// the caller.
			try
			{
				InfoWin.Show();
                InfoWin.Focus();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Ошибка при открытии справки {0}", ex.Message), "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
        #endregion

        public void SetTitle(string ATitle)
        {
            // Titles always start with the version text, so ToBegin restores the plain title just
            // by dropping the suffix.
            Title = Const.MainWindowTitleVersion + " - " + ATitle;
        }

        public void SetHelpTitle(string ATitle)
        {
            // Adds the help prefix and suffix and today's short date in ru-RU format;
            // SetHelpTitle2 builds the same label without the prefix.
            LabelHelpTitle.Content = Const.HelpTitlePrefix + ATitle + Const.HelpTitleEnd + System.DateTime.Now.ToShortDateString();
        }

        public void SetHelpTitle2(string ATitle)
        {
            LabelHelpTitle.Content = ATitle + Const.HelpTitleEnd + System.DateTime.Now.ToShortDateString();
        }

        /// <summary>
        /// The setter also enables or disables BtSave, so setting the flag is the only thing that
        /// changes whether Save is available.
        /// </summary>
        public bool IsModifed
        {
            get
            {
                return FIsModifed;
            }

            set
            {
                FIsModifed = value;
                BtSave.IsEnabled = FIsModifed;
            }
        }

        private void BtSaveAs_Click(object sender, RoutedEventArgs e)
        {
            SaveFile(true);
        }

        /// <summary>
        /// EnableWin and DisbaleWin toggle input for the whole window, including its child
        /// controls.
        /// </summary>
        public void EnableWin()
        {
            IsEnabled = true;
        }

        public void DisbaleWin()
        {
            IsEnabled = false;
        }
	}
}

/*
 * A static helper class for a WPF form. It copies strings into and out of controls, writes
 * non-empty values as XML elements, and builds paths both beside the executable and in per-user
 * folders. It also formats money amounts and reads the reporting dates from the visible title
 * sheet. SaveToFile chooses the target file, asking through a save dialog when needed, and leaves
 * the writing to the page's GetXml. The static readonly fields are initialised in textual order,
 * so PathExecAssembly is set before the file paths that combine it, and first use of the class
 * already creates the application-data folder through RecentFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using System.Data;
using SPO.DataClass;
using SPO.Main;

namespace SPO
{
    public class Const
    {
        /// <summary>
        /// Returns the creation time of the executing assembly's file.
        /// </summary>
        public static DateTime GetDateCreateAssembly()
        {
            // GetExecutingAssembly is the assembly that contains Const, while PathExecAssembly
            // further down uses the entry assembly, so the two can point at different files.
            string filePath = Assembly.GetExecutingAssembly().Location;
            return File.GetCreationTime(filePath);
        }

        /// <summary>
        /// Five fixed income captions in a set order; being a public mutable list, any change a
        /// caller makes is seen everywhere.
        /// </summary>
        public static List<string> StaticCaption = new List<string>()
                                          {
                                              "Доход по основному месту работы",
                                              "Доход от педагогической и научной деятельности",
                                              "Доход от иной творческой деятельности",
                                              "Доход от вкладов в банках и иных кредитных организациях",
                                              "Доход от ценных бумаг и долей участия в коммерческих организациях"
                                          };

        public readonly static string CreateDate = "CreateDate";
        /// <summary>
        /// The element name that actually goes into files is "IsMain", whatever the field is
        /// called.
        /// </summary>
        public readonly static string TypeSpravka = "IsMain";
        /// <summary>
        /// This name is part of the window title and also names the subfolders in application data
        /// and in documents, so changing it moves where those files are looked for.
        /// </summary>
        public readonly static string SPO = "Справка БК+";

        public static void SetValue(TextBlock Ctrl, string Value)
        {
            Ctrl.Text = Value;
        }

        public static void SetValue(TextBox Ctrl, string Value)
        {
            Ctrl.Text = Value;
        }

        public static void SetValue(ComboBox Ctrl, string Value)
        {
            Ctrl.Text = Value;
        }

        public static void SetValue(DatePicker Ctrl, string Value)
        {
            // An empty or null value leaves the previously selected date in place rather than
            // clearing it.
            if (!string.IsNullOrEmpty(Value))
            {
                // DateTime.Parse follows the current culture and throws FormatException on text it
                // cannot read as a date.
                Ctrl.SelectedDate = DateTime.Parse(Value);
            }
        }

        /// <summary>
        /// Only ever checks the button; WPF clears the other radio buttons of the same group by
        /// itself.
        /// </summary>
        public static void SetValue(RadioButton Ctrl)
        {
            Ctrl.IsChecked = true;
        }

        public static bool ToBool(string Value)
        {
            // Convert.ToBoolean accepts "true"/"false" in any letter case, returns false for null
            // and throws FormatException on anything else; it reads back what the bool overload of
            // SaveToFileElement writes.
            return Convert.ToBoolean(Value);
        }

        public static void AddToGrid(Grid AGrid, UIElement AObj, int ACol, int ARow)
        {
            AGrid.Children.Add(AObj);
            Grid.SetColumn(AObj, ACol);
            Grid.SetRow(AObj, ARow);
        }

        public static void SaveToFileElement(XmlTextWriter writer, string ATitle, TextBlock ATB)
        {
            SaveToFileElement(writer, ATitle, ATB.Text);
        }

        public static void SaveToFileElement(XmlTextWriter writer, string ATitle, bool AValue)
        {
            // A bool is always written, since both "true" and "false" are non-empty.
            if (AValue)
            {
                SaveToFileElement(writer, ATitle, "true");
            }
            else
            {
                SaveToFileElement(writer, ATitle, "false");
            }
        }

        public static void SaveToFileElement(XmlTextWriter writer, string ATitle, DatePicker ADt)
        {
            // With no date selected nothing is written, so the element is simply absent from the
            // file.
            if (ADt.SelectedDate.HasValue)
            SaveToFileElement(writer, ATitle, ADt.SelectedDate.Value.ToString("dd.MM.yyyy"));
        }

        public static void SaveToFileElement(XmlTextWriter writer, string ATitle, ComboBox AValue)
        {
            SaveToFileElement(writer, ATitle, AValue.Text);
        }

        public static void SaveToFileElement(XmlTextWriter writer, string ATitle, TextBox AValue)
        {
            SaveToFileElement(writer, ATitle, AValue.Text);
        }

        public static void SaveToFileElement(XmlTextWriter writer, string ATitle, string AValue)
        {
            // A null or empty value produces no element at all, so in the saved file a blank field
            // and a field never written look the same; every overload above funnels into this
            // rule.
            if (!string.IsNullOrEmpty(AValue))
            {
                writer.WriteStartElement(ATitle);
                writer.WriteValue(AValue);
                writer.WriteEndElement();
            }
        }

        public static bool AskDelRow()
        {
            // True only when the user presses Yes; closing the box counts as No.
            return MessageBox.Show("Удалить строку?", "Удаление строки", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Joins with a comma only when both sides have text, e.g. ("a","b") gives "a, b", ("","b")
        /// gives "b" and ("a","") gives "a".
        /// </summary>
        public static string StrCheckValueAndAdd(string ADest, string ASource)
        {
            if (!string.IsNullOrEmpty(ASource))
            {
                if (!string.IsNullOrEmpty(ADest))
                {
                    ADest += ", ";
                }
                ADest += ASource;
            }
            return ADest;
        }

        public static void AddRowToGrid(Grid g, UIElement i)
        {
            RowDefinition rd = new RowDefinition();
            g.RowDefinitions.Add(rd);
            // The new row is the last one, so a grid with two rows gets a third and the element
            // goes into column 0 of row index 2.
            AddToGrid(g, i, 0, g.RowDefinitions.Count() - 1);
        }

        /// <summary>
        /// Формат числа с копейками
        /// </summary>
        /// <param name="ANumber">Число</param>
        /// <returns>Форматированная строка</returns>
        public static string FormatNumber(decimal ANumber)
        {
            return FormatNumber(ANumber, 2);
        }

        public static string FormatNumber(double ANumber)
        {
            return FormatNumber(ANumber, 2);
        }
        /// <summary>
        /// Форматирование числа
        /// </summary>
        /// <param name="ANumber">Число</param>
        /// <param name="count">Цифр после запятой</param>
        /// <returns>форматированное число</returns>
        public static string FormatNumber(decimal ANumber, int count)
        {
            string f = string.Empty;
            // Builds one zero per decimal place, e.g. count 2 gives "00" and the format "0.00".
            while (count != 0)
            {
                count--;
                f += "0";
            }

            // Values below 1 use a leading "0" because the "#" pattern would drop it (0.5 would
            // come out as ".50" instead of "0.50"); above that, one comma between digit
            // placeholders turns on grouping for the whole integer part, so 1234567.5 gives
            // "1,234,567.50" with the culture's separators.
            return ANumber < 1 ? string.Format("{0:0." + f + "}", ANumber) : string.Format("{0:#,###,###,###,###,###,###." + f + "}", ANumber);
        }

        public static string FormatNumber(double ANumber, int count)
        {
            string f = string.Empty;
            while (count != 0)
            {
                count--;
                f += "0";
            }

            // Although this pattern is shorter than the decimal one, grouping still covers every
            // digit, so doubles above a billion are grouped too.
            return ANumber < 1 ? string.Format("{0:0." + f + "}", ANumber) : string.Format("{0:#,###,###." + f + "}", ANumber);
        }

        /// <summary>
        /// The data files listed below are resolved against the folder of the process's entry
        /// executable.
        /// </summary>
        public readonly static string PathExecAssembly = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        public readonly static string PathCSS = Path.Combine(PathExecAssembly, @"CSS", @"Styles.css");

        public readonly static string MainWindowTitle = "СПО \"" + SPO + "\"";
        /// <summary>
        /// Version() runs during type initialisation, so the title carries the four-part assembly
        /// version.
        /// </summary>
        public readonly static string MainWindowTitleVersion = MainWindowTitle + " - " + Version();

        public static string GetTempDir()
        {
            // Unlike the two folder helpers below, this only builds the path and does not create
            // the directory.
            return Environment.GetEnvironmentVariable("TEMP") + "\\SPO";
        }

        public static string GetDirApplicationData()
        {
            string result = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            result += "\\" + SPO;

            // Creating the folder on every call means callers can write into the returned path at
            // once; GetDirMyDocs below keeps the same rule.
            if (!Directory.Exists(result))
            {
                Directory.CreateDirectory(result);
            }
            return result;
        }

        public static string GetDirMyDocs()
        {
            string result = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            result += "\\" + SPO;

            if (!Directory.Exists(result))
            {
                Directory.CreateDirectory(result);
            }
            return result;
        }

        public static HyperParagraph GetHyperlinkBank()
        {
            string url = "http://www.cbr.ru/currency_base/daily.aspx";
            var paragraph = new Paragraph();
            paragraph.Inlines.Add(new Run("б) Информацию о курсах валют на заданную дату, устанавливаемых ежедневно, можно найти на сайте Центрального банка Российской Федерации по адресу: "));
            var hyperlink = new Hyperlink(new Run(url)) { NavigateUri = new Uri(url) };
            paragraph.Inlines.Add(hyperlink);
            // The hyperlink is handed back with its paragraph so the caller can hook it, since a
            // WPF Hyperlink outside a navigation host does not open its address on its own.
            return new HyperParagraph(paragraph, hyperlink);
        }

        public static HyperParagraph GetHyperlinkMetal()
        {
            string url = "http://www.cbr.ru/hd_base/?PrtId=metall_base_new";
            var paragraph = new Paragraph();
            paragraph.Inlines.Add(new Run("с) Сведения об учетных ценах на аффинированные драгоценные металлы, устанавливаемые Центральным банком Российской Федерации, могут быть найдены на его официальном сайте по адресу "));
            var hyperlink = new Hyperlink(new Run(url)) { NavigateUri = new Uri(url) };
            paragraph.Inlines.Add(hyperlink);
            return new HyperParagraph(paragraph, hyperlink);
        }

        /// <summary>
        /// The title is assembled from these parts, e.g. the prefix plus HelpTitleOnSelf gives
        /// "Представление сведений о себе", with HelpTitleEnd placed before whatever follows.
        /// </summary>
        public readonly static string HelpTitlePrefix = "Представление сведений о ";
        public readonly static string HelpTitleOnSelf = "себе";
        public readonly static string HelpTitleOnFamilyMember = "супруге";
        public readonly static string HelpTitleOnImperfectChild = "несовершеннолетнем ребенке";
        public readonly static string HelpTitleOnFail = "Заявление о невозможности представить сведения на";
        public readonly static string HelpTitleEnd = " от ";

        /// <summary>
        /// These strings are XML element names, so renaming any of them breaks the reading of files
        /// saved earlier.
        /// </summary>
        public readonly static string onFailInfo = "onFailInfo";
        public readonly static string Who_Present_FIO = "Who_Present_FIO";
        public readonly static string Who_Present_PassportData = "Who_Present_PassportData";
        public readonly static string Who_Present_PlaceWork = "Who_Present_PlaceWork";
        public readonly static string Who_Present_PlaceRegistration = "Who_Present_PlaceRegistration";
        public readonly static string Who_Present_Birthday = "Who_Present_Birthday";

        public readonly static string PersonalData = "Personal_Data";
        public readonly static string PassportData = "Passport_Data";
        public readonly static string PlaceOfWork = "Place_Of_Work";
        public readonly static string PlaceOfRegistration = "Place_Of_Registration";

        public readonly static string HelpFor = "Help_For";

        public readonly static string FormCode = "form_code";
        public readonly static string TemplateFileName = "*";
        
        /// <summary>
        /// Evaluating this path calls GetDirApplicationData, so the folder exists once Const is
        /// first used.
        /// </summary>
        public readonly static string RecentFile = Path.Combine(GetDirApplicationData(),"RecentList.xml");
        public readonly static string SprFile = Path.Combine(PathExecAssembly, @"Files", @"Sprs.xml");
        public readonly static string PostFile = Path.Combine(PathExecAssembly, @"Files", @"Post.xml");
        public readonly static string FoivFile = Path.Combine(PathExecAssembly, @"Files", @"okogu.xml");
        public readonly static string CountriesFile = Path.Combine(PathExecAssembly, @"Files", @"Countries.xml");
        public readonly static string DirectoryVersionFile = Path.Combine(PathExecAssembly, @"Files", @"DirectoryVersion.xml");
        public readonly static string FIASDir = Path.Combine(PathExecAssembly, @"Files", @"FIAS");
        public readonly static string HowToFillFile = Path.Combine(PathExecAssembly, @"Files", @"Методические рекомендации.pdf");
        public readonly static string UkazFile = Path.Combine(PathExecAssembly, @"Files", @"Ukaz.rtf");

        public static RecentFileInfo SaveToFile(saveToFile sTF)
        {
            RecentFileInfo rfi = null;

            try
            {
                bool isSave = true;
                string fileNameSave = string.Empty;

                // A dialog is shown when the document has never been saved or when either flag
                // asks for a new file; otherwise the current file is overwritten without asking.
                if (string.IsNullOrEmpty(sTF.SourceFile) || sTF.SI.IsClarify || sTF.SI.IsCNOTBOE)
                {
                    SaveFileDialog sfd = new SaveFileDialog();
                    // The suggested file name comes from the source page's template, so that page
                    // must implement ISaveList.
                    var iSave = sTF.SourcePage as ISaveList;

                    if (string.IsNullOrEmpty(sTF.Path))
                    {
                        // Without a remembered path the dialog starts in the per-user documents
                        // subfolder, which GetDirMyDocs creates if needed.
                        sfd.InitialDirectory = Path.GetFullPath(GetDirMyDocs());
                    }
                    else
                    {
                        sfd.InitialDirectory = Path.GetFullPath(sTF.Path);
                    }
                    string ext = @".xml";
                    sfd.FileName = iSave.GetFileNameTemplate() + ext;

                    if (sTF.SI.IsClarify)
                    {
                        // A clarifying declaration gets the "Ут_" prefix so it does not suggest
                        // the name of the base file.
                        sfd.FileName = "Ут_" + sfd.FileName;
                    }

                    sfd.DefaultExt = ext;
                    sfd.Filter = "Xml Files (.xml)|*.xml";

                    // ShowDialog returns bool?, and comparing with true treats both cancel and
                    // null as "no file", which leaves fileNameSave empty.
                    if (sfd.ShowDialog() == true)
                    {
                        fileNameSave = sfd.FileName; //полный путь до выбранного файла
                        // Both flags are reset only once a name is chosen: after a cancel the next
                        // save asks again instead of overwriting the base file.
                        sTF.SI.IsCNOTBOE = sTF.SI.IsClarify = false;
                    }
                }
                else
                {
                    fileNameSave = sTF.SourceFile; //перезаписываем текущий файл
                }

                // On cancel nothing is written and null is returned, the same result the caller
                // gets after an error.
                if (!string.IsNullOrEmpty(fileNameSave))
                {
                    // The XML itself is produced by Page, not SourcePage, using the numeric form
                    // code; its success flag is kept in the recent-file entry rather than stopping
                    // the save.
                    isSave = (sTF.Page as IParentPage).GetXml(fileNameSave, (int)sTF.Code);
                    rfi = new RecentFileInfo(fileNameSave, sTF.SourcePage as IFIOInfo, (int)sTF.Code, isSave);
                }
            }
            catch (Exception)
            {
                // Any exception is reported only through this message; rfi stays null because it
                // is assigned only after the RecentFileInfo constructor returns.
                MessageBox.Show("При сохранении файла возникла ошибка. Обратитесь, пожалуйста, в службу технической поддержки", "Ошибка", MessageBoxButton.OK);
            }

            return rfi;
        }

        public static bool IsGoodFill(IEnumerable<object> Items)
        {
            bool result = true;

            // Each item is cast to IItemData by the foreach, so an element that does not implement
            // it throws InvalidCastException.
            foreach (IItemData item in Items)
            {
                // Items with no data count as valid; an empty sequence therefore yields true, and
                // the loop stops at the first invalid item.
                if (item.GetItemData() != null && !item.GetItemData().IsValid)
                {
                    result = false;
                }

                if (!result)
                {
                    break;
                }
            }
            return result;
        }

        public static T GetFirstChildOfType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
            {
                return null;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                var child = VisualTreeHelper.GetChild(dependencyObject, i);
                // The search is depth-first: each child is tested before its own descendants, so
                // the match nearest the front of the tree order wins, and null comes back when
                // none is found.
                var result = (child as T) ?? GetFirstChildOfType<T>(child);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        static public string Version()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        
        /// <summary>
        /// Рассчитываем возраст на конец предыдущего года
        /// </summary>
        public static int CalcAgeLessOneYear(DateTime bday)
        {
            // The reference day is the last day of the previous year, so this is the age reached
            // by the end of the reporting year.
            DateTime today = new DateTime(DateTime.Now.Year - 1, 12, 31);
            int age = today.Year - bday.Year;
            // Because the reference day is the last day of a year, this decrement applies only
            // when bday carries a time of day after midnight on the last day of its year;
            // otherwise the result is the plain year difference, e.g. born five years before the
            // reference year gives 5.
            if (bday > today.AddYears(-age)) age--;
            return age;
        }
        
        /// <summary>
        /// Version of the declaration file that was opened last.
        /// </summary>
        public static VersionNumber VersionFile { get; set; }

        /// <summary>
        /// Refills the list of a combo box with the "value" column of a directory table, in row
        /// order.
        /// </summary>
        public static void FillComboBox(Controls.comboBox combo, DataTable table)
        {
            // The list is cleared first, so repeated calls replace the items instead of appending;
            // the table must have a column named "value" or the row indexer throws
            // ArgumentException.
            combo.Clear();
            foreach (DataRow row in table.Rows)
            {
                // A DBNull cell turns into an empty item.
                combo.ItemsAdd(new ComboBoxItem { Content = row["value"].ToString() });
            }
        }

        /// <summary>
        /// The state-on date of the declaration, from the title sheet that shows the reporting
        /// data; the handler, when given, learns of each later change of that date.
        /// </summary>
        public static DateTime GetStateOnValidate(GlobalData gData, EventHandler<OnChangeDate> handler)
        {
            return GetDateValidate(GetHelpAvailable(gData).stateon, handler);
        }

        /// <summary>
        /// The first day of the reporting period; the handler learns of its changes.
        /// </summary>
        public static DateTime GetStartPeriodValidate(GlobalData gData, EventHandler<OnChangeDate> handler)
        {
            return GetDateValidate(GetHelpAvailable(gData).period_from, handler);
        }

        /// <summary>
        /// The last day of the reporting period; the handler learns of its changes.
        /// </summary>
        public static DateTime GetEndPeriodValidate(GlobalData gData, EventHandler<OnChangeDate> handler)
        {
            return GetDateValidate(GetHelpAvailable(gData).period_to, handler);
        }

        /// <summary>
        /// The year the reporting period ends in.
        /// </summary>
        public static int GetYearPeriodTo(GlobalData gData)
        {
            // Passing null subscribes no handler, so this only reads the current value.
            return GetEndPeriodValidate(gData, null).Year;
        }

        /// <summary>
        /// Only the title sheet of the person the declaration is given by shows the reporting
        /// data; on the other title sheets that part is hidden.
        /// </summary>
        private static TitleList.HelpAvailable GetHelpAvailable(GlobalData gData)
        {
            // First throws InvalidOperationException when no title sheet has its reporting block
            // visible; if several do, the earliest in page order is used.
            return gData.ParentPage.GetListPage().OfType<onSelfTitleList>()
                .Select(page => page.helpAvailabe)
                .First(help => help.Visibility == Visibility.Visible);
        }

        private static DateTime GetDateValidate(Controls.datePicker date, EventHandler<OnChangeDate> handler)
        {
            if (handler != null)
            {
                // Removing before adding keeps one subscription per handler, so calling a getter
                // repeatedly does not make the handler fire several times per change.
                date.onChangedDate -= handler;
                date.onChangedDate += handler;
            }
            // An empty date picker yields today's date instead of null, so callers always receive
            // a usable value.
            return date.SelectedDate ?? DateTime.Today;
        }

        /// <summary>
        /// Built from the four parts of the executing assembly's version, the same numbers that
        /// Version() returns as text.
        /// </summary>
        public readonly static VersionNumber VersionMain = new VersionNumber(
                                                                Assembly.GetExecutingAssembly().GetName().Version.Major,
                                                                Assembly.GetExecutingAssembly().GetName().Version.Minor,
                                                                Assembly.GetExecutingAssembly().GetName().Version.Build,
                                                                Assembly.GetExecutingAssembly().GetName().Version.Revision
                                                           );
    }
}

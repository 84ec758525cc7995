/*
 * A WPF page edits a statement that the applicant cannot submit income, property and obligation
 * information for listed relatives, and prints it as HTML. The form holds an addressee, the
 * applicant's own details, reasons, measures taken, additional materials and a growing list of
 * person rows. Every edit flags the parent page as modified. The Data property converts between
 * the controls and a FailData object in both directions. A print driver walks four blocks through
 * First, GetBlock, Next and Eof; each block copies the values it prints into m_PrintData, which
 * GetPrintData hands back together with the selected person's title data.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using SPO.Main;
using SPO.DataClass;
using System.Collections;
using SPO.Validation;
using SPO.Controls;
using System.Linq;

namespace SPO
{
    public partial class onFailTitleList : Page, ISaveList, IFIOInfo, ILoad, IChecks, IPrint2, IFIO
    {
        /// <summary>
        /// Shared application data; its ParentPage keeps the modified flag and opens the method
        /// window.
        /// </summary>
        private GlobalData gData;
        public SectionType Section
        {
            get { return section; }
        }

        /// <summary>
        /// Filled by onSelect with the chosen person's personal and passport data and sent as
        /// SelfTitleData by GetPrintData; it stays null until a person has been chosen.
        /// </summary>
        public SelfTitleListData PersonInfo { get; set; }

        /// <summary>
        /// Collects the values the print blocks have rendered so far; First and ResetPrintData
        /// replace it with an empty FailData.
        /// </summary>
        private FailData m_PrintData;
        /// <summary>
        /// Kept in the same order as the rows in GridPersonInfo and as Data.Persons, which is what
        /// lets the Data setter match rows by index.
        /// </summary>
        private List<PersonInfo> PersonInfoList = new List<PersonInfo>();
        private int PageIndex;
        private Print.Print2 failPrint2;
        private SectionType section;
        private Main.ExpandCollapse EC;
        /// <summary>
        /// Index of the block GetBlock renders next: 0 to 3 are valid and Eof reports true from 4.
        /// </summary>
        private int blockIndex;
        /// <summary>
        /// Block that Back starts replaying from; ResetCounters sets it back to zero.
        /// </summary>
        private int prev_blockIndex;
        private int width;
        /// <summary>
        /// Measures text in Calibri 12 so that long fields can be split into pieces that fit a
        /// given pixel width.
        /// </summary>
        private Print.TextTrimmer Trimmer = new Print.TextTrimmer("Calibri", 12);
        /// <summary>
        /// Page size and reference id come from the print driver; CurrentPageDiv is pointed at each
        /// block's root so the helper methods write into the block being built.
        /// </summary>
        HTMLSettings Settings = new HTMLSettings();

        /// <summary>
        /// Starts with a single collapsed empty person row and routes every section's change event
        /// to onModifed. SelfInfo must be initialised before PersonDataIsEnabled runs, because that
        /// method reads the SelfInfo controls.
        /// </summary>
        public onFailTitleList(GlobalData AGlobalData, int AIndex)
        {
            InitializeComponent();
            this.gData = AGlobalData;
            this.PageIndex = AIndex;
            this.section = SPO.DataClass.SectionType.Fail_TitlePage;

            AddPersonInfo(GridPersonInfo, null, false);
            SelfInfo.OnChanged += new EventHandler<RoutedEventArgs>(onModifed);
            Because.OnChanged += new EventHandler<RoutedEventArgs>(onModifed);
            DopInfo.OnChanged += new EventHandler<RoutedEventArgs>(onModifed);
            Measures.OnChanged += new EventHandler<RoutedEventArgs>(onModifed);

            SelfInfo.Init(gData);
            PersonDataIsEnabled();
        }

        /// <summary>
        /// Locks the addressee, sex, position type, position and subdivision fields. The surname,
        /// name and patronymic fields stay editable only while they already hold text, so the
        /// result depends on what was loaded or selected just before the call.
        /// </summary>
        private void PersonDataIsEnabled()
        {
            Statement.IsEnabled = false;

            SelfInfo.SelectedSex.IsEnabled = false;
            SelfInfo.surname.IsEnabled = !string.IsNullOrEmpty(SelfInfo.surname.Text);
            SelfInfo.name.IsEnabled = !string.IsNullOrEmpty(SelfInfo.name.Text);
            SelfInfo.patronymic.IsEnabled = !string.IsNullOrEmpty(SelfInfo.patronymic.Text);
            SelfInfo.TypeOfPositions.IsEnabled = false;
            SelfInfo.UC_IS_Position.IsEnabled = false;
            SelfInfo.StructuralSubdivision.IsEnabled = false;
        }

        public string GetFileNameTemplate()
        {
            // Uses the short date format of the current culture, so the generated file name
            // changes with the day and the locale.
            string date = DateTime.Now.ToShortDateString();
            return "Заявление о невозможности предоставить сведения на " + date;
        }

        public string caption()
        {
            return "Заявление о невозможности представить сведения";
        }

        public string GetFIOSurName()
        {
            return "Заявление о невозможности предоставить сведения";
        }

        public string GetFIOName()
        {
            return string.Empty;
        }

        public string GetStateOn()
        {
            return DateTime.Now.ToShortDateString();
        }

        /// <summary>
        /// Returns the date exactly one year before today, in short date format.
        /// </summary>
        public string GetReportDate()
        {
            DateTime dt = DateTime.Now.AddYears(-1);
            return dt.ToShortDateString();
        }

        /// <summary>
        /// The addressee, the applicant's surname and name, the reasons, the specified information
        /// and each listed person's whose-data, surname and name; patronymics and the additional
        /// materials may stay empty.
        /// </summary>
        public bool IsGoodFill()
        {
            // Data builds a new FailData from the controls on each read, so it is read once here.
            // An empty person list adds nothing to the check and therefore passes.
            FailData d = Data;
            return new[] { d.Statement, d.SelfInfo.surname, d.SelfInfo.name, d.Reason, d.SpecifiedInformation }
                .Concat(d.Persons.SelectMany(p => new[] { p.whose_data, p.surname, p.name }))
                .All(s => !string.IsNullOrWhiteSpace(s));
        }

        bool IsModifed
        {
            get
            {
                return gData.ParentPage.GetModifed();
            }
            // The flag is forwarded only when a parent page exists.
            set
            {
                if (value)
                {
                    IsGoodFill();
                }
                if (gData.ParentPage != null)
                {
                    gData.ParentPage.SetModifed(value);
                }
            }
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            IsModifed = true;
        }

        private void MetodInfo_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowMethodWin((int)MethodList.TitleList);
        }

        /// <summary>
        /// A row added by the user starts expanded, unlike the collapsed row created by the
        /// constructor.
        /// </summary>
        private void Add_PersonInfo_Click(object sender, RoutedEventArgs e)
        {
            AddPersonInfo(GridPersonInfo, null, true);
            IsModifed = true;
        }

        /// <summary>
        /// Creates a fresh row when none is given, wires its modify and delete events, appends it
        /// to the grid and the list, then refreshes delete-button visibility on all rows.
        /// </summary>
        private void AddPersonInfo(Grid g, PersonInfo Item, bool IsExpanded)
        {
            if (Item == null)
            {
                Item = new PersonInfo(gData);
            }
            Item.OnModifed += new EventHandler<RoutedEventArgs>(onModifed);
            Item.OnDelete += new EventHandler<RoutedEventArgs>(onDelete);
            Item.expander.IsExpanded = IsExpanded;

            Const.AddRowToGrid(g, Item);

            PersonInfoList.Add(Item);
            CheckEnableBtDel();
        }

        /// <summary>
        /// Delete buttons are shown only while there are at least two rows, so the last remaining
        /// row cannot be removed through its own button.
        /// </summary>
        private void CheckEnableBtDel()
        {
            bool b = false;
            if (PersonInfoList.Count > 1)
                b = true;

            foreach (PersonInfo pi in PersonInfoList)
                pi.ShowBtDel = b;
        }

        private void onModifed(object sender, RoutedEventArgs e)
        {
            IsModifed = true;
        }

        /// <summary>
        /// The grid is cleared and rebuilt from the list after a removal, so the remaining rows are
        /// re-added in list order without a gap where the deleted row was.
        /// </summary>
        private void onDelete(object sender, RoutedEventArgs e)
        {
            PersonInfo Item = (PersonInfo) sender;
            PersonInfoList.Remove(Item);
            GridPersonInfo.RowDefinitions.Clear();
            GridPersonInfo.Children.Clear();
            foreach (PersonInfo pi in PersonInfoList)
                Const.AddRowToGrid(GridPersonInfo, pi);
            CheckEnableBtDel();
            IsModifed = true;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsModifed = true;
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            IsModifed = true;
        }

        /// <summary>
        /// Collects the four fixed section expanders plus one per person row and passes them to
        /// ExpandCollapse, which works on all of them at once.
        /// </summary>
        private void ExpandAll_Click(object sender, RoutedEventArgs e)
        {
            List<Expander> eList = new List<Expander>() { 
                SelfInfo.expander, 
                Because.expander,
                DopInfo.expander,
                Measures.expander
            };

            foreach (PersonInfo p in PersonInfoList)
                eList.Add(p.expander);

            EC = new SPO.Main.ExpandCollapse(eList);
            EC.DoIt();
        }

        public FailData Data
        {
            get
            {
                // Person data is taken from the rows in list order.
                return new FailData() { 
                    Statement = Statement.Text,
                    Reason = Because.Value,
                    SpecifiedInformation = Measures.Value, 
                    SelfInfo = SelfInfo.Data ,
                    AdditionalMaterialsList = DopInfo.DopInfoList,
                    Persons = (from PersonInfo p in PersonInfoList select p.Data).ToList()
                };
            }
            set
            {
                if (value != null)
                {
                    Statement.Text = value.Statement;
                    Because.Value = value.Reason;
                    Measures.Value = value.SpecifiedInformation;
                    SelfInfo.Data = value.SelfInfo;
                    DopInfo.DopInfoList = value.AdditionalMaterialsList;

                    // Rows are matched to persons by index and new rows are added whenever the
                    // list runs short. For example, 3 persons and 1 existing row fill row 0, then
                    // add rows 1 and 2 expanded. Rows beyond the incoming count are left as they
                    // are.
                    if (value.Persons != null)
                    {
                        for (int i = 0; i < value.Persons.Count; i++)
                        {
                            if (PersonInfoList.Count == i)
                            {
                                this.AddPersonInfo(GridPersonInfo, null, true);
                            }

                            PersonInfo item = this.PersonInfoList[i];
                            if (item != null)
                            {
                                item.Data = value.Persons[i];
                            }
                        }
                    }

                    // Runs after SelfInfo has been filled, because which name fields stay editable
                    // depends on the text that was just loaded.
                    PersonDataIsEnabled();
                }
            }
        }

        /// <summary>
        /// Returns the type's default (null for string) when there is no job, so callers need no
        /// null check of their own.
        /// </summary>
        T Get<T>(Job job, Func<Job, T> getter)
        {
            return job == null ? default(T) : getter(job);
        }

        /// <summary>
        /// Looks the id up in the position-type directory and gives an empty string when it is not
        /// found.
        /// </summary>
        string GetNamePostType(int id)
        {
            string sret = string.Empty;
            Item2Prop item = FuncDirs.SelectItem(Dirs.Instance.TypeOfPositions, id);
            if (item != null)
                sret = item.Value;

            return sret;
        }

        string GetNamePostType(Job job)
        {
            string sret = string.Empty;

            int? ptid = null;
            if (job != null)
            {
                // A non-empty code is parsed with int.Parse, which throws on non-numeric text.
                // With a code, the directory name is used; without one, the free-text PostType is
                // used.
                string str = Get<string>(job, j => j.PostTypeCode);
                if (!string.IsNullOrEmpty(str))
                    ptid = int.Parse(str);

                sret = ptid != null ? GetNamePostType(ptid.Value) : Get<string>(job, j => j.PostType);
            }

            return sret;
        }

        string GetNamePost(Job job)
        {
            string sret = string.Empty;

            Position p = null;
            if (job != null)
            {
                // A non-empty PostCode is parsed as a Guid, which throws when the text is not a
                // Guid. If no position matches, the free-text Post is used instead.
                string uid = Get<string>(job, j => j.PostCode);
                if (!string.IsNullOrEmpty(uid))
                    p = FuncPosition.SelectPosition(Guid.Parse(uid));

                sret = p != null ? p.Name : Get<string>(job, j => j.Post);
            }

            return sret;
        }

        /// <summary>
        /// Fills the applicant section from the person picked in the selection dialog.
        /// </summary>
        void onSelect(object sendder, PersonSelectDataEventArgs e)
        {
            if (e.Model != null)
            {
                PersonalInfoFailData PersonData = new PersonalInfoFailData()
                {
                    ismale = e.Model.SelfTitleData.PersonalInfo.Sex == SPO.DataClass.Sex.Male,
                    name = e.Model.SelfTitleData.PersonalInfo.FirstName,
                    surname = e.Model.SelfTitleData.PersonalInfo.SecondName,
                    patronymic = e.Model.SelfTitleData.PersonalInfo.ThirdName
                };

                Job job = null;
                // A person who is not working contributes only an occupation. Otherwise the
                // public-service record or the ordinary job record is chosen, and position type,
                // position and subdivision are read from that record.
                if (!e.Model.SelfTitleData.PlaceWork.IsWorking)
                {
                    PersonData.positionName = e.Model.SelfTitleData.PlaceWork.Occupation;
                }
                else
                {
                    if (e.Model.SelfTitleData.PlaceWork.IsPublicService)
                        job = e.Model.SelfTitleData.PlaceWork.PublicService;
                    else
                        job = e.Model.SelfTitleData.PlaceWork.Job;
                }
                
                if (job != null)
                {
                    PersonData.typeposition = GetNamePostType(job);
                    PersonData.positionName = GetNamePost(job);
                    PersonData.structural_subdivision = job.Subdivision;
                }

                SelfInfo.Data = PersonData;

                // The addressee is taken from the selected person's HelpAvailable.To.
                Statement.Text = e.Model.CurrentPersonData.HelpAvailable.To;

                PersonDataIsEnabled();

                // Keeps the personal and passport info so that GetPrintData can attach it to the
                // printed model.
                PersonInfo = new SelfTitleListData()
                {
                    PersonalInfo = e.Model.SelfTitleData.PersonalInfo,
                    PassportInfo = e.Model.SelfTitleData.PassportInfo
                };

                IsModifed = true;
            }
        }

        /// <summary>
        /// The dialog reports the choice through onSelect; the page changes only if a model is
        /// returned.
        /// </summary>
        private void BtOtherPerson_Click(object sender, RoutedEventArgs e)
        {
            PersonSelectData sel = new PersonSelectData();
            sel.OnSelect += new EventHandler<PersonSelectDataEventArgs>(onSelect);
            sel.Select();
        }

        public int PrevBlockIndex { get { return prev_blockIndex; } set { prev_blockIndex = value; } }
        public int BlockIndex { get { return blockIndex; } }

        public SPO.Main.Note[] GetNotes()
        {
            return new Note[] {
            };
        }

        /// <summary>
        /// Starts a print pass: resets the block index, copies page size and document id into
        /// Settings and clears the collected print data.
        /// </summary>
        public void First(Print.Print2 print2)
        {
            blockIndex = 0;

            Settings.PageWidth = print2.page_width;
            Settings.ReferenceID = print2.docGuid;
            Settings.PageHeight = print2.page_height;
            width = print2.page_width;
            m_PrintData = new FailData();
        }

        public bool Eof()
        {
            // Four blocks are produced, with indexes 0 to 3.
            return blockIndex > 3;
        }

        public void Next()
        {
            blockIndex++;
        }

        /// <summary>
        /// Steps back by restarting and re-rendering the earlier blocks, so m_PrintData holds again
        /// what those blocks copied. For example, with blockIndex 3 and prev_blockIndex 0, bi is 2:
        /// blocks 0 and 1 are rendered, blockIndex ends at 2, and that becomes the new replay
        /// start.
        /// </summary>
        public void Back(Print.Print2 print2)
        {
            int bi = blockIndex - 1;
            this.First(print2);
            blockIndex = prev_blockIndex;
            while (blockIndex < bi)
            {
                GetBlock(print2);
                blockIndex++;
            }
            prev_blockIndex = blockIndex;
        }

        /// <summary>
        /// Page size is refreshed on every call. Block 0 also calls First, so each pass that starts
        /// from the top clears the collected data. Any index outside 0 to 3 returns null.
        /// </summary>
        public Print.PrintResult GetBlock(Print.Print2 print2)
        {
            Print.PrintResult res = null;
            Settings.PageHeight = print2.page_height;
            Settings.PageWidth = print2.page_width;

            if (blockIndex == 0)
            {
                First(print2);
            }

            switch (blockIndex)
            {
                case 0:
                    res = GetBlock1(print2);
                    break;
                case 1:
                    res = GetBlock2(print2);
                    break;
                case 2:
                    res = GetBlock3(print2);
                    break;
                case 3:
                    res = GetBlock4(print2);
                    break;
            }

            return res;
        }

        /// <summary>
        /// Block 0 holds the header and title. failPrint2 is set before Header runs, because Header
        /// prints the driver's reference data from it.
        /// </summary>
        public Print.PrintResult GetBlock1(Print.Print2 print2)
        {
            TagBuilder builder = new TagBuilder();

            Settings.CurrentPageDiv = builder.Root;

            failPrint2 = print2;

            Header(builder);

            TitleFail(builder);

            return new Print.PrintResult()
            {
                Html = builder.Render(),
                PrintModel = new DataClass.Model() { FailData = m_PrintData }
            };
        }

        /// <summary>
        /// Block 1 holds the relatives list and the reasons.
        /// </summary>
        public Print.PrintResult GetBlock2(Print.Print2 print2)
        {
            TagBuilder builder = new TagBuilder();

            Settings.CurrentPageDiv = builder.Root;

            Members(builder);

            Reasons(builder);

            return new Print.PrintResult()
            {
                Html = builder.Render(),
                PrintModel = new DataClass.Model() { FailData = m_PrintData }
            };
        }

        public Print.PrintResult GetBlock3(Print.Print2 print2)
        {
            TagBuilder builder = new TagBuilder();

            Settings.CurrentPageDiv = builder.Root;

            // Blocks that do not land on the first page get 25px of top padding.
            if (print2.PageIndex > 1)
                Settings.CurrentPageDiv.Style("padding", "25px 0px 0px 0px");

            ActionsWith(builder);

            return new Print.PrintResult()
            {
                Html = builder.Render(),
                PrintModel = new DataClass.Model() { FailData = m_PrintData }
            };
        }

        /// <summary>
        /// Block 3, the last one, holds the additional materials and the signature area.
        /// </summary>
        public Print.PrintResult GetBlock4(Print.Print2 print2)
        {
            TagBuilder builder = new TagBuilder();

            Settings.CurrentPageDiv = builder.Root;

            if (print2.PageIndex > 1)
                Settings.CurrentPageDiv.Style("padding", "25px 0px 0px 0px");

            AdditionalMaterials(builder);

            Signature(builder);

            return new Print.PrintResult()
            {
                Html = builder.Render(),
                PrintModel = new DataClass.Model() { FailData = m_PrintData }
            };
        }

        public string GetHeader(Print.Print2 print2)
        {
            string sRet = string.Empty;

            sRet += "<!--header onFail-->\n";

            return sRet;
        }

        public string GetFooter(Print.Print2 print2)
        {
            string sRet = string.Empty;

            // Appends the driver's div markup ahead of the footer marker.
            sRet += print2.div(); 

            sRet += "<!--footer onFail-->\n";

            return sRet;
        }

        public bool IsTable()
        {
            return false;
        }

        /// <summary>
        /// Joins the rows with ", ". Within a row, whose-data, name and patronymic are appended in
        /// that order, and a space follows whose-data and name only once the string built so far is
        /// non-empty.
        /// </summary>
        public string GetMembers()
        {
            string str = string.Empty;

            foreach (PersonInfo pi in PersonInfoList)
            {
                if (!string.IsNullOrEmpty(str))
                    str += ", ";

                if(!string.IsNullOrEmpty(pi.Data.whose_data))
                    str += pi.Data.whose_data;                

                if (!string.IsNullOrEmpty(str))
                    str += " ";
                
                if(!string.IsNullOrEmpty(pi.Data.name))
                    str += pi.Data.name;

                if (!string.IsNullOrEmpty(str))
                    str += " ";

                if(!string.IsNullOrEmpty(pi.Data.patronymic))
                    str += pi.Data.patronymic;
            }

            return str;
        }

        public void ResetCounters()
        {
            prev_blockIndex = 0;
        }
        /// <summary>
        /// Returns a single Fail-form model that carries the current version, the selected person's
        /// title data (possibly null) and whatever the blocks have collected so far.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(SPO.Print.Print2 print2)
        {
            return new BaseData[]
            {
                new DataClass.Model() 
                {
                    Form = FormCode.Fail,
                    Version = Const.VersionMain,
                    SelfTitleData = PersonInfo,
                    FailData = m_PrintData
                }
            };
        }
        public void ResetPrintData()
        {
            m_PrintData = new FailData();
        }
        public string GetFIO()
        {
            return SelfInfo.Data.GetFIO(false);
        }
        public string GetDolgnost()
        {
            return string.Empty;
        }
        /// <summary>
        /// A statement has no reference type.
        /// </summary>
        public ReferenceType RefType
        {
            get { return ReferenceType.WithoutType; }
        }

        /// <summary>
        /// Builds a two-column table. The left half carries the driver's reference type, position,
        /// name, print date, version and id, but only once failPrint2 is set. The right half
        /// carries the addressee, the applicant and the job line, each with its hint row.
        /// </summary>
        HtmlTag Header(TagBuilder builder)
        {
            HtmlTag div = Settings.CurrentPageDiv;

            HtmlTag outerTable = builder.Create("table", div)
                .Style("margin-top", "15px");

            HtmlTag outerRow = builder.Create("tr", outerTable);

            HtmlTag outerLeftColumn = builder.Create("td", outerRow)
                .Attribute("width", "50%")
                .Attribute("align", "left");

            HtmlTag outerRightColumn = builder.Create("td", outerRow)
                .Attribute("width", "50%");

            if (failPrint2 != null)
            {
                builder.Create("div", outerLeftColumn)
                .Attribute("align", "left")
                .Style("padding", "0px 0px 0px 0px");

                builder.CreateTable(outerLeftColumn).
                Row(r => r.Column(
                        col => col.InnerText(failPrint2.RefType).Attribute("align", "center")
                        )
                    ).
                Row(r => r.Column(
                        col => col.InnerText(failPrint2.Dolgnost).Attribute("align", "center")
                        )
                    ).
                Row(r => r.Column(
                        col => col.InnerText(failPrint2.FIO).Attribute("align", "center")
                        )
                    ).
                Row(r => r.Column(
                        col => col.InnerText(failPrint2.Str_dt_print).Attribute("align", "center")
                        )
                    ).Row(r => r.Column(
                        col => col.InnerText(failPrint2.Str_version).Attribute("align", "center")
                        )
                    ).Row(r => r.Column(
                        col => col.InnerText(failPrint2.Str_guid).Attribute("align", "center")
                        )
                    ).Class("TitleHeader");
            }
            
            HtmlTag tc = builder.Create("div", outerRightColumn)
                .Class("Header");

            HtmlTag table = builder.Create("table", tc);

            HtmlTag row = builder.Create("tr", table);

            builder.Create("td", row).InnerText("В")
                .Style("width", "1%")
                .Style("vertical-align", "top");

            // The addressee is split to half the page width and the pieces are joined back with
            // spaces. For example, a page 700 wide gives pieces sized for 350.
            builder.Create("td", row).InnerText(string.Join(" ", Trimmer.Trim(Data.Statement.ToHTML(), Settings.PageWidth/2d)))
                .Class("BorderBottom");
            // The addressee and, further down, the applicant data are recorded as printed in this
            // block.
            m_PrintData.Statement = Data.Statement;

            row = builder.Create("tr", table);

            builder.Create("td", row).Attribute("colspan", "2").InnerText("(куда направляется заявление)")
                .Class("Hint");

            row = builder.Create("tr", table);

            builder.Create("td", row).InnerText("от")
                .Style("vertical-align", "top")
                .Style("width", "20px");

            builder.Create("td", row).InnerText(Data.GetFIO().ToHTML())
                .Class("BorderBottom");

            row = builder.Create("tr", table);

            builder.Create("td", row).Attribute("colspan", "2").Class("Hint")
                .InnerText("(Ф.И.О.)");

            row = builder.Create("tr", table);

            builder.Create("td", row).Attribute("colspan", "2").InnerText(Data.GetJobPhone().ToHTML())
                .Class("BorderBottom");
            m_PrintData.SelfInfo = Data.SelfInfo;


            row = builder.Create("tr", table);

            builder.Create("td", row).Attribute("colspan", "2").InnerText("(должность, структурное подразделение, телефоны)")
                .Class("Hint");

            return tc;
        }

        HtmlTag TitleFail(TagBuilder builder)
        {
            HtmlTag div = builder.Create("div", Settings.CurrentPageDiv);

            div.Class("Center");

            builder.Create("h3", div).InnerText("Заявление");

            return div;
        }

        HtmlTag Members(TagBuilder builder)
        {
            HtmlTag table = builder.Create("table", Settings.CurrentPageDiv);

            HtmlTag row = builder.Create("tr", table);

            builder.Create("td", row)
                .InnerText("Сообщаю, что я не имею возможности представить сведения о доходах, об имуществе и обязательствах имущественного характера своих:");

            row = builder.Create("tr", table);

            builder.Create("td", row).InnerText(GetMembersHTML().ToHTML())
                .Class("BorderBottom");
            m_PrintData.Persons = Data.Persons;

            row = builder.Create("tr", table);

            builder.Create("td", row).InnerText("(Ф.И.О. супруги, супруга и (или) несовершеннолетних детей)")
                .Class("Hint");

            return table;
        }

        /// <summary>
        /// The first piece of the reason, sized for the page width minus the 100px label cell, goes
        /// beside the label; the remaining pieces are joined into one full-width underlined row.
        /// For example, a page 700 wide gives 600.
        /// </summary>
        HtmlTag Reasons(TagBuilder builder)
        {
            double padding = 100;

            string[] reasons = Trimmer.Trim(Data.GetReason(), Settings.PageWidth - padding);

            HtmlTag table = builder.Create("table", Settings.CurrentPageDiv);

            HtmlTag row = builder.Create("tr", table);
            HtmlTag outerColumn = builder.Create("td", row);
            HtmlTag table2 = builder.Create("table", outerColumn);
            HtmlTag row2 = builder.Create("tr", table2);

            builder.Create("td", row2).InnerText("в связи с тем, что")
                .Attribute("align", "right")
                .Style("width", string.Format("{0}px", padding))
                .Style("padding","0px");

            builder.Create("td", row2).InnerText(reasons[0].ToHTML())
                .Class("BorderBottom");

            row2 = builder.Create("tr", table2);

            builder.Create("td", row2).InnerText("&nbsp;")
                .Style("width", string.Format("{0}px", padding));

            builder.Create("td", row2).Class("Hint").InnerText("(указываются все причины и обстоятельства, необходимые для того, чтобы Комиссия");

            row = builder.Create("tr", table);

            builder.Create("td", row).InnerText(string.Join(" ", reasons.Skip(1)).ToHTML())
                .Class("BorderBottom");

            row = builder.Create("tr", table);

            builder.Create("td", row).Class("Hint").InnerText("могла сделать вывод о том, что непредставление сведений носит объективный характер)");
            m_PrintData.Reason = Data.Reason;

            return table;
        }

        /// <summary>
        /// Lists each material as its number and document name on its own row, and only the last
        /// row is underlined.
        /// </summary>
        HtmlTag AdditionalMaterials(TagBuilder builder)
        {
            HtmlTag table = builder.Create("table", Settings.CurrentPageDiv);

            HtmlTag row = builder.Create("tr", table);

            builder.Create("td", row).Attribute("colspan","2")
                .InnerText("К заявлению прилагаю следующие дополнительные материалы (в случае наличия):");

            // For example, three materials give two plain rows and one underlined row. An empty
            // list still prints one blank underlined row, so the line to fill in remains.
            if (Data.AdditionalMaterialsList.Count > 0)
            {
                for (int i = 0; i < Data.AdditionalMaterialsList.Count; i++)
                {
                    var item = Data.AdditionalMaterialsList[i];
                    string s = item.Num + " " + item.Document;

                    if (i == Data.AdditionalMaterialsList.Count - 1)
                    {
                        row = builder.Create("tr", table);

                        builder.Create("td", row).Attribute("colspan", "2")
                            .InnerText(s.ToHTML())
                            .Class("BorderBottom");
                    }
                    else
                    {
                        row = builder.Create("tr", table);

                        builder.Create("td", row).Attribute("colspan", "2").InnerText(s.ToHTML());
                    }    
                }
            }
            else
            {
                row = builder.Create("tr", table);

                builder.Create("td", row).Attribute("colspan", "2")
                    .InnerText(string.Empty.ToHTML())
                    .Class("BorderBottom");
            }

            row = builder.Create("tr", table);

            builder.Create("td", row).InnerText("(указываются дополнительные материалы)")
                .Class("Hint");
            m_PrintData.AdditionalMaterialsList = Data.AdditionalMaterialsList;
            return table;
        }

        /// <summary>
        /// Line breaks are turned into spaces before the text is split to the page width minus the
        /// 330px label. The first piece sits beside the label and the rest fill an underlined row
        /// below.
        /// </summary>
        HtmlTag ActionsWith(TagBuilder builder)
        {
            double padding = 330;

            string[] infoes = Trimmer.Trim(Data.SpecifiedInformation.Replace("\n", " ").Replace("\r", " "), Settings.PageWidth - padding);
            
            HtmlTag table = builder.Create("table", Settings.CurrentPageDiv)
                .Attribute("width","100%")
                .Attribute("border","0")
                .Attribute("bordercolor","#fffff")
                .Attribute("cellpadding","0px")
                .Attribute("cellspacing","0px");

            HtmlTag row = builder.Create("tr", table);
            
            HtmlTag outerColumn = builder.Create("td", row)
                .Style("padding","0px");

            HtmlTag table2 = builder.Create("table", outerColumn)
                .Attribute("width", "100%")
                .Attribute("border", "0")
                .Attribute("bordercolor", "#fffff")
                .Attribute("cellpadding", "0px")
                .Attribute("cellspacing", "0px");

            HtmlTag row2 = builder.Create("tr", table2);

            builder.Create("td", row2)
                .Attribute("width", string.Format("{0}px", padding))
                .Style("padding", "0px")
                .Attribute("align", "left")
                .InnerText("Меры, принятые по представлению указанных сведений:");

            builder.Create("td", row2)
                .InnerText(infoes[0].ToHTML())
                .Class("BorderBottom");

            row2 = builder.Create("tr", table);

            builder.Create("td", row2)
                .InnerText(string.Join(" ", infoes.Skip(1)).ToHTML())
                .Class("BorderBottom");
            m_PrintData.SpecifiedInformation = Data.SpecifiedInformation;
            return table;
        }

        /// <summary>
        /// Prints today's date with the Russian month name in an underlined 175px cell, and a
        /// bordered 400 by 60 pixel box for the signature.
        /// </summary>
        HtmlTag Signature(TagBuilder builder)
        {
            HtmlTag table = builder.Create("table", Settings.CurrentPageDiv).Style("margin-top", "25px");

            HtmlTag row = builder.Create("tr", table);

            builder.Create("td", row)
                .Class("Center")
                .Class("BorderBottom")
                .Style("width", "175px")
                .InnerText(DateTime.Now.ToString("dd MMMM yyyy г.", new System.Globalization.CultureInfo("ru-ru")));

            builder.Create("td", row);

            builder.Create("td", row)
                .Style("width", "400px")
                .Style("height", "60px")
                .Class("BorderBottom")
                .Class("BorderTop")
                .Class("BorderLeft")
                .Class("BorderRight");

            row = builder.Create("tr", table);

            builder.Create("td", row)
                .Class("Hint")
                .InnerText("(Дата)");

            builder.Create("td", row);

            builder.Create("td", row)
                .Class("Hint")
                .InnerText("(подпись, фамилия и инициалы)");

            return table;
        }

        /// <summary>
        /// Walks the persons from Data and passes each one's whose-data with ", " and its surname,
        /// name and patronymic with " " to AppendWith; the printed relatives line is built from
        /// this text.
        /// </summary>
        string GetMembersHTML()
        {
            StringBuilder sb = new StringBuilder();
            foreach (PersonInfoData p in this.Data.Persons)
            {
                sb.AppendWith(p.whose_data, ", ");
                sb.AppendWith(p.surname, " ");
                sb.AppendWith(p.name, " ");
                sb.AppendWith(p.patronymic, " ");
            }

            return sb.ToString();
        }
    }
}

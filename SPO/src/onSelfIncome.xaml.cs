/*
 * Runs the page for section 1 of the declaration: fixed income rows, a growing list of other
 * incomes, their edit dialogs, a running total and the HTML table for printing. The Data property
 * is the link to the model: the setter turns each stored IncomeRowData into the single amount a
 * fixed row edits and appends the other incomes, and the getter builds a new Part1_Data from the
 * rows. Edits go through modal windows, and only a confirmed dialog changes a row, sets the parent
 * page's modified flag and recomputes the total. A fixed row's position in StaticList is its
 * StaticIncomeType, so the caption order in the constructor ties rows to types. The IPrint2
 * members share a block counter and a checkpoint, and the print data is rebuilt from the rows
 * block by block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SPO.DataClass;
using SPO.Main;
using SPO.Print;

namespace SPO
{
    /// <summary>
    /// Код страницы раздела 1 "Сведения о доходах": пять постоянных строк (OIRStatic) и список
    /// иных доходов (OtherIncomeRow).
    /// </summary>
    public partial class onSelfIncome : Page, ISaveList, ILoad, IChecks, IPrint2
    {
        /// <summary>
        /// Returned by caption(). GetHeader prints the same title from its own literal, so changing
        /// this text does not change the print.
        /// </summary>
        private const string Caption = "Раздел 1. Сведения о доходах";
        /// <summary>
        /// Printed after the other-income caption when there are no other incomes.
        /// </summary>
        private const string no = "нет";

        #region Поля
        /// <summary>
        /// This page's position in the parent's page list, passed to GoBack and GoNext.
        /// </summary>
        private int PageIndex;
        /// <summary>
        /// Gives access to the parent page (navigation, modified flag, info window), the directory
        /// data sets for the dialogs and the input of the period date checks.
        /// </summary>
        private GlobalData gData;
        private SectionType section;
        /// <summary>
        /// Set from the title sheet: with work, the row of income from the main place of work is
        /// required.
        /// </summary>
        private bool isHaveWork;

        /// <summary>
        /// The five fixed rows, in the order of Const.StaticCaption and StaticIncomeType.
        /// </summary>
        List<OIRStatic> StaticList = new List<OIRStatic>();
        /// <summary>
        /// Other-income rows in screen order. Position plus one is the number a row shows and
        /// prints.
        /// </summary>
        List<OtherIncomeRow> ItemList = new List<OtherIncomeRow>();

        /// <summary>
        /// Raised only for incomes added with the Add button, not for rows loaded by the Data
        /// setter or changed by editing.
        /// </summary>
        public event EventHandler<CopyEventIncomeDataArg> AddNewIncome;

        public bool IsGoodFill()
        {
            // A required work row with no data is not caught by the item check, which skips rows
            // without data.
            if (isHaveWork && StaticList[(int)StaticIncomeType.Work].Data == null)
            {
                return false;
            }
            // The fixed rows are cast to object so that both row lists form one sequence for the
            // shared check.
            return Const.IsGoodFill(StaticList.Cast<object>().Concat(ItemList));
        }

        public string caption()
        {
            return Caption;
        }

        public SectionType Section
        {
            get { return section; }
        }
        #endregion

        public onSelfIncome(GlobalData AGlobalData, int AIndex)
        {
            InitializeComponent();
            gData = AGlobalData;
            PageIndex = AIndex;
            section = SectionType.IncomeData;

            // The fixed rows exist from the start, so the title sheet can mark the work row before
            // any data is loaded. Their period bounds are taken when data is set, since the title
            // sheet is not in the form's page list yet.
            foreach (string title in Const.StaticCaption)
            {
                OIRStatic item = new OIRStatic();
                item.OnButtonEditClick += OnStaticEditClick;
                // A fixed-row dialog gets only the currency directory.
                item.Info = new ItemInfo() { OwneredGrid = GridStaticList, OwneredTitle = title, OwneredSprs = new List<string>() { "Currencies" } };
                item.ITitle = title;
                StaticList.Add(item);
                Const.AddRowToGrid(GridStaticList, item);
            }
            // Itogo can only be set. Setting 0 shows a formatted zero total before any data
            // arrives.
            Itogo = 0;
        }

        #region Навигация
        private void BtPrev_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.GoBack(PageIndex);
        }

        private void BtNext_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.GoNext(PageIndex);
        }
        #endregion

        public string GetFileNameTemplate()
        {
            return Const.TemplateFileName;
        }

        /// <summary>
        /// Called by the title sheet when the "has a place of work" choice changes.
        /// </summary>
        public void OnSelectedPlaceWorkIsHaveWork(object sender, IsHaveWorkEventArgs e)
        {
            // The flag is kept here for IsGoodFill and the saved IsWorkRequired, and also on the
            // work row itself.
            isHaveWork = e.IsHaveWork;
            StaticList[(int)StaticIncomeType.Work].IsHaveWork = e.IsHaveWork;
        }

        #region Постоянные строки
        /// <summary>
        /// The validators are built again on each call, so they take the period from gData as it is
        /// now. A non-null result gets its Type from the row's position: the row at index 2 gets
        /// (StaticIncomeType)2, so the data always carries the type of the row that holds it.
        /// </summary>
        private void SetStaticItem(OIRStatic item, OIRStaticData AData)
        {
            item.StartDateValidate = Const.GetStartPeriodValidate(gData, item.OnChangedStartPeriodHandler);
            item.EndDateValidate = Const.GetEndPeriodValidate(gData, item.OnChangedEndPeriodHandler);
            if (AData != null)
            {
                AData.Type = (StaticIncomeType)StaticList.IndexOf(item);
            }
            item.Data = AData;
        }

        private void OnStaticEditClick(object sender, RoutedEventArgs e)
        {
            // Only a confirmed dialog changes anything here. Cancelling leaves the row, the
            // modified flag and the total as they were.
            OIRStatic item = (OIRStatic)sender;
            OIRWindowStatic w = new OIRWindowStatic(gData, gData.DataSetSprs, item.Info.OwneredSprs, item)
            {
                Title = item.Info.OwneredTitle,
                SetChildFontSize = 13
            };
            // The dialog's info and question buttons show the same hints as the page's first pair
            // of hint buttons.
            w.BtInfo.Click += MethodInfoClick1;
            w.BtQuestion.Click += MethodQuestionClick1;
            w.ShowInfoBtn();
            w.ShowDialog();
            if (w.DialogResult == true)
            {
                IsModifed = true;
                SetStaticItem(item, w.Data);
                Calc_Itogo();
            }
        }

        /// <summary>
        /// The row keeps one amount (OIRStaticData); the section stores it as the single item of
        /// an IncomeRowData. No data gives null.
        /// </summary>
        private static IncomeRowData ToIncomeRowData(OIRStaticData AData, StaticIncomeType AType)
        {
            if (AData == null)
            {
                return null;
            }
            // For example, a row of 1500 in rubles becomes an IncomeRowData of the row's type
            // whose only item holds that sum with its currency, date and rate.
            return new IncomeRowData(AType)
            {
                Items = new BaseDataObservableCollection<CurrencyMonthDataItem>()
                {
                    new CurrencyMonthDataItem()
                    {
                        Sum = AData.Sum,
                        Currency = AData.Currency,
                        CurrencyIndex = AData.CurrencyIndex,
                        IsMetalCurrency = AData.IsMetalCurrency,
                        Date = AData.Date,
                        Rate = AData.Rate
                    }
                }
            };
        }

        /// <summary>
        /// Only the first amount of a row is shown and edited; a row without amounts gives null.
        /// </summary>
        private static OIRStaticData ToStaticData(IncomeRowData AData)
        {
            // A null row and a null Items collection both count as a row without amounts, so a
            // partly filled section loads as empty rows.
            CurrencyMonthDataItem i = AData != null && AData.Items != null ? AData.Items.FirstOrDefault() : null;
            if (i == null)
            {
                return null;
            }
            return new OIRStaticData()
            {
                Type = AData.Type,
                Sum = i.Sum,
                Currency = i.Currency,
                CurrencyIndex = i.CurrencyIndex,
                IsMetalCurrency = i.IsMetalCurrency,
                Date = i.Date,
                Rate = i.Rate
            };
        }

        private IncomeRowData GetIncomeRowData(StaticIncomeType AType)
        {
            // Reads the fixed row at the type's index, so the order of StaticList must match
            // StaticIncomeType.
            return ToIncomeRowData(StaticList[(int)AType].Data, AType);
        }

        /// <summary>
        /// Writes one fixed row into the matching Part1_Data property. Printing uses it to add rows
        /// block by block. A type outside these five cases is ignored.
        /// </summary>
        private static void SetIncomeRowData(Part1_Data AData, IncomeRowData ARow, StaticIncomeType AType)
        {
            switch (AType)
            {
                case StaticIncomeType.Work:
                    AData.Work = ARow;
                    break;
                case StaticIncomeType.Science:
                    AData.Science = ARow;
                    break;
                case StaticIncomeType.Art:
                    AData.Art = ARow;
                    break;
                case StaticIncomeType.BankAccounts:
                    AData.BankAccount = ARow;
                    break;
                case StaticIncomeType.Securities:
                    AData.Securities = ARow;
                    break;
            }
        }
        #endregion

        #region Иные доходы
        /// <summary>
        /// Null entries are skipped, and the result is false for them. The Data setter does not use
        /// the result.
        /// </summary>
        private bool SetItem(OtherIncomeRowData ItemData)
        {
            if (ItemData != null)
            {
                // Uses the same directory list as the Add button, so loaded rows and added rows
                // open the same dialog.
                LoadRowItem(GridOtherIncomeList, new List<string>() { "TypeIncome", "ViewIncome2", "ViewIncome3" }, OtherIncomeTitle.Text, ItemData);
            }
            else
            {
                return false;
            }
            return true;
        }

        private void LoadRowItem(Grid g, List<string> ListSprs, string ATitle, OtherIncomeRowData AData)
        {
            // Builds one other-income row control, hooks up its edit and delete buttons, and adds
            // it to ItemList and then to the grid.
            OtherIncomeRow item = new OtherIncomeRow();
            item.OnButtonEditClick += OnButtonEditClick;
            item.OnButtonDeleteClick += OnButtonDeleteClick;
            item.Info = new ItemInfo() { OwneredGrid = g, OwneredTitle = ATitle, OwneredSprs = ListSprs };
            item.ButtonEditToolTip = "Редактировать";
            item.ButtonDeleteToolTip = "Удалить";
            item.StartDateValidate = Const.GetStartPeriodValidate(gData, item.OnChangedStartPeriodHandler);
            item.EndDateValidate = Const.GetEndPeriodValidate(gData, item.OnChangedEndPeriodHandler);
            item.Data = AData;

            ItemList.Add(item);
            // The number is set after the add, so it equals the new count: with two rows already
            // there, the new row shows "3)".
            item.num = string.Format("{0})", ItemList.Count);
            Const.AddRowToGrid(g, item);
        }

        private bool AddRowItem(Grid g, List<string> ListSprs, string ATitle)
        {
            bool result = false;
            // The dialog gets no row (null) and so starts empty. The result tells the caller
            // whether to mark the page modified and recompute the total.
            OIRWindow w = new OIRWindow(gData, ListSprs, null) { Title = ATitle, SetChildFontSize = 13 };
            w.ShowDialog();
            if (w.DialogResult == true)
            {
                result = true;
                OtherIncomeRowData data = w.Data;
                LoadRowItem(g, ListSprs, ATitle, data);

                // Subscribers (CopyDataSection) may copy the new income into sections 3 and 5.
                if (AddNewIncome != null)
                {
                    AddNewIncome(this, new CopyEventIncomeDataArg() { OtherIncomeRowData = data });
                }
            }
            return result;
        }

        private void OnButtonDeleteClick(object sender, RoutedEventArgs e)
        {
            // Nothing changes unless the user confirms the deletion.
            if (Const.AskDelRow())
            {
                OtherIncomeRow item = (OtherIncomeRow)sender;
                Grid g = item.Info.OwneredGrid;
                ItemList.Remove(item);
                // Clearing both the row definitions and the children lets the remaining rows be
                // added again to an empty grid. For example, deleting the second of three rows
                // leaves rows numbered 1) and 2).
                g.RowDefinitions.Clear();
                g.Children.Clear();
                // The rows are renumbered as the grid is rebuilt.
                int n = 0;
                foreach (OtherIncomeRow i in ItemList)
                {
                    i.num = string.Format("{0})", ++n);
                    Const.AddRowToGrid(g, i);
                }
                Calc_Itogo();
                IsModifed = true;
            }
        }

        private void OnButtonEditClick(object sender, RoutedEventArgs e)
        {
            OtherIncomeRow item = (OtherIncomeRow)sender;
            // Editing does not raise AddNewIncome, so a changed income is not copied to other
            // sections.
            OIRWindow w = new OIRWindow(gData, item.Info.OwneredSprs, item) { Title = item.Info.OwneredTitle, SetChildFontSize = 13 };
            w.ShowDialog();
            if (w.DialogResult == true)
            {
                IsModifed = true;
                // The validators are built again before the new data is set, as in SetStaticItem,
                // so they take the current period.
                item.StartDateValidate = Const.GetStartPeriodValidate(gData, item.OnChangedStartPeriodHandler);
                item.EndDateValidate = Const.GetEndPeriodValidate(gData, item.OnChangedEndPeriodHandler);
                item.Data = w.Data;
                Calc_Itogo();
            }
        }

        /// <summary>
        /// Collects the row data in screen order. The getter of Data and the print use this same
        /// order.
        /// </summary>
        private BaseDataObservableCollection<OtherIncomeRowData> GetOtherIncomeData()
        {
            BaseDataObservableCollection<OtherIncomeRowData> result = new BaseDataObservableCollection<OtherIncomeRowData>();
            foreach (OtherIncomeRow i in ItemList)
            {
                result.Add(i.Data);
            }
            return result;
        }

        private void OtherIncome_Add_Click(object sender, RoutedEventArgs e)
        {
            // The page is marked modified, and the total recomputed, only when a row was actually
            // added.
            if (AddRowItem(GridOtherIncomeList, new List<string>() { "TypeIncome", "ViewIncome2", "ViewIncome3" }, OtherIncomeTitle.Text))
            {
                IsModifed = true;
                Calc_Itogo();
            }
        }
        #endregion

        #region Итого
        /// <summary>
        /// Итого доход за отчетный период: the fixed rows and the other incomes.
        /// </summary>
        public double GetSumAll()
        {
            // Each row reports its own income. For example, fixed rows of 1000 and 500 plus one
            // other income of 250 give 1750.
            return StaticList.Sum(i => i.GetIncome()) + ItemList.Sum(i => i.GetIncome());
        }

        /// <summary>
        /// Only renders the value into the total label, formatted by Const.FormatNumber with the
        /// ruble suffix.
        /// </summary>
        public double Itogo
        {
            set { Label_ITOGO.Text = string.Format("{0} руб.", Const.FormatNumber(value)); }
        }

        private void Calc_Itogo()
        {
            Itogo = GetSumAll();
        }
        #endregion

        #region Кнопки Пояснения
        private void MetodInfo_Click(object sender, RoutedEventArgs e)
        {
            // Opens the methodical recommendations for Part 1.
            gData.ParentPage.ShowMethodWin((int)MethodList.Part1);
        }

        private void MethodInfoClickHeader(object sender, RoutedEventArgs e)
        {
            // Each hint button fills the shared info window with its text and takes the caption
            // from its own tooltip.
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указываются доходы (включая пенсии, пособия, иные выплаты) за отчетный период.")));
            gData.ParentPage.SetInfoWinCaption(BtInfoHeader.ButtonToolTip);
        }

        private void MethodInfoClick1(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Доход, полученный в иностранной валюте, указывается в рублях по курсу Банка России на дату получения дохода.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo1.ButtonToolTip);
        }

        private void MethodQuestionClick1(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("а) Если доход был получен в иностранной валюте, то при указании требуемых параметров будет произведен автоматический перерасчет суммы дохода в рубли.")));

            // The bank link is a separate paragraph appended after the text. Its click is handled
            // by OnHyperlinkClick.
            HyperParagraph q = Const.GetHyperlinkBank();
            q.hl.Click += OnHyperlinkClick;
            gData.ParentPage.AppendToInfoWin(q.p);

            gData.ParentPage.SetInfoWinCaption(BtQuestion1.ButtonToolTip);
        }

        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink link = (Hyperlink)sender;
                // Opens the link's address with the system's default handler. Any exception,
                // including one from a missing NavigateUri, is caught, so a failed click leaves
                // the page as it was.
                System.Diagnostics.Process.Start(link.NavigateUri.ToString());
            }
            catch
            {
            }
        }
        #endregion

        private bool IsModifed
        {
            // Nothing is stored here: the page reads and writes the parent page's modified flag.
            get { return gData.ParentPage.GetModifed(); }
            set { gData.ParentPage.SetModifed(value); }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Both navigation buttons are enabled again each time the Loaded event fires.
            BtNext.IsEnabled = true;
            BtPrev.IsEnabled = true;
        }

        /// <summary>
        /// The getter builds a new section from the rows on each call. The setter replaces the
        /// fixed rows and appends the other incomes.
        /// </summary>
        public Part1_Data Data
        {
            get
            {
                return new Part1_Data()
                {
                    IsWorkRequired = isHaveWork,
                    Work = GetIncomeRowData(StaticIncomeType.Work),
                    Science = GetIncomeRowData(StaticIncomeType.Science),
                    Art = GetIncomeRowData(StaticIncomeType.Art),
                    BankAccount = GetIncomeRowData(StaticIncomeType.BankAccounts),
                    Securities = GetIncomeRowData(StaticIncomeType.Securities),
                    OtherIncomeData = GetOtherIncomeData()
                };
            }
            set
            {
                // Each fixed row gets the first amount of its section row, or null when that row
                // is missing or has no amounts.
                SetStaticItem(StaticList[(int)StaticIncomeType.Work], ToStaticData(value.Work));
                SetStaticItem(StaticList[(int)StaticIncomeType.Science], ToStaticData(value.Science));
                SetStaticItem(StaticList[(int)StaticIncomeType.Art], ToStaticData(value.Art));
                SetStaticItem(StaticList[(int)StaticIncomeType.BankAccounts], ToStaticData(value.BankAccount));
                SetStaticItem(StaticList[(int)StaticIncomeType.Securities], ToStaticData(value.Securities));
                // A null OtherIncomeData counts as an empty list.
                foreach (OtherIncomeRowData i in (value.OtherIncomeData ?? Enumerable.Empty<OtherIncomeRowData>()))
                {
                    SetItem(i);
                }
                // The total is recomputed once, after all rows are in.
                Calc_Itogo();
            }
        }

        public Note[] GetNotes()
        {
            // Notes 1 and 2 belong to the <sup>1</sup> and <sup>2</sup> marks in GetHeader, and
            // their texts match the hints shown on screen.
            return new Note[] {
                new Note(){Number = 1, Message = "Указываются доходы (включая пенсии, пособия, иные выплаты) за отчетный период."},
                new Note(){Number = 2, Message = "Доход, полученный в иностранной валюте, указывается в рублях по курсу Банка России на дату получения дохода."}
            };
        }

        #region IPrint2
        /// <summary>
        /// Print state shared by the IPrint2 members: width is one twentieth of the page,
        /// blockIndex and blockCount drive Eof, m_PrevBlockIndex is the checkpoint for Back,
        /// IsFirst asks for the other-income caption row and colnum counts the cells of a row.
        /// </summary>
        int width;
        int blockCount;
        int blockIndex;
        int m_PrevBlockIndex;
        bool IsFirst;
        int colnum;

        /// <summary>
        /// Holds the data of the blocks printed since the last reset. Each block returns it in its
        /// PrintModel.
        /// </summary>
        Part1_Data m_PrintData = new Part1_Data();

        /// <summary>
        /// Blocks: the five fixed rows, then one per other income (one "нет" row when there are
        /// none), then the total row.
        /// </summary>
        public void First(Print2 print2)
        {
            // Columns of 1, 14 and 5 twentieths of the page.
            width = print2.page_width / 20;
            m_PrintData = new Part1_Data();
            // For example, 5 fixed rows and 3 other incomes give 5 + 3 + 1 = 9 blocks. With no
            // other incomes there are 5 + 1 + 1 = 7, and the middle block is the "нет" row.
            blockCount = StaticList.Count + Math.Max(ItemList.Count, 1) + 1;
            blockIndex = 0;
            IsFirst = true;
        }

        public bool Eof()
        {
            return blockIndex >= blockCount;
        }

        public void Next()
        {
            blockIndex++;
        }

        /// <summary>
        /// Rebuilds the print data from the saved checkpoint up to the block before the current
        /// one, which becomes the next checkpoint.
        /// </summary>
        public void Back(Print2 print2)
        {
            // The block just produced is left out of the replay, so it is printed again after the
            // page break. First clears m_PrintData, so afterwards it holds only the blocks from
            // the checkpoint on. For example, checkpoint 0 and blockIndex 4 replay blocks 0 to 2,
            // leave blockIndex at 3 and store 3 as the next checkpoint.
            int curBlockIndex = blockIndex - 1;
            First(print2);

            blockIndex = m_PrevBlockIndex;
            while (blockIndex < curBlockIndex)
            {
                GetBlock(print2);
                blockIndex++;
            }
            m_PrevBlockIndex = blockIndex;
            // Set again so that an other income printed next repeats the caption row at the top of
            // the new page.
            IsFirst = true;
        }

        public void ResetCounters()
        {
            // Moves the checkpoint for Back back to the first block.
            m_PrevBlockIndex = 0;
        }

        public PrintResult GetBlock(Print2 print2)
        {
            // Reaching block 0 resets the print state, so any pass that starts from block 0 begins
            // with empty print data.
            if (blockIndex == 0) First(print2);
            return GetBlockN(print2);
        }

        private PrintResult GetBlockN(Print2 print2)
        {
            string strPrintText = string.Empty;
            // The row of a block follows from blockIndex alone, so a replay from Back prints the
            // same rows.
            int index = blockIndex - StaticList.Count;

            if (index < 0)
            {
                // For a fixed row, blockIndex is both its StaticList position and its
                // StaticIncomeType. Rows are numbered from 1.
                OIRStatic item = StaticList[blockIndex];
                StaticIncomeType type = (StaticIncomeType)blockIndex;
                SetIncomeRowData(m_PrintData, GetIncomeRowData(type), type);
                strPrintText += GetRow((blockIndex + 1).ToString(), item.ITitle, Const.FormatNumber(item.GetIncome()), print2);
            }
            else if (index < Math.Max(ItemList.Count, 1))
            {
                // index runs over the other incomes. With none, the single block at index 0 prints
                // the "нет" row.
                if (ItemList.Count > 0)
                {
                    // The row "6" comes before the first other income and again at the top of a
                    // new page.
                    if (IsFirst || index == 0)
                    {
                        IsFirst = false;
                        strPrintText += GetRow((StaticList.Count + 1).ToString(), OtherIncomeTitle.Text + ":", string.Empty, print2);
                    }
                    OtherIncomeRow item = ItemList[index];
                    m_PrintData.OtherIncomeData.Add(item.Data);
                    // An other income has an empty number cell and its own "n)" prefix in the
                    // title, e.g. "2) ..." for the second one under the caption row.
                    strPrintText += GetRow(string.Empty, string.Format("{0}) {1}", index + 1, item.Data.GetTitle()), Const.FormatNumber(item.GetIncome()), print2);
                }
                else
                {
                    // With no other incomes, one row holds the number followed by the caption and
                    // "нет".
                    colnum = 0;
                    strPrintText += "<tr>\n";
                    strPrintText += print2.td((StaticList.Count + 1).ToString(), htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                    strPrintText += print2.td(OtherIncomeTitle.Text + ": " + no, htmlAlignType.left, 2) + "\n";
                    strPrintText += "</tr>\n";
                }
            }
            else
            {
                // The last block is the total, numbered StaticList.Count + 2. It is taken from
                // GetSumAll over all rows, not from m_PrintData.
                strPrintText += GetRow((StaticList.Count + 2).ToString(), "Итого доход за отчетный период", Const.FormatNumber(GetSumAll()), print2);
            }

            // Each block returns the tag that closes the table and the data printed so far.
            return new PrintResult { Html = strPrintText, PrintModel = new Model { IncomeData = m_PrintData }, ClosingTag = "</table></div>" };
        }

        private string GetRow(string num, string title, string sum, Print2 print2)
        {
            string result = string.Empty;
            // colnum starts again at 0, so the three cells get 1, 14 and 5 units of width.
            colnum = 0;
            result += "<tr>\n";
            result += print2.td(num, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += print2.td(title, htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
            result += print2.td(sum, htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "</tr>\n";
            return result;
        }

        public string GetHeader(Print2 print2)
        {
            string result = string.Empty;
            result += "<!--header part1-->\n";
            result += print2.div(htmlAlignType.center, print2.PaddingPageHeader, print2.ClassNameHeaderTable);
            result += "<h3>Раздел 1. Сведения о доходах<sup>1</sup>";
            result += print2.GetContinueSectionTop(Section, print2.SectionCount, "Countinue");
            result += "</h3>\n";
            result += print2.div();

            // The table stays open across the blocks and is closed by GetFooter or by a block's
            // ClosingTag.
            result += print2.table(true, true, "100%");

            colnum = 0;
            result += "<tr>\n";
            result += print2.td("N<br>п/п", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += print2.td("Вид дохода", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += print2.td("Величина дохода<sup>2</sup><br>(руб.)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "</tr>\n";

            colnum = 0;
            result += "<tr>\n";
            result += print2.td("1", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += print2.td("2", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += print2.td("3", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "</tr>\n";

            if (!IsFirst)
            {
                // A header starts a new page table, so the next other income again gets the
                // caption row.
                IsFirst = true;
            }

            return result;
        }

        private int GetColWidthByNum(int col)
        {
            // For example, page_width 1000 gives width 50 and columns of 50, 700 and 250. Integer
            // division drops any remainder, and any other column number gives 0.
            int result = 0;
            switch (col)
            {
                case 1:
                    result = width;
                    break;
                case 2:
                    result = width * 14;
                    break;
                case 3:
                    result = width * 5;
                    break;
            }
            return result;
        }

        public string GetFooter(Print2 print2)
        {
            string result = string.Empty;
            // Closes the table that GetHeader leaves open.
            result += print2.table(false);
            result += print2.div();
            result += "<!--footer part1-->\n";
            return result;
        }

        public bool IsTable()
        {
            return true;
        }

        public IEnumerable<BaseData> GetPrintData(Print2 print2)
        {
            // Wraps the print data in a Model, as each block does.
            return new BaseData[] { new Model { IncomeData = m_PrintData } };
        }

        public void ResetPrintData()
        {
            // Drops the data collected by printed blocks. The counters are not changed.
            m_PrintData = new Part1_Data();
        }
        #endregion
    }
}

/*
 * Keeps an editable list of financial obligation rows, prints them as the HTML table of section
 * 6.2, and ends that table with a signature block. Rows are added and edited through a modal
 * IATPO62Window dialog and deleted after confirmation; ItemList is the single source for the grid,
 * for the Data property and for printing. The modified flag lives on the parent page, not on this
 * page. Printing runs in a fixed order: First (or GetBlock at block 0), then GetHeader, GetBlock
 * and Next until Eof, then GetFooter. Back rewinds by replaying blocks from the saved position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SPO
{
    using SPO.DataClass;
    using SPO.Main;
    using SPO.Print;

    public partial class IATPO62 : Page, ISaveList, ILoad, IChecks, IPrint2
    {
        /// <summary>
        /// Shown as a single six-column row when there are no obligations to print.
        /// </summary>
        private const string no = "нет";

        /// <summary>
        /// The header text and texts 1–5 become notes 1–6 in GetNotes, matching the superscripts in
        /// the GetHeader column titles; MessageQuestion1 is only shown on screen and is not among
        /// the notes.
        /// </summary>
        private const string MessageInfoHeader = "Указываются имеющиеся на отчетную дату срочные обязательства финансового характера на сумму, равную или превышающую 500 000 руб., кредитором или должником по которым является лицо, сведения об обязательствах которого представляются.";
        private const string MessageInfo1 = "Указывается существо обязательства (заем, кредит и другие).";
        private const string MessageInfo2 = "Указывается вторая сторона обязательства: кредитор или должник, его фамилия, имя и отчество (наименование юридического лица), адрес.";
        private const string MessageInfo3 = "Указываются основание возникновения обязательства, а также реквизиты (дата, номер) соответствующего договора или акта.";
        private const string MessageInfo4 = "Указываются сумма основного обязательства (без суммы процентов) и размер обязательства по состоянию на отчетную дату. Для обязательств, выраженных в иностранной валюте, сумма указывается в рублях по курсу Банка России на отчетную дату.";
        private const string MessageInfo5 = "Указываются годовая процентная ставка обязательства, заложенное в обеспечение обязательства имущество, выданные в обеспечение обязательства гарантии и поручительства.";
        private const string MessageQuestion1 = "a) Если финансовое обязательство в иностранной валюте, при заполнении требуемых параметров будет произведен автоматический перерасчет суммы в рубли.";

        /// <summary>
        /// Passed to the parent page's GoBack/GoNext so it knows which page is navigating.
        /// </summary>
        private int PageIndex;
        GlobalData gData;
        private SectionType section;

        /// <summary>
        /// Validates a snapshot built from the current rows; the Data getter always builds a new
        /// object, so Validate is what decides the result.
        /// </summary>
        public bool IsGoodFill()
        {
            bool Result = true;
            if (Data != null && !Data.Validate())
                Result = false;
            return Result;
        }

        public string caption()
        {
            return Caption;
        }

        public SectionType Section
        {
            get { return section; }
        }


        /// <summary>
        /// Order here is the grid row order and the printed numbering, so every add, delete and
        /// edit must keep it in step with the grid.
        /// </summary>
        private List<IATPO62Item> ItemList = new List<IATPO62Item>();

        public IATPO62(GlobalData AGlobalData, int AIndex)
        {
            InitializeComponent();
            gData = AGlobalData;
            PageIndex = AIndex;
            this.section = SectionType.ObligationsFinance;
        }

        private void BtPrev_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.GoBack(PageIndex);
        }

        private void BtNext_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.GoNext(PageIndex);
        }

        public string GetFileNameTemplate()
        {
            return Const.TemplateFileName;
        }

        /// <summary>
        /// A null item adds no row and returns false; otherwise the item is appended through
        /// LoadRowItem with the same lookup list and title that Add_Click uses.
        /// </summary>
        private bool SetItem(IATPO62ItemData ItemData)
        {
            {
                if (ItemData != null)
                {
                    LoadRowItem(GridP62List, 
                        new List<string> { "ContentsOf", "ReasonForThe", "Currencies", "Currencies" }, 
                        Caption, ItemData);
                }
                else
                    return false;
            }
            return true;
        }


        /// <summary>
        /// The page is marked modified only when the dialog was confirmed; a cancelled dialog
        /// changes nothing.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (AddRowItem(GridP62List, new List<string> { "ContentsOf", "ReasonForThe", "Currencies", "Currencies" }, Caption)) 
                IsModifed = true;
        }

        /// <summary>
        /// Info records the owning grid, title and lookup list, so the edit and delete handlers can
        /// rebuild the dialog or the grid from the row alone. ValidateDate is set before Data is
        /// assigned, and the row is appended to ItemList before it is placed in the grid.
        /// </summary>
        private void LoadRowItem(Grid g, List<string> ListSprs, string ATitle, IATPO62ItemData AData)
        {
            IATPO62Item TmpItem = new IATPO62Item();
            TmpItem.OnButtonEditClick += new EventHandler<RoutedEventArgs>(OnButtonEditClick);
            TmpItem.OnButtonDeleteClick += new EventHandler<RoutedEventArgs>(OnButtonDeleteClick);
            TmpItem.Info = new ItemInfo { OwneredGrid = g, OwneredTitle = ATitle, OwneredSprs = ListSprs };

            TmpItem.ValidateDate = Const.GetStateOnValidate(gData,
                new EventHandler<OnChangeDate>(TmpItem.OnChangedStateOnHandler));

            TmpItem.Data = AData;
            ItemList.Add(TmpItem);
            Const.AddRowToGrid(g, TmpItem);
            CheckAmountFinancialLiabilities();
        }
        private void CheckAmountFinancialLiabilities()
        {
        }
        /// <summary>
        /// The dialog gets a null item, so it starts empty; its info buttons open this page's note
        /// texts. A row is added only when DialogResult is true, and closing or cancelling returns
        /// false.
        /// </summary>
        private bool AddRowItem(Grid g, List<string> ListSprs, string ATitle)
        {
            bool Result = false;
            IATPO62Window MyDialog = new IATPO62Window(gData, ListSprs, null);

            MyDialog.Title = ATitle;
            MyDialog.SetChildFontSize = 13;
            MyDialog.BtInfo1.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick1);
            MyDialog.BtInfo2.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick2);
            MyDialog.BtInfo3.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick3);
            MyDialog.BtInfo4.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick4);
            MyDialog.BtQuestion4.Click += new EventHandler<RoutedEventArgs>(MethodQuestionClick1);
            MyDialog.BtInfo5.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick5);
            MyDialog.ShowInfoBtn();

            MyDialog.ShowDialog();
            if (MyDialog.DialogResult == true)
            {
                LoadRowItem(g, ListSprs, ATitle, MyDialog.Data);
                Result = true;
            }
            return Result;
        }

        /// <summary>
        /// The sender must be an IATPO62Item raised by a row. After the item is removed from the
        /// list, the whole grid is cleared and refilled from ItemList, so the rows stay contiguous:
        /// deleting the middle one of three leaves two rows in positions one and two.
        /// </summary>
        private void OnButtonDeleteClick(object sender, RoutedEventArgs e)
        {
            if (Const.AskDelRow())
            {

                IATPO62Item TmpItem = (IATPO62Item)sender;
                Grid g = TmpItem.Info.OwneredGrid;

                ItemList.Remove(TmpItem);

                g.RowDefinitions.Clear();
                g.Children.Clear();


                foreach (IATPO62Item item in ItemList)
                {
                    Const.AddRowToGrid(g, item);
                }

                IsModifed = true;
                CheckAmountFinancialLiabilities();
            }
        }

        /// <summary>
        /// Reopens the dialog with the existing item and its stored title and list. On OK the
        /// validator is rebuilt and Data is replaced in place, so the row keeps its position and
        /// print number; on cancel the item is untouched.
        /// </summary>
        private void OnButtonEditClick(object sender, RoutedEventArgs e)
        {
            IATPO62Item TmpItem = (IATPO62Item)sender;
            IATPO62Window MyDialog = new IATPO62Window(gData, TmpItem.Info.OwneredSprs, TmpItem);
            MyDialog.Title = TmpItem.Info.OwneredTitle;
            MyDialog.SetChildFontSize = 13;
            MyDialog.BtInfo1.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick1);
            MyDialog.BtInfo2.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick2);
            MyDialog.BtInfo3.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick3);
            MyDialog.BtInfo4.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick4);
            MyDialog.BtQuestion4.Click += new EventHandler<RoutedEventArgs>(MethodQuestionClick1);
            MyDialog.BtInfo5.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick5);

            MyDialog.ShowInfoBtn();
            MyDialog.ShowDialog();
            if (MyDialog.DialogResult == true)
            {
                IsModifed = true;
                
                TmpItem.ValidateDate = Const.GetStateOnValidate(gData, 
                    new EventHandler<OnChangeDate>(TmpItem.OnChangedStateOnHandler));
                TmpItem.Data = MyDialog.Data;
                CheckAmountFinancialLiabilities();

            }
        }
        /// <summary>
        /// Opens the methodology window at the entry for part 6.2.
        /// </summary>
        private void MetodInfo_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowMethodWin((int)MethodList.Part62);
        }
        private void MethodInfoClickHeader(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run(MessageInfoHeader)));
            gData.ParentPage.SetInfoWinCaption(BtInfoHeader.ButtonToolTip);
        }
        /// <summary>
        /// Each info handler shows one note text; the caption comes from this page's button
        /// tooltip, even when the click came from the dialog's button.
        /// </summary>
        private void MethodInfoClick1(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run(MessageInfo1)));
            gData.ParentPage.SetInfoWinCaption(BtInfo1.ButtonToolTip);
        }
        private void MethodInfoClick2(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run(MessageInfo2)));
            gData.ParentPage.SetInfoWinCaption(BtInfo2.ButtonToolTip);
        }
        private void MethodInfoClick3(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run(MessageInfo3)));
            gData.ParentPage.SetInfoWinCaption(BtInfo3.ButtonToolTip);
        }
        private void MethodInfoClick4(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run(MessageInfo4)));
            gData.ParentPage.SetInfoWinCaption(BtInfo4.ButtonToolTip);
        }
        private void MethodInfoClick5(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run(MessageInfo5)));
            gData.ParentPage.SetInfoWinCaption(BtInfo5.ButtonToolTip);
        }
        /// <summary>
        /// After the question text, appends the paragraph from Const.GetHyperlinkBank and routes
        /// its link clicks to OnHyperlinkClick.
        /// </summary>
        private void MethodQuestionClick1(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run(MessageQuestion1)));
            var t = Const.GetHyperlinkBank();
            t.hl.Click += new RoutedEventHandler(OnHyperlinkClick);
            gData.ParentPage.AppendToInfoWin(t.p);
            gData.ParentPage.SetInfoWinCaption(BtQuestion1.ButtonToolTip);
        }
        /// <summary>
        /// Opens the link's NavigateUri with Process.Start; any exception is caught, so a failed
        /// launch leaves the page as it was.
        /// </summary>
        private void OnHyperlinkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var hyperlink = (Hyperlink)sender;
                System.Diagnostics.Process.Start(hyperlink.NavigateUri.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads and writes the parent page's shared modified flag, so every page reports through
        /// the same state.
        /// </summary>
        private bool IsModifed
        {
            get { return gData.ParentPage.GetModifed(); }
            set { gData.ParentPage.SetModifed(value); }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            BtPrev.IsEnabled = true;
        }

        private void Page_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Numbers 1–6 match the superscripts printed in the header and column titles.
        /// </summary>
        public Note[] GetNotes()
        {
            return new Note[]
            { 
                new Note{ Number = 1, Message = MessageInfoHeader},
                new Note{ Number = 2, Message = MessageInfo1},
                new Note{ Number = 3, Message = MessageInfo2},
                new Note{ Number = 4, Message = MessageInfo3},
                new Note{ Number = 5, Message = MessageInfo4},
                new Note{ Number = 6, Message = MessageInfo5},
            };
        }

        /// <summary>
        /// Used as the dialog title for new rows and returned by caption().
        /// </summary>
        string Caption = "Срочные обязательства финансового характера";
        #region Print

        /// <summary>
        /// Index of the block being printed; blocks run from 0 to blockCount - 1, and the last one
        /// is the signature.
        /// </summary>
        private int blockIndex;
        /// <summary>
        /// Block and item positions saved by Back as the start point for the next replay.
        /// </summary>
        private int m_PrevBlockIndex;
        private int m_PrevIndex;
        private int blockCount;
        /// <summary>
        /// Column unit, one twentieth of the page width; GetColWidthByNum multiplies it per column.
        /// </summary>
        private int width;
        /// <summary>
        /// Position in ItemList of the next row to print; it advances only when an item row is
        /// emitted.
        /// </summary>
        private int index;
        private int colnum;
        /// <summary>
        /// Collects the items printed in the current pass; each PrintResult and GetPrintData refer
        /// to this object.
        /// </summary>
        private Part6_2Data m_PrintData = new Part6_2Data();
        private bool IsFirst;

        /// <summary>
        /// Resets the pass: three items give blockCount 3 + 1 = 4, and no items give 1 + 1 = 2, the
        /// extra block being the signature. A page_width of 1000 gives width 50. Clearing Items
        /// makes a replay start collecting from scratch.
        /// </summary>
        public void First(Print.Print2 print2)
        {
            width = print2.page_width / 20;
            blockCount = 0;

            if (m_PrintData.Items == null)
                m_PrintData.Items = new List<IATPO62ItemData>();
            m_PrintData.Items.Clear();

            if (ItemList.Count > 0)
                blockCount += ItemList.Count;
            else
                blockCount++;
            blockCount++;   // подпись
            blockIndex = 0; index = 0;
            IsFirst = true;
        }

        /// <summary>
        /// Printing is finished once blockIndex passes the signature block.
        /// </summary>
        public bool Eof()
        {
            return (blockIndex >= blockCount);
        }

        public void Next()
        {
            blockIndex++;
        }
        /// <summary>
        /// Restarts the pass with First, restores the saved block and item positions, then calls
        /// GetBlock with its output discarded until the block before the current one. Example:
        /// blockIndex 3 with saved 0/0 replays blocks 0 and 1 and leaves blockIndex 2 and index 2,
        /// which become the new saved positions. The replay also refills m_PrintData.
        /// </summary>
        public void Back(Print.Print2 print2)
        {
            int prevIndex = blockIndex - 1;
            First(print2);
            index = m_PrevIndex;
            blockIndex = m_PrevBlockIndex;
            while (blockIndex < prevIndex)
            {
                GetBlock(print2);
                blockIndex++;
            }
            m_PrevBlockIndex = blockIndex;
            m_PrevIndex = index;
            IsFirst = true;
        }
        /// <summary>
        /// Makes the next Back replay from the very start.
        /// </summary>
        public void ResetCounters()
        {
            m_PrevBlockIndex = 0;
            m_PrevIndex = 0;
        }

        /// <summary>
        /// Requesting block 0 always reinitialises the pass, so printing from the top never reuses
        /// stale counters.
        /// </summary>
        public PrintResult GetBlock(Print.Print2 print2)
        {
            if (blockIndex == 0)
            {
                First(print2);
            }
            return GetBlockN(print2);
        }

        /// <summary>
        /// Emits the signature block for the last block, otherwise the next item row, or the single
        /// "no" row when the list is empty. Each result carries a model pointing at m_PrintData,
        /// which holds every item emitted so far, and a closing tag for the open table and div.
        /// </summary>
        private PrintResult GetBlockN(Print.Print2 print2)
        {
            string html = string.Empty;
            IATPO62Item TmpItem = null;
            IATPO62ItemData TmpData = null;
            if (blockIndex == blockCount - 1)
            {
                string s = string.Empty;
                DateTime dt = DateTime.Now;
                // The current date is printed in the ru-RU long date pattern next to an empty
                // bordered box for the signature.
                string dt_str = dt.ToString("D", System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU"));
                string emptyImg = @"<div style=""width:500px;height:70px;border:1px solid #000;"">"+"</div>";

                s += "<br><br><table border=\"0\">";
                s += print2.tr(true) +
                    print2.td("Достоверность и полноту настоящих сведений подтверждаю.", htmlAlignType.none, 2, 0) +
                    print2.tr();
                s += "<tr><td>" + dt_str + "</td><td>" + emptyImg + "</td></tr>";
                s += "<tr><td></td><td align=\"center\">(подпись лица, представляющего сведения)</td></tr>";
                s += "<tr><td colspan=\"2\" align=\"center\">&nbsp;</tr>";
                s += print2.tr(true) + print2.td("&nbsp", htmlAlignType.none, 2, 600, htmlConst.CellBorderBottomBlack()) + print2.tr();
                s += "<tr><td colspan=\"2\" align=\"center\">(Ф.И.О. и подпись лица, принявшего справку)</td></tr>";
                s += "</table>";

                // Closes the item table opened by GetHeader before the borderless signature table,
                // which spans the page width and is right-aligned.
                html += print2.table(false);
                html += "<table border=\"0\" width=\"" + print2.page_width + "\">";
                html += print2.tr(true);
                html += print2.td(s, htmlAlignType.right);
                html += print2.tr();
            }
            else
                if (ItemList.Count > 0)
                {
                    TmpItem = ItemList[index];
                    TmpData = TmpItem.Data;
                    if (m_PrintData.Items == null)
                        m_PrintData.Items = new List<IATPO62ItemData>();
                    m_PrintData.Items.Add(TmpData);
                    // Printed numbering starts at 1, so index 0 prints as "1".
                    string ind = (index + 1).ToString();
                    colnum = 0;
                    html += "<tr>\n";
                    html += print2.td(ind, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                    html += print2.td(TmpData.Content, htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                    html += print2.td(TmpData.GetCreditorDebtor(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                    html += print2.td(TmpData.GetBase(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                    // Column 5 holds the obligation amount and the amount at the reporting date as
                    // "A / B".
                    html += print2.td(Get_AOTO_and_TLOTBSD_Str(TmpData) , htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                    html += print2.td(TmpData.GetAnnualRate(), htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                    html += "</tr>\n";
                    index++;
                }
                else
                {
                    html += "<tr>\n";
                    html += print2.td(no, htmlAlignType.left, 6);
                    html += "</tr>\n";
                }
            return new PrintResult
            {
                Html = html,
                PrintModel = new SPO.DataClass.Model
                {
                    ObligationsFinance = m_PrintData
                },
                ClosingTag = "</table></div>"
            };
        }

        /// <summary>
        /// Writes the section title, then opens the table and adds the column-title and
        /// column-number rows, except when the current block is the signature, which has no item
        /// table of its own.
        /// </summary>
        public string GetHeader(Print.Print2 print2)
        {
            string html = string.Empty;

            html += "<!--header part6.2-->\n";
            html += print2.div(htmlAlignType.center, print2.PaddingPageHeader, "LongNameHeaderTable");

            html += "<h3>Раздел 6. Сведения об обязательствах имущественного характера</h3>\n";
            html += "<h4>6.2. Срочные обязательства финансового характера<sup>1</sup>";
            html += print2.GetContinueSectionTop(Section, print2.SectionCount, "ContinueLongName");
            html += "</h4>\n";

            html += print2.div();
            html += print2.table(true, true, "100%");

            if (blockIndex != blockCount - 1)
            {
                colnum = 0;
                html += "<tr>\n";
                html += print2.td("N<br>п/п", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("Содержание<br>обязательства<sup>2</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("Кредитор<br>(должник)<sup>3</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("Основание<sup>4</sup><br>возникновения", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("Сумма обязательства/ размер обязательства по состоянию на отчетную дату<sup>5</sup> (руб.)", 
                    htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("Условия обязательства<sup>6</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += "</tr>\n";
                

                colnum = 0;
                html += "<tr>\n";
                html += print2.td("1", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("2", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("3", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("4", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("5", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td("6", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += "</tr>\n";
            }


            if (!IsFirst)
                //  для самой первой страницы не нужно запоминать index и blockIndex
                //  при откате
                IsFirst = true;

            return html;
        }

        /// <summary>
        /// Widths in units of width: 1, 3.4, 5.4, 3.4, 3.4, 3.4, which sum to 20 and so fill
        /// page_width. With width 50 this gives 50, 170, 270, 170, 170 and 170, a total of 1000.
        /// Any column outside 1–6 gets 0.
        /// </summary>
        private int GetColWidthByNum(int col)
        {
            int Result = 0;
            switch (col)
            {
                case 1: Result = width;
                    break;
                case 2: Result = (int)(width * 3.4);
                    break;
                case 3: Result = (int)(width * 5.4);
                    break;
                case 4: Result = (int)(width * 3.4);
                    break;
                case 5: Result = (int)(width * 3.4);
                    break;
                case 6: Result = (int)(width * 3.4);
                    break;
            }

            return Result;
        }

        /// <summary>
        /// Closes the table and div that GetHeader opened.
        /// </summary>
        public string GetFooter(Print.Print2 print2)
        {
            string html = string.Empty;

            html += print2.table(false);
            html += print2.div();
            html += "<!--footer part6.2-->\n";

            return html;
        }
        #endregion

        public bool IsTable()
        {
            return true;
        }

        /// <summary>
        /// The getter builds a fresh Part6_2Data from the rows' current Data on each call. The
        /// setter appends a row for each item without removing existing rows and does not set the
        /// modified flag. A null Items list counts as empty, and null entries are skipped by
        /// SetItem.
        /// </summary>
        public Part6_2Data Data
        {
            get
            {
                return new Part6_2Data()
                {
                    Items = ItemList.Select(i => i.Data).ToList()
                };
            }

            set
            {
                foreach (var item in value.Items ?? Enumerable.Empty<IATPO62ItemData>())
                {
                    this.SetItem(item);
                }
            }
        }


        #region IPrint2
        /// <summary>
        /// Returns only what the last print pass collected, not the current rows.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print2 print2)
        {
            return new BaseData[] { new SPO.DataClass.Model { ObligationsFinance = m_PrintData } };
        }
        /// <summary>
        /// Discards the collected items; First recreates the Items list on the next pass.
        /// </summary>
        public void ResetPrintData()
        {
            m_PrintData = new Part6_2Data();
        }
        #endregion

        #region GetStr

        /// <summary>
        /// Formats both values with Const.FormatNumber, joined as "A / B".
        /// </summary>
        string Get_AOTO_and_TLOTBSD_Str(IATPO62ItemData data)
        {
            return string.Format("{0} / {1}", Const.FormatNumber(data.Get_AOTO()), Const.FormatNumber(data.Get_TLOTBSD()));
        }

        #endregion
       
    }
}

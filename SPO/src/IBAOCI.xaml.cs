/*
 * A WPF page that keeps the list of bank-account rows in ItemList and in the grid GridIBAOCIList.
 * It fills them from Part4_Data through the Data setter. Users add, edit and delete rows through a
 * modal IBAOCIWindow, and each change sets the modified flag held on the parent page. Printing
 * works like a cursor: First resets the counters, each GetBlock returns one HTML table row (or a
 * single "none" row when the list is empty), Next advances, Eof stops and Back replays from a
 * saved checkpoint. Each printed row is also added to m_PrintData, which GetBlockN and
 * GetPrintData return as the print model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using SPO.Main;
using SPO.Print;
using SPO.DataClass;

namespace SPO
{
    public partial class IBAOCI : ISaveList, ILoad, IChecks, IPrint2
    {
        /// <summary>
        /// Shown as the title of the add and edit dialogs through ItemInfo.OwneredTitle, and
        /// returned by caption().
        /// </summary>
        private const string Caption = "Сведения о счетах в банках и иных кредитных организациях";
        /// <summary>
        /// Printed as the only table row when ItemList is empty.
        /// </summary>
        private const string no = "нет";

        #region Поля
        /// <summary>
        /// This page's position, passed back to the parent page's GoBack and GoNext.
        /// </summary>
        private int PageIndex;
        private GlobalData gData;
        SectionType section;
        /// <summary>
        /// The Data getter always builds a new Part4_Data, so the null test never fails here and
        /// the result rests only on Data.Validate().
        /// </summary>
        public bool IsGoodFill()
        {
            bool result = true;
            if (Data != null && !Data.Validate())
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Holds one control per grid row, in display order. Rebuilding the grid after a delete and
        /// the print cursor index both rely on this order.
        /// </summary>
        List<IBAOCIItem> ItemList = new List<IBAOCIItem>();

        public string caption()
        {
            return Caption;
        }
        public SectionType Section
        {
            get
            {
                return section;
            }
        }
        #endregion
        /// <summary>
        /// The section is fixed to BankAccountsData and is read through Section when the print
        /// header marks a continued section.
        /// </summary>
        public IBAOCI(GlobalData AGlobalData, int AIndex)
        {
            InitializeComponent();
            gData = AGlobalData;
            PageIndex = AIndex;
            section = SectionType.BankAccountsData;
        }


        #region Навигация
        private void BtPrev_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.GoBack(PageIndex);
        }
        private void BtNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.GoNext(PageIndex);
        }
        #endregion

        #region SPO.Main.ILoad
        public string GetFileNameTemplate()
        {
            return Const.TemplateFileName;
        }
        #region Функции для работы со строками таблицы
        /// <summary>
        /// A null item adds nothing and returns false. The Data setter ignores the return value.
        /// </summary>
        private bool SetItem(BankAccountItemData ItemData)
        {
            if (ItemData != null)
            {
                // The list of lookup names is stored with the row so that the edit dialog gets the
                // same list later.
                LoadRowItem(GridIBAOCIList, new List<string>() { "Banks", "TypeAccount", "Currencies", "Currencies", "Currencies" },
                    Caption, ItemData);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the row control and wires its edit and delete events to this page. It records
        /// the owning grid, title and lookup list in Info for those handlers, then appends the row
        /// to ItemList and to the grid. ValidateDate is set before Data here and in
        /// OnButtonEditClick.
        /// </summary>
        private void LoadRowItem(System.Windows.Controls.Grid g, List<string> ListSprs, string ATitle, BankAccountItemData AData)
        {
            IBAOCIItem i = new IBAOCIItem();
            i.OnButtonEditClick += new System.EventHandler<System.Windows.RoutedEventArgs>(OnButtonEditClick);
            i.OnButtonDeleteClick += new System.EventHandler<System.Windows.RoutedEventArgs>(OnButtonDeleteClick);
            i.Info = new ItemInfo() { OwneredGrid = g, OwneredTitle = ATitle, OwneredSprs = ListSprs };
            i.ValidateDate = Const.GetStateOnValidate(gData, new System.EventHandler<OnChangeDate>(i.OnChangedStateOnHandler));
            i.Data = AData;

            ItemList.Add(i);
            Const.AddRowToGrid(g, i);
        }


        /// <summary>
        /// Дополнительная функция для добавления строки в таблицу
        /// </summary>
        /// <param name="g">Таблица-владелец</param>
        private bool AddRowItem(System.Windows.Controls.Grid g, List<string> ListSprs, string ATitle)
        {
            bool result = false;
            // A null third argument opens the dialog for a new row. OnButtonEditClick passes the
            // existing item instead.
            IBAOCIWindow frm = new IBAOCIWindow(gData, ListSprs, null);
            frm.Title = ATitle;
            frm.SetChildFontSize = 13;
            frm.BtInfo1.Click += MethodInfoClick1;
            frm.BtInfo2.Click += MethodInfoClick2;
            frm.BtQuestion2.Click += MethodQuestionClick1;
            frm.BtInfo3.Click += MethodInfoClick3;
            frm.BtQuestion3.Click += MethodQuestionClick1;

            frm.ShowInfoBtn();
            frm.ShowDialog();
            // DialogResult is a nullable bool, so only an explicit true adds a row. Any other way
            // of closing leaves the list unchanged and returns false.
            if (frm.DialogResult == true)
            {
                result = true;
                LoadRowItem(g, ListSprs, ATitle, frm.Data);
            }
            return result;
        }


        /// <summary>
        /// After confirmation, the row is taken out of ItemList. The owning grid is then emptied of
        /// all row definitions and children, and each remaining item is added back, so grid
        /// positions follow ItemList order with no gap.
        /// </summary>
        private void OnButtonDeleteClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Const.AskDelRow())
            {
                IBAOCIItem i = (IBAOCIItem)sender;
                System.Windows.Controls.Grid g = i.Info.OwneredGrid;
                ItemList.Remove(i);
                //Удаление
                g.RowDefinitions.Clear();
                g.Children.Clear();

                foreach (IBAOCIItem iITEM in ItemList)
                {
                    Const.AddRowToGrid(g, iITEM);
                }

                IsModifed = true;
            }
        }

        /// <summary>
        /// Opens the same dialog as AddRowItem but seeded with the existing item. On confirm it
        /// refreshes ValidateDate and replaces Data in place, keeping the row's position in
        /// ItemList and the grid. A cancel changes nothing.
        /// </summary>
        private void OnButtonEditClick(object sender, System.Windows.RoutedEventArgs e)
        {
            IBAOCIItem i = (IBAOCIItem)sender;
            IBAOCIWindow frm = new IBAOCIWindow(gData, i.Info.OwneredSprs, i);
            frm.Title = i.Info.OwneredTitle;
            frm.SetChildFontSize = 13;
            frm.BtInfo1.Click += MethodInfoClick1;
            frm.BtInfo2.Click += MethodInfoClick2;
            // Both question buttons of the dialog share MethodQuestionClick1.
            frm.BtQuestion2.Click += MethodQuestionClick1;
            frm.BtInfo3.Click += MethodInfoClick3;
            frm.BtQuestion3.Click += MethodQuestionClick1;

            frm.ShowInfoBtn();
            frm.ShowDialog();
            if (frm.DialogResult == true)
            {
                IsModifed = true;
                i.ValidateDate = Const.GetStateOnValidate(gData, new System.EventHandler<OnChangeDate>(i.OnChangedStateOnHandler));
                i.Data = frm.Data;
            }
        }
        #endregion
        #endregion

        #region Кнопки
        /// <summary>
        /// The modified flag is set only when the dialog was confirmed and a row was added.
        /// </summary>
        private void IBAOCI_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AddRowItem(GridIBAOCIList, new List<string>() { "Banks", "TypeAccount", "Currencies", "Currencies", "Currencies" },
                Caption))
            {
                IsModifed = true;
            }
        }
        #endregion
        #region Кнопки Пояснения
        private void MetodInfo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowMethodWin((int)MethodList.Part4);
        }

        private void MethodInfoClick1(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указываются вид счета (депозитный, текущий, расчетный, ссудный и другие) и валюта счета.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo1.ButtonToolTip);
        }

        private void MethodInfoClick2(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Остаток на счете указывается по состоянию на отчетную дату. Для счетов в иностранной валюте остаток указывается в рублях по курсу Банка России на отчетную дату.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo2.ButtonToolTip);
        }

        /// <summary>
        /// ShowInfoWin replaces the info window content with the first paragraph, then
        /// AppendToInfoWin adds two link paragraphs after it. Each call builds fresh hyperlinks and
        /// attaches OnHyperlinkClick to each. The caption comes from this page's BtQuestion1 even
        /// when the handler is raised by a dialog button.
        /// </summary>
        private void MethodQuestionClick1(object sender, System.Windows.RoutedEventArgs e)
        {
            var p = new Paragraph();
            p.Inlines.Add(new Run("а) Если средства на счете в иностранной валюте, то при указании требуемых параметров будет произведен автоматический перерасчет суммы в рубли."));
            gData.ParentPage.ShowInfoWin(p);

            HyperParagraph q = Const.GetHyperlinkBank();
            q.hl.Click += this.OnHyperlinkClick;
            gData.ParentPage.AppendToInfoWin(q.p);

            q = Const.GetHyperlinkMetal();
            q.hl.Click += this.OnHyperlinkClick;
            gData.ParentPage.AppendToInfoWin(q.p);

            gData.ParentPage.SetInfoWinCaption(BtQuestion1.ButtonToolTip);
        }

        private void MethodInfoClick3(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указывается общая сумма денежных поступлений на счет за отчетный период в случаях, если указанная сумма превышает общий доход лица и его супруга (супруги) за отчетный период и два предшествующих ему года. В этом случае к справке прилагается выписка о движении денежных средств по данному счету за отчетный период. Для счетов в иностранной валюте сумма указывается в рублях по курсу Банка России на отчетную дату.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo3.ButtonToolTip);
        }

        /// <summary>
        /// Opens the link's URI through Process.Start. Any exception, such as a failed cast, a
        /// missing NavigateUri or a failed start, is caught and ignored, so the click then does
        /// nothing.
        /// </summary>
        private void OnHyperlinkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Hyperlink link = (Hyperlink)sender;
                System.Diagnostics.Process.Start(link.NavigateUri.ToString());
            }
            catch
            {
            }
        }
        #endregion

        #region Свойства
        /// <summary>
        /// There is no local storage: reads and writes go to the parent page's modified flag.
        /// </summary>
        bool IsModifed
        {
            get { return gData.ParentPage.GetModifed(); }
            set { gData.ParentPage.SetModifed(value); }
        }
        #endregion

        #region SPO.Main.IChecks
        /// <summary>
        /// Counts only rows whose data passes Validate. An empty list, or one where no row
        /// validates, gives false.
        /// </summary>
        public bool IsHaveRecords()
        {
            int count = 0;
            foreach (IBAOCIItem i in ItemList)
            {
                if (i.Data.Validate())
                {
                    count++;
                }
            }
            return count > 0;
        }
        #endregion

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            BtNext.IsEnabled = true;
            BtPrev.IsEnabled = true;
        }

        private void Page_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Repeats the texts of info buttons 1 to 3, numbered to match the superscripts 1 to 3 in
        /// the column titles of GetHeader.
        /// </summary>
        public Note[] GetNotes()
        {
            return new Note[] { 
                new Note(){Number = 1, Message = "Указываются вид счета (депозитный, текущий, расчетный, ссудный и другие) и валюта счета."},
                new Note(){Number = 2, Message = "Остаток на счете указывается по состоянию на отчетную дату. Для счетов в иностранной валюте остаток указывается в рублях по курсу Банка России на отчетную дату."},
                new Note(){Number = 3, Message = "Указывается общая сумма денежных поступлений на счет за отчетный период в случаях, если указанная сумма превышает общий доход лица и его супруга (супруги) за отчетный период и два предшествующих ему года. В этом случае к справке прилагается выписка о движении денежных средств по данному счету за отчетный период. Для счетов в иностранной валюте сумма указывается в рублях по курсу Банка России на отчетную дату."}
            };
        }


        /// <summary>
        /// One twentieth of the page width. The column weights 1, 7, 3, 3, 3 and 3 add up to 20, so
        /// for page_width 1000 the widths are 50, 350, 150, 150, 150 and 150, totalling 1000.
        /// </summary>
        int width;
        /// <summary>
        /// The number of rows to print: the item count, or 1 for the "none" row.
        /// </summary>
        int blockCount;
        int blockIndex;
        /// <summary>
        /// Position in ItemList of the next row to print. GetBlockN advances it, while Next
        /// advances blockIndex.
        /// </summary>
        int index;
        /// <summary>
        /// Checkpoint used by Back: the block and item positions from which replay starts.
        /// </summary>
        int m_PrevBlockIndex;
        int m_PrevIndex;
        bool IsFirst;

        int colnum;

        /// <summary>
        /// Starts a print pass: it computes the column unit, replaces m_PrintData with an empty one
        /// and zeroes both cursors. For example, 3 items give blockCount 3 and an empty list gives
        /// 1.
        /// </summary>
        public void First(SPO.Print.Print2 print2)
        {
            width = print2.page_width / 20;
            blockCount = 0;

            m_PrintData = new Part4_Data();
            if (m_PrintData.Accounts == null)
            {
                m_PrintData.Accounts = new List<BankAccountItemData>();
            }

            if (ItemList.Count > 0)
            {
                blockCount += ItemList.Count;
            }
            else
            {
                blockCount++;
            }

            blockIndex = 0;
            index = 0;

            IsFirst = true;
        }


        public bool Eof()
        {
            return (this.blockIndex >= this.blockCount);
        }

        /// <summary>
        /// Only the block counter moves here. The item index was already advanced inside GetBlockN
        /// when the row was built.
        /// </summary>
        public void Next()
        {
            blockIndex++;
        }

        /// <summary>
        /// Moves back to the block before the current one. It reinitialises through First, restores
        /// the checkpoint, then calls GetBlock again for each block up to that point so that index
        /// and m_PrintData are rebuilt. Example: blockIndex 3 with checkpoint 0/0 replays blocks 0
        /// and 1, leaving blockIndex 2 and index 2, and stores 2/2 as the new checkpoint.
        /// </summary>
        public void Back(SPO.Print.Print2 print2)
        {
            int curBlockIndex = blockIndex - 1;
            this.First(print2);

            index = m_PrevIndex;
            blockIndex = m_PrevBlockIndex;
            while (blockIndex < curBlockIndex)
            {
                this.GetBlock(print2);
                blockIndex++;
            }
            m_PrevBlockIndex = blockIndex;
            m_PrevIndex = index;
            IsFirst = true;
        }

        /// <summary>
        /// Clears the checkpoint so that the next Back replays from the first block.
        /// </summary>
        public void ResetCounters()
        {
            m_PrevBlockIndex = 0;
            m_PrevIndex = 0;
        }

        /// <summary>
        /// At block 0 this calls First, so every pass, including a replay inside Back, starts with
        /// fresh counters and empty print data.
        /// </summary>
        public PrintResult GetBlock(SPO.Print.Print2 print2)
        {
            if (blockIndex == 0) First(print2);
            return GetBlockN(print2);
        }

        /// <summary>
        /// Builds one table row from the item at index and appends that item's data to
        /// m_PrintData.Accounts. With no items it builds the single "none" row, and index does not
        /// move.
        /// </summary>
        private PrintResult GetBlockN(SPO.Print.Print2 print2)
        {
            string strPrintText = string.Empty;

            IBAOCIItem i = null;
            BankAccountItemData data = null;
            if (ItemList.Count > 0)
            {
                i = ItemList[index];
                data = i.Data;

                if (m_PrintData.Accounts == null)
                {
                    m_PrintData.Accounts = new List<BankAccountItemData>();
                }
                m_PrintData.Accounts.Add(data);


                // Row numbers start at 1: index 0 prints "1".
                string num = (index + 1).ToString();

                // colnum is shared with GetHeader. Resetting it here makes each ++colnum request
                // the widths of columns 1 to 6 in order, matching the header cells.
                colnum = 0;
                strPrintText += "<tr>\n";
                strPrintText += "" + print2.td(num, SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                strPrintText += "" + print2.td(data.GetBank(), SPO.Print.htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                strPrintText += "" + print2.td(data.GetTypeAndCurrency(), SPO.Print.htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                strPrintText += "" + print2.td(data.DateString, SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                strPrintText += "" + print2.td(Const.FormatNumber(data.GetAccountBalance()), SPO.Print.htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
                strPrintText += "" + print2.td(data.GetAmountFundsReceived(), SPO.Print.htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
                strPrintText += "</tr>\n";

                index++;
            }
            else
            {
                strPrintText += "<tr>\n";
                // The third argument here is 6, the number of header columns, where data cells
                // pass 0.
                strPrintText += print2.td(no, SPO.Print.htmlAlignType.left, 6);
                strPrintText += "</tr>\n";
            }

            // The returned model holds the same m_PrintData object that later rows keep adding to.
            return new PrintResult { Html = strPrintText, PrintModel = new Model { BankAccountsData = m_PrintData }, ClosingTag = "</table></div>" };
        }

        /// <summary>
        /// Opens a centred header block with the section title and the continuation marker built
        /// from Section and print2.SectionCount. It then opens the table and writes two header
        /// rows, the column titles and the column numbers 1 to 6, using the same width sequence as
        /// the data rows.
        /// </summary>
        public string GetHeader(SPO.Print.Print2 print2)
        {
            string result = string.Empty;
            result += "<!--header part4-->\n";
            result += print2.div(SPO.Print.htmlAlignType.center, print2.PaddingPageHeader, "LongNameHeaderTable");
            result += "<h3>Раздел 4. Сведения о счетах в банках и иных кредитных организациях";
            result += print2.GetContinueSectionTop(Section, print2.SectionCount, "ContinueLongName");
            result += "</h3>\n";
            result += print2.div();

            result += print2.table(true, true, "100%");

            colnum = 0;
            result += "<tr>\n";
            result += "" + print2.td("N<br>п/п", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("Наименование и адрес банка<br>или иной кредитной<br>организации", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("Вид и валюта<br>счета<sup>1</sup>", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("Дата открытия<br>счета", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("Остаток на счете<sup>2</sup><br>(руб.)", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("Сумма<br>поступивших на<br>счет денежных<br>средств<sup>3</sup> (руб.)", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "</tr>\n";

            colnum = 0;
            result += "<tr>\n";
            result += "" + print2.td("1", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("2", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("3", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("4", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("5", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "" + print2.td("6", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            result += "</tr>\n";


            if (!IsFirst)
            {
                IsFirst = true;
            }



            return result;
        }

        /// <summary>
        /// Maps column numbers 1 to 6 to multiples of width. Any other number gives 0, and all
        /// columns give 0 until First has set width.
        /// </summary>
        private int GetColWidthByNum(int col)
        {
            int result = 0;


            switch (col)
            {
                case 1:
                    result = width;
                    break;
                case 2:
                    result = width * 7;
                    break;
                case 3:
                    result = width * 3;
                    break;
                case 4:
                    result = width * 3;
                    break;
                case 5:
                    result = width * 3;
                    break;
                case 6:
                    result = width * 3;
                    break;
                default:
                    break;
            }


            return result;
        }

        /// <summary>
        /// Closes the table and then the div, in that order, after the rows.
        /// </summary>
        public string GetFooter(SPO.Print.Print2 print2)
        {
            string result = string.Empty;
            result += print2.table(false);
            result += print2.div();

            result += "<!--footer part4-->\n";
            return result;
        }


        public bool IsTable()
        {
            return true;
        }


        /// <summary>
        /// The getter returns a new snapshot of the rows' data in ItemList order. The setter
        /// appends a row for each account without clearing existing rows, and treats null Accounts
        /// as an empty list.
        /// </summary>
        public Part4_Data Data 
        { 
            get 
            {
                return new Part4_Data { Accounts = ItemList.Select(i => i.Data).ToList() };
            }
            set
            {
                foreach (var Account in (value.Accounts ?? Enumerable.Empty<BankAccountItemData>()))
                {
                    SetItem(Account);
                }
            }
        }

        /// <summary>
        /// Wraps the rows GetBlockN has added since the last First or ResetPrintData into a single
        /// Model.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print2 print2)
        {
            return new BaseData[] { new Model { BankAccountsData = m_PrintData } };
        }


        /// <summary>
        /// Collects the data of printed rows for the print model. First and ResetPrintData replace
        /// it with an empty instance.
        /// </summary>
        Part4_Data m_PrintData = new Part4_Data();

        public void ResetPrintData()
        {
            m_PrintData = new Part4_Data();
        }
    }

    
}

/*
 * Backs the "5.2" form page, where the user lists other securities. Each security is an IS52Item
 * row kept in ItemList and placed in GridIS52List; rows come from the add and edit dialogs, from
 * the Data setter, or from the copy event. Changes mark the document modified and ask the parent
 * page to recompute the section 5 total. For printing, the page follows a block protocol: First
 * resets the counters, GetHeader opens the table, GetBlock yields one row per block until Eof, and
 * GetFooter closes the table if it is still open. Printed row data builds up in m_PrintData.
 */
using SPO.DataClass;
using SPO.Main;
using SPO.Print;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SPO
{
    /// <summary>
    /// Код страницы формы "5.2"
    /// </summary>
    public partial class IS52 : Page, ISaveList, ILoad, IChecks, IPrint2
    {
        /// <summary>
        /// Нет.
        /// </summary>
        private const string no = "нет";

        #region свойства
        /// <summary>
        /// Индекс страницы
        /// </summary>
        private int PageIndex;
        /// <summary>
        /// Shared application state; every navigation, modified flag, total and info window call
        /// goes through its ParentPage.
        /// </summary>
        private GlobalData gData;
        /// <summary>
        /// Fixed to SectionType.is52 by the constructor and passed to the print header for its
        /// continuation mark.
        /// </summary>
        private SectionType section;
        /// <summary>
        /// Проверяет заполнены ли верно поля и выдает true или false соответственно
        /// </summary>
        /// <returns></returns>
        public bool IsGoodFill()
        {
            // Validates the collection that the Data getter builds from all current rows, not the
            // grid controls themselves.
            bool ok = true;

            if (Data != null)
                if (!Data.Validate())
                    ok = false;

            return ok;
        }

        /// <summary>
        /// Exposes the private Caption text, which is also the dialog title stored on each row.
        /// </summary>
        public string caption()
        {
            return Caption;
        }

        /// <summary>
        /// Возвращает индекс секции
        /// </summary>
        public SectionType Section
        {
            get { return section; }
        }
        #endregion

        /// <summary>
        /// Страница Информационная форма 5.2 (Иные ценные бумаги)
        /// </summary>
        public IS52(GlobalData AGlobalData, int AIndex)
        {
            // InitializeComponent must run first, because the Itogo setter below writes to
            // Label_ITOGO.
            InitializeComponent();
            gData = AGlobalData;
            PageIndex = AIndex;
            // Sets the total label to a formatted zero until the parent page computes the real
            // sum.
            Itogo = 0;
            section = SectionType.is52;
        }
        /// <summary>
        /// кнопка назад
        /// </summary>
        private void BtPrev_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // PageIndex tells the parent page which page to move back from.
            gData.ParentPage.GoBack(PageIndex);
        }
        /// <summary>
        /// кнопка вперед
        /// </summary>
        private void BtNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.GoNext(PageIndex);
        }

        /// <summary>
        /// Возвращает имя файла для печати
        /// </summary>
        public string GetFileNameTemplate()
        {
            return Const.TemplateFileName;
        }

        /// <summary>
        /// Вставка строки
        /// </summary>
        /// <param name="ItemData"></param>
        private bool SetItem(IS52ItemData ItemData)
        {
            // A null item adds no row and returns false; the Data setter ignores this result.
            if (ItemData != null)
                LoadRowItem(GridIS52List, new List<string>
                {
                   "Securities",
                   "org_legal_form",
                   "Banks",
                   "Currencies",
                   "Currencies",
                   "CalculationBy"
                }, Caption, ItemData);
            else
                return false;
            // The six-name list here must match the lists in the add handler and the copy handler,
            // because each row stores it and passes it to its edit dialog.
            return true;
        }

        /// <summary>
        /// Вставка строки с данными
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ListSprs"></param>
        /// <param name="ATitle"></param>
        /// <param name="AData"></param>
        private void LoadRowItem(Grid g, List<string> ListSprs, string ATitle, IS52ItemData AData)
        {
            // Creates one row control and wires it before it becomes visible; every row is made
            // here, whatever its source.
            IS52Item item = new IS52Item();

            // Edit and delete go back to this page, which owns ItemList and the grid.
            item.OnButtonEditClick += OnButtonEditClick;

            item.OnButtonDeleteClick += OnButtonDeleteClick;

            // The row keeps its grid, title and list so the edit and delete handlers can work from
            // the sender alone.
            item.Info = new ItemInfo()
            {
                OwneredGrid = g,
                OwneredTitle = ATitle,
                OwneredSprs = ListSprs
            };


            // ValidateDate is assigned before Data, the same order the edit handler uses when it
            // replaces a row's data.
            item.ValidateDate = Const.GetStateOnValidate(gData, item.OnChangedStateOnHandler);
            item.Data = AData;

            // запись в список элементов для печати
            ItemList.Add(item);
            // ItemList order is both the on-screen order and the print order, since the row number
            // printed is index + 1.
            Const.AddRowToGrid(g, item);
        }

        #region public
        /// <summary>
        /// Добавление строки
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ListSprs"></param>
        /// <param name="ATitle"></param>
        private bool AddRowItem(Grid g, List<string> ListSprs, string ATitle)
        {

            // Returns true only when the dialog is confirmed; a cancelled dialog adds nothing and
            // leaves the modified flag alone.
            bool result = false;

            // The null third argument opens the dialog with no existing row, which the edit
            // handler replaces with the row being edited.
            IS52Window w = new IS52Window(gData, ListSprs, null)
            {
                Title = ATitle,
                SetChildFontSize = 13,

            };
            // The dialog's info and question buttons reuse this page's help handlers.
            w.BtInfo1.Click += MethodInfoClick1;
            w.BtInfo2.Click += MethodInfoClick2;
            w.BtQuestion2.Click += MethodQuestionClick1;
            w.ShowInfoBtn();
            // обработка dialogresult
            w.ShowDialog();
            // DialogResult is a nullable bool, so a closed or cancelled dialog (null or false)
            // counts as not confirmed.
            if (w.DialogResult == true)
            {
                LoadRowItem(g, ListSprs, ATitle, w.Data);
                result = true;
            }

            return result;

        }

        #endregion

        #region события
        /// <summary>
        /// Adds a row from copied data with the same list and title as a manual add. It does not
        /// set the modified flag or recompute the total.
        /// </summary>
        public void CopyOtherSecuritiesInformationDataHandler(object sender, CopyEventOtherSecuritiesInformationDataArg arg)
        {
            if (arg.IS52ItemData != null)
                LoadRowItem(GridIS52List, new List<string>
                {
                   "Securities",
                   "org_legal_form",
                   "Banks",
                   "Currencies",
                   "Currencies",
                   "CalculationBy"
                }, Caption, arg.IS52ItemData);
        }

        /// <summary>
        /// событие на удаление пункта
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonDeleteClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The row is removed only after the user confirms.
            if (Const.AskDelRow() == true)
            {
                IS52Item item = (IS52Item)sender;
                Grid g = item.Info.OwneredGrid;
                ItemList.Remove(item);
                // The grid is cleared and rebuilt from ItemList rather than losing one child, so
                // the rows stay numbered and positioned without gaps.
                g.RowDefinitions.Clear();
                g.Children.Clear();
                foreach (IS52Item i in ItemList)
                {
                    Const.AddRowToGrid(g, i);
                }
                // The total is recomputed after the removal so the section 5 sum no longer counts
                // the deleted row.
                Calc_Itogo();
                IsModifed = true;
            }
        }

        /// <summary>
        /// Opens the dialog on the existing row. If it is confirmed, the same row object gets the
        /// new data, so its place in ItemList and in the grid does not change.
        /// </summary>
        private void OnButtonEditClick(object sender, System.Windows.RoutedEventArgs e)
        {
            IS52Item item = (IS52Item)sender;

            IS52Window w = new IS52Window(gData, item.Info.OwneredSprs, item)
            {
                Title = item.Info.OwneredTitle, SetChildFontSize = 13
            };
            w.BtInfo1.Click += MethodInfoClick1;
            w.BtInfo2.Click += MethodInfoClick2;
            w.BtQuestion2.Click += MethodQuestionClick1;
            w.ShowInfoBtn();
            w.ShowDialog();
            if (w.DialogResult == true)
            {
                IsModifed = true;
                // The validation callback is attached again before the new data is assigned, in
                // the same order as LoadRowItem.
                item.ValidateDate = Const.GetStateOnValidate(gData, item.OnChangedStateOnHandler);
                item.Data = w.Data;

                Calc_Itogo();
            }
        }

        /// <summary>
        /// Add button handler. The modified flag and the total change only if AddRowItem reports a
        /// confirmed dialog.
        /// </summary>
        private void IS52_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AddRowItem(GridIS52List, new List<string>
            {
                   "Securities",
                   "org_legal_form",
                   "Banks",
                   "Currencies",
                   "Currencies",
                   "CalculationBy"
            }, Caption))
            {
                IsModifed = true;
                Calc_Itogo();
            }

        }
        #endregion

        #region private & protected

        /// <summary>
        /// Рассчет Итого
        /// </summary>
        /// <returns></returns>
        public double GetSumAll()
        {
            // Adds each row's GetSum; with no rows the result is 0.
            double itogo = 0;
            foreach (IS52Item item in ItemList)
            {
                itogo += item.GetSum();
            }

            return itogo;
        }

        /// <summary>
        /// Установка значения ИТОИ
        /// </summary>
        public double Itogo
        {
            // Write-only; it only formats the given value into the label, for example 0 becomes
            // "<FormatNumber(0)> руб.".
            set { Label_ITOGO.Text = string.Format("{0} руб.", Const.FormatNumber(value)); }
        }

        private void Calc_Itogo()
        {
            // The total is not computed here; the parent page's CalcPart5Sum recalculates it for
            // all of section 5.
            gData.ParentPage.CalcPart5Sum();
        }

        /// <summary>
        /// Показ методических указаний
        /// </summary>
        private void MetodInfo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the guidance window at the Part52 entry of MethodList.
            gData.ParentPage.ShowMethodWin((int)MethodList.Part52);
        }

        /// <summary>
        /// Метод обработки события нажатия на кнопку информация в ряду кнопок справа
        /// </summary>
        private void MethodInfoClick1(object sender, System.Windows.RoutedEventArgs e)
        {
            // Help text for the security type column; it matches footnote 1 in GetNotes.
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указываются все ценные бумаги по видам (облигации, векселя и другие), за исключением акций, указанных в подразделе 5.1 \"Акции и иное участие в коммерческих организациях и фондах\".")));
            gData.ParentPage.SetInfoWinCaption(BtInfo1.ButtonToolTip);
        }

        private void MethodInfoClick2(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указывается общая стоимость ценных бумаг данного вида исходя из стоимости их приобретения (если ее нельзя определить - исходя из рыночной стоимости или номинальной стоимости). Для обязательств, выраженных в иностранной валюте, стоимость указывается в рублях по курсу Банка России на отчетную дату.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo2.ButtonToolTip);
        }

        private void MethodQuestionClick1(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("a) Если общая стоимость ценной бумаги " +
                @" в иностранной валюте, при заполнении требуемых параметров, будет произведен автоматический перерасчет суммы в рубли.")));
            
            // Appends a hyperlink paragraph after the help text; its click opens the link through
            // OnHyperlinkClick.
            HyperParagraph hyperlink1 = Const.GetHyperlinkBank();
            hyperlink1.hl.Click += OnHyperlinkClick;
            gData.ParentPage.AppendToInfoWin(hyperlink1.p);
            gData.ParentPage.SetInfoWinCaption(BtQuestion1.ButtonToolTip); 
        }

        private void OnHyperlinkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the link's URI with the system handler. Any exception is swallowed, so a
            // failed launch leaves the page running without an error.
            try
            {
                Hyperlink hl = (Hyperlink)sender;
                System.Diagnostics.Process.Start(hl.NavigateUri.ToString());
            }
            catch { }
        }

        private bool IsModifed
        {
            // Not stored on the page; reads and writes go to the parent page's single modified
            // flag.
            get { return gData.ParentPage.GetModifed(); }
            set { gData.ParentPage.SetModifed(value); }
        }

        /// <summary>
        /// Проверка количества записей в гриде
        /// </summary>
        /// <returns></returns>
        public bool IsHaveRecords()
        {
            // Counts only rows whose data passes Validate, so rows that are present but invalid
            // give false.
            int i=0;
            foreach (IS52Item item in ItemList)
            {
                if (item.Data.Validate()) i++;
            }
            return (i != 0);
        }

        /// <summary>
        /// загрузка страницы
        /// </summary>
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Both navigation buttons are enabled whenever the page loads.
            BtNext.IsEnabled = true;
            BtPrev.IsEnabled = true;
        }

        /// <summary>
        /// отлов потери фокуса
        /// </summary>
        private void Page_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Сноски для данного раздела
        /// </summary>
        /// <returns></returns>
        public Note[] GetNotes()
        {
            // Footnote numbers match the superscripts 1 and 2 in the print header columns.
            return new Note[] { 
                new Note(){Number=1, Message="Указываются все ценные бумаги по видам (облигации, векселя и другие), за исключением акций, указанных в подразделе 5.1 \"Акции и иное участие в коммерческих организациях и фондах\"."},
                new Note(){Number=2, Message="Указывается общая стоимость ценных бумаг данного вида исходя из стоимости их приобретения (если ее нельзя определить - исходя из рыночной стоимости или номинальной стоимости). Для обязательств, выраженных в иностранной валюте, стоимость указывается в рублях по курсу Банка России на отчетную дату."},
            };
        }

        #region интерфейс IPrint2

        /// <summary>
        /// Первая запись
        /// </summary>
        public void First(Print2 print2)
        {
            // ширина фиксированная
            width = print2.page_width / 20;

            // количество блоков
            blockCount = 0;

            // Print data is cleared on every restart, so the rows gathered in m_PrintData cover
            // only the blocks produced since the last First.
            if (m_PrintData.Items == null)
            {
                m_PrintData.Items = new List<IS52ItemData>();
            }
            m_PrintData.Items.Clear();

            // One block per row, or a single block for the "no" row when the list is empty; for
            // example, 3 rows give blockCount 3 and 0 rows give 1.
            if (ItemList.Count > 0)
            {
                blockCount += ItemList.Count;
            }
            else
            {
                blockCount += 1;
            }

            // переходим на первый блок
            blockIndex = 0;
            // index picks the next row in ItemList and advances separately from blockIndex in
            // GetBlockN.
            index = 0;

            // Marks the table as open until the last block or the footer closes it.
            FIsTable = true;

            IsFirst = true;
        }

        /// <summary>
        /// конец?
        /// </summary>
        public bool Eof()
        {
            // With blockCount 3, printing stops once blockIndex reaches 3.
            return blockIndex >= blockCount;
        }

        /// <summary>
        /// перемещение к следующему блоку
        /// </summary>
        public void Next()
        {
            // Only the block counter moves here; the row index advances when GetBlockN emits a
            // row.
            blockIndex++;
        }

        /// <summary>
        /// переход к предидущему блоку
        /// </summary>
        public void Back(Print2 print2)
        {

            // Moves back one block by restarting and replaying: the target is the block before the
            // current one.
            int PB = blockIndex - 1;

            First(print2);

            // Replay starts from the position saved by the previous Back or ResetCounters, not
            // always from zero.
            index = m_PrevIndex;
            blockIndex = m_PrevBlockIndex;

            // Each replayed block is produced and discarded only to advance index and refill
            // m_PrintData. For example, with blockIndex 3 and the saved position 0, blocks 0 and 1
            // are replayed and blockIndex ends at 2.
            while (blockIndex < PB)
            {
                GetBlock(print2);
                blockIndex++;
            }

            // Saves where this Back stopped as the start for the next Back.
            m_PrevBlockIndex = blockIndex;
            m_PrevIndex = index;
            IsFirst = true;
        }

        /// <summary>
        /// сброс счетчиков
        /// </summary>
        public void ResetCounters()
        {
            // Resets the replay start used by Back to the first block and first row.
            m_PrevBlockIndex = 0;
            m_PrevIndex = 0;
        }

        /// <summary>
        /// текущий блок
        /// </summary>
        public PrintResult GetBlock(Print2 print2)
        {
            PrintResult r = null;
            // Block 0 always restarts the print state, so a new print pass does not need a
            // separate First call.
            if (blockIndex == 0)
            {
                First(print2);
            }

            // The row markup is built first; on the last block the closing markup is added after
            // it.
            r = GetBlockN(print2);

            // "закрывающий" тег </table>
            if (blockIndex == (blockCount - 1))
            {
                // After the last row the table is closed and the section 5 total is printed from
                // the label text, so the label must already hold the current sum.
                r.Html += print2.table(false);
                r.Html += print2.div(htmlAlignType.left, (double)10);
                r.Html += "Итого по разделу 5 \"Сведения о ценных бумагах\" суммарная декларированная стоимость ценных бумаг, включая доли участия в коммерческих организациях (руб.), " + Label_ITOGO.Text + ".\n";
                r.Html += print2.div();
                // The table is now closed, so GetFooter must not close it again.
                FIsTable = false;
            }

            return r;
        }

        /// <summary>
        /// очередной блок для печати
        /// </summary>
        /// <returns></returns>
        private PrintResult GetBlockN(Print2 print2)
        {
            string ResultBlock = string.Empty;
            IS52Item item = null;
            IS52ItemData data = null;

            // индекс ячейки для печати
            if (ItemList.Count > 0)
            {
                // index must stay below ItemList.Count; with one block per row it runs from 0 to
                // Count - 1 during a full pass.
                item = ItemList[index];
                data = item.Data;

                if (m_PrintData.Items == null)
                {
                    m_PrintData.Items = new List<IS52ItemData>();
                }

                // Each printed row's data is recorded for the structured print model returned with
                // every block.
                m_PrintData.Items.Add(data);

                string NumberStr = (index + 1).ToString();

                // colnum is reset for each row so GetColWidthByNum gives cells 1 to 6 the same
                // widths as the header columns.
                colnum = 0;
                ResultBlock += "<tr>" + "\n";
                ResultBlock += print2.td(NumberStr, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                ResultBlock += print2.td(data.View, htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                ResultBlock += print2.td(data.GetOrgInfo(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                ResultBlock += print2.td(Const.FormatNumber(data.GetAOTO()), htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
                ResultBlock += print2.td(data.Total, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                ResultBlock += print2.td(Const.FormatNumber(data.GetSum()), htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
                ResultBlock += "</tr>" + "\n";

                // Moves to the next row only after a real row is emitted; the empty case leaves
                // index alone.
                index++;
            }
            else
            {
                // With no rows, one cell holding the "нет" text is printed, with 6 as the third
                // argument where data cells pass 0.
                ResultBlock += "<tr>" + "\n";
                ResultBlock += print2.td(no, htmlAlignType.left, 6);
                ResultBlock += "</tr>" + "\n";
            }


            // ClosingTag gives the markup that closes this table and its div.
            return new PrintResult
            {
                Html = ResultBlock,
                PrintModel = new Model
                {
                    OtherSecuritiesData = m_PrintData,
                },
                ClosingTag = "</table></div>",
            };
        }

        /// <summary>
        /// Header страницы
        /// </summary>
        public string GetHeader(Print2 print2)
        {
            string ResultString = string.Empty;
            ResultString += "<!--header part5.2-->\n";
            // Opens the header div, writes the section and subsection titles, then opens the table
            // that the rows and footer continue.
            ResultString += print2.div(htmlAlignType.center, (double)print2.PaddingPageHeader, print2.ClassNameHeaderTable);
            ResultString += "<h3>" + "Раздел 5. Сведения о ценных бумагах" + print2.GetContinueSectionTop(Section, print2.SectionCount, "Countinue") + "</h3>" + "\n";
            ResultString += "<h4>5.2. Иные ценные бумаги</h4>" + "\n";
            ResultString += print2.div();
            ResultString += print2.table(true,true,"100%");

            colnum = 0;
            ResultString += "<tr>" + "\n";
            ResultString += print2.td("N<br>п/п", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("Вид ценной бумаги<sup>1</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("Лицо, выпустившее ценную<br>бумагу", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("Номинальная<br>величина<br>обязательства<br>(руб.)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("Общее<br>количество", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("Общая<br>стоимость<sup>2</sup><br>(руб.)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += "</tr>" + "\n";

            // The second header row numbers the columns 1 to 6, using the same widths as the
            // titles above.
            colnum = 0;
            ResultString += "<tr>" + "\n";
            ResultString += print2.td("1", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("2", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("3", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("4", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("5", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += print2.td("6", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            ResultString += "</tr>" + "\n";

            // если это первая страница печати
            if (IsFirst == false)
            {
                // Whatever its previous value, IsFirst is true after the header.
                IsFirst = true;
            }

            return ResultString;
        }

        /// <summary>
        /// Footer страницы
        /// </summary>
        /// <param name="print2"></param>
        /// <returns></returns>
        public string GetFooter(Print2 print2)
        {
            string ResultString = string.Empty;
            // The table is closed only if the last block has not already closed it, so each opened
            // table is closed exactly once.
            if (FIsTable == true)
            {
                ResultString += print2.table(false);
            }
            ResultString += print2.div();
            ResultString += "<!--footer part5.2-->\n";

            return ResultString;
        }

        /// <summary>
        /// заканчивать ли печать 
        /// на "странице"
        /// </summary>
        /// <returns></returns>
        public bool IsTable()
        {
            // Tells the caller whether the table is still open, that is, whether the last block
            // has not yet been printed.
            return FIsTable;
        }

        #endregion

        #region провокание на печать
        /// <summary>
        /// Print cursor: the index of the next block; Eof compares it with blockCount.
        /// </summary>
        private int blockIndex;
        private int m_PrevBlockIndex;
        private int m_PrevIndex;
        private int blockCount;
        /// <summary>
        /// One width unit, set in First to a twentieth of the printed page width.
        /// </summary>
        private int width;
        private int index;
        /// <summary>
        /// True while the printed table is open; set in First, cleared by the last block.
        /// </summary>
        private bool FIsTable = true;

        private bool IsFirst;

        private int colnum;

        /// <summary>
        /// Converts a 1-based column number into a width of 1, 5, 6, 3, 3 and 3 units. For example,
        /// a page width of 1000 gives a unit of 50, so column 3 gets 300. Any other number gives 0.
        /// </summary>
        private int GetColWidthByNum(int col)
        {
            int width_num = 0;
            switch (col)
            {
                case 1:
                    width_num = width/*колонка 1*/;
                    break;
                case 2:
                    width_num = width * 5/*колонка 2*/;
                    break;
                case 3:
                    width_num = width * 6/*колонка 3*/;
                    break;
                case 4:
                    width_num = width * 3/*колонка 4*/;
                    break;
                case 5:
                    width_num = width * 3/*колонка 5*/;
                    break;
                case 6:
                    width_num = width * 3/*колонка 6*/;
                    break;
            }
            return width_num;
        }
        #endregion

        /// <summary>
        /// возвращает или устанавливает данные об иных ценных бумагах
        /// </summary>
        public Part5_2Data Data
        {
            get
            {
                // Builds a new list of each row's data in ItemList order every time it is read, so
                // changing the result does not add or remove rows.
                List<IS52ItemData> _items = (from i in this.ItemList
                           select i.Data).ToList<IS52ItemData>();

                return new Part5_2Data
                {
                    Items = _items,
                };
            }
            set
            {
                // A null Items list is treated as empty. Loading adds to the existing rows; it
                // does not clear them first.
                var q = value.Items ?? Enumerable.Empty<IS52ItemData>();

                foreach (IS52ItemData i in q)
                {
                    // Each item goes through SetItem, so null entries are skipped.
                    SetItem(i);
                }

                // The total is recomputed once, after all items are loaded, not once per item.
                Calc_Itogo();
            }
        }

        public IEnumerable<BaseData> GetPrintData(Print2 print2)
        {
            // Returns the print model around m_PrintData as it stands, that is, the rows gathered
            // since the last First or ResetPrintData.
            return new BaseData[]
            {
             new Model
             {
               OtherSecuritiesData = this.m_PrintData,
             },
            };
        }

        public void ResetPrintData()
        {
            // Replaces the print data with a new empty object; a later First then fills its Items
            // list again.
            m_PrintData = new Part5_2Data();
        }

        /// <summary>
        /// The single list of row controls, used for display, the Data property, the totals and
        /// printing.
        /// </summary>
        List<IS52Item> ItemList = new List<IS52Item>();
        /// <summary>
        /// Data for the rows emitted during printing; it is cleared by First and replaced by
        /// ResetPrintData.
        /// </summary>
        Part5_2Data m_PrintData = new Part5_2Data();

        /// <summary>
        /// Used as the dialog title for add and copy and stored in each row's Info.
        /// </summary>
        string Caption = "Иные ценные бумаги";
        #endregion
    }
}

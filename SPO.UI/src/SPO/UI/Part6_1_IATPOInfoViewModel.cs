/*
 * Runs the section 6.1 screen, which lists used real-estate records and lets the user add, edit
 * and print them. A WorkViewModelCollection pairs each record in Item.Items with an editor
 * (IATPOItemDataViewModel) and a row view (ItemIATPOItemDataViewModel). The add command and the
 * refresh event come from that collection. For printing, the class implements IPrint: GetHeader
 * opens the table, and GetBlock returns one row per record, or one "нет" row when there are no
 * records. Eof and Next step through the rows, GetFooter closes the table, and Back rebuilds an
 * earlier position by replaying blocks. The rows are read from the global model's
 * ObligationsRealEstatesData.Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using SPO.UI.MethodsWindows;

namespace SPO.UI
{
    /// <summary>
    /// Вьюмодель просмотра раздела 6.1 
    /// </summary>
    public class Part6_1_IATPOInfoViewModel : ViewModelBasePart<Part6_1Data>, IPrint
    {
        #region Управляющее

        // Текст для раздела без записей
        private const string no = "нет";

        /// <summary>
        /// Модель вью для общих свойств экрана
        /// </summary>
        private CommonHeaderViewModel sharedHeaderViewModel;

        /// <summary>
        /// Коллекция вью-моделей Сведения о владении
        /// </summary>
        private WorkViewModelCollection<IATPO61ItemData, IATPOItemDataViewModel, ItemIATPOItemDataViewModel> workViewModelCollectionItem;

        /// <summary>
        /// Модель вью для кнопки добавления Сведения о владении
        /// </summary>
        private RelayCommand addItemCommand;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="title">Заголовок</param>
        /// <param name="goback">Делагат возврата к предыдущему элементу интерфейса</param>
        /// <param name="goforward">Делагат перехода к слудующему элементу интерфейса</param>
        public Part6_1_IATPOInfoViewModel(string title, Action<bool> goback, Action<bool> goforward)
            : base(title, goback, goforward)
        {
            // Both navigation delegates are required; a null one fails construction with
            // ArgumentNullException.
            if (goforward == null)
            {
                throw new ArgumentNullException("Part6_1_IATPOInfoViewModel.goforward");
            }

            if (goback == null)
            {
                throw new ArgumentNullException("Part6_1_IATPOInfoViewModel.goback");
            }

            sharedHeaderViewModel = new CommonHeaderViewModel("Раздел 6.1 Объекты недвижимого имущества, находящиеся в пользовании");

            sharedHeaderViewModel.IsVisibleHelpButton = true;

            // The header view model shows the section title and the help button that opens the
            // method window in OnOpenHelpCommand.
            HeaderContent = sharedHeaderViewModel;

            Initialize();
        }

        /// <summary>
        /// Инициализация свойств
        /// </summary>
        private void Initialize()
        {
            // The collection wraps Item.Items, so items added through the command go straight into
            // the section data.
            workViewModelCollectionItem = new WorkViewModelCollection<IATPO61ItemData, IATPOItemDataViewModel, ItemIATPOItemDataViewModel>(Item.Items, null, null);
            // The add button calls the collection's OnAdd directly.
            addItemCommand = new RelayCommand(workViewModelCollectionItem.OnAdd);

            //обработчик события изменения данных
            workViewModelCollectionItem.OnRefresh += OnRefreshWorkViewModelCollectionItem;
        }

        /// <summary>
        /// Создает элемент данных раздела
        /// </summary>
        /// <returns>Данные раздела 6.1</returns>
        public override Part6_1Data CreateFactoryDataItem()
        {
            // Returns the instance held by the global model rather than a new object, so this
            // screen and printing share the same section data.
            return Globals.ModelInstance.ObligationsRealEstatesData;
        }

        /// <summary>
        /// Заголовок столбца 1
        /// </summary>
        public string HeaderColumn1
        {
            get
            {
                return "Вид имущества";
            }
        }

        /// <summary>
        /// Заголовок столбца 2
        /// </summary>
        public string HeaderColumn2
        {
            get
            {
                return "Вид и сроки пользования";
            }
        }

        /// <summary>
        /// Заголовок столбца 3
        /// </summary>
        public string HeaderColumn3
        {
            get
            {
                return "Основание пользования";
            }
        }

        /// <summary>
        /// Заголовок столбца 4
        /// </summary>
        public string HeaderColumn4
        {
            get
            {
                return "Местонахождение (адрес)";
            }
        }

        /// <summary>
        /// Заголовок столбца 5
        /// </summary>
        public string HeaderColumn5
        {
            get
            {
                return "Площадь, кв. м.";
            }
        }

        /// <summary>
        /// Заголовок кнопки Добавить
        /// </summary>
        public string HeaderButtonAdd
        {
            get
            {
                return "Добавить";
            }
        }

        /// <summary>
        /// Команда добавления записи
        /// </summary>
        public ICommand AddItemCommand
        {
            get { return addItemCommand; }
        }
        #endregion

        #region Данные

        /// <summary>
        /// Источник для отображения списка Сведения о владении
        /// </summary>
        public IEnumerable< ItemIATPOItemDataViewModel> SourceViewItemCollectionItem
        {
            get
            {
                return workViewModelCollectionItem.RowsViewModelCollection;
            }
        }

        /// <summary>
        /// Свойство Отображать или нет Список cведений об имуществе
        /// </summary>
        public bool IsShowViewItemCollectionItem
        {
            get
            {
                // Count() enumerates the row view models each time it is read.
                return SourceViewItemCollectionItem.Count() > 0;
            }
        }

        /// <summary>
        /// Влияет на поведение кнопки Добавить при просмотре диалоговых окон
        /// </summary>
        public bool IsOddViewItemsItem
        {
            get
            {
                // True only for a non-empty list with an odd number of rows. For example, 3 rows
                // give true, while 2 or 0 rows give false.
                return IsShowViewItemCollectionItem && SourceViewItemCollectionItem.Count() % 2 != 0;
            }
        }

        private void OnRefreshWorkViewModelCollectionItem(object sender, EventArgs e)
        {
            // Both flags depend on the row count, which can change on each refresh.
            NotifyPropertyChanged("IsShowViewItemCollectionItem");
            NotifyPropertyChanged("IsOddViewItemsItem");
        }

        private BaseDataObservableCollection<IATPO61ItemData> ItemList
        {
            get
            {
                return Globals.ModelInstance.ObligationsRealEstatesData.Items;
            }
        }

        #endregion

        #region печать
        public void First(Print print2)
        {
            // The page width is split into 20 units, and the six columns take 1, 4, 4, 4, 4 and 3
            // units. For example, page_width 1000 gives width 50 and column widths 50, 200, 200,
            // 200, 200 and 150, which add up to 1000; with integer division some pixels can be
            // left over.
            width = print2.page_width / 20;
            blockCount = 0;

            if (ItemList.Count > 0)
            {
                // One print block per record.
                blockCount += ItemList.Count;
                
            }
            else
            {
                // With no records there is still one block, which prints the "нет" row.
                blockCount++;
            }

            blockIndex = 0;
            index = 0;
            IsFirst = true;

            // Collects the records actually printed; GetBlockN appends each one, and GetPrintData
            // returns them.
            this.m_PrintData = new Part6_1Data();
        }

        public bool Eof()
        {
            // Printing stops once blockIndex reaches blockCount; GetBlock never advances
            // blockIndex itself, only Next and Back do.
            return blockIndex >= blockCount;
        }

        public void Next()
        {
            blockIndex++;
        }

        // получить блок
        public PrintResult GetBlock(Print print2)
        {
            // The first block always resets counters and print data through First, so a new print
            // pass starts clean.
            if (this.blockIndex == 0)
            {
                First(print2);
            }

            return GetBlockN(print2);
        }

        private PrintResult GetBlockN(Print print2)
        {
            string html = string.Empty;
            IATPO61ItemData checkdata = null;
            IATPO61ItemData item = null;

            if (this.ItemList.Count > 0)
            {
                // Records are addressed by index, which moves only here and in Back, and not by
                // blockIndex.
                checkdata = this.ItemList[this.index];
                item = checkdata;
                
                this.m_PrintData.Items.Add(item);

                // Row numbers are 1-based.
                string indexAsString = (index + 1).ToString();
                colnum = 0;
                html += "<tr>\n";
                html += print2.td(indexAsString, htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(item.GetTitle(), htmlAlignType.left, 0, this.GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(item.GetViewTerms(), htmlAlignType.left, 0, this.GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(item.GetBase(), htmlAlignType.left, 0, this.GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(item.Address.ToString(), htmlAlignType.left, 0, this.GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(item.Area, htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
                html += "</tr>\n";

                this.index++;
            }
            else
            {
                // если записей нет, печатается "нет"
                html += "<tr>\n";
                // This single cell replaces the six row cells; its third argument is 6, where the
                // normal row cells pass 0.
                html += print2.td(no, htmlAlignType.left, 6);
                html += "</tr>\n";
            }

            // ClosingTag closes the table and the div that GetHeader opened, and PrintModel wraps
            // the records printed so far.
            return new PrintResult { Html = html, PrintModel = new Model{ObligationsRealEstatesData = this.m_PrintData }, ClosingTag = "</table></div>" };
        }

        private int GetColWidthByNum(int col)
        {
            int ret = 0;
            // Column numbers outside 1 to 6 return width 0.
            switch (col)
            {
                case 1:
                    ret = width;
                    break;
                case 2:
                    ret = width * 4;
                    break;
                case 3:
                    ret = width*4;
                    break;
                case 4:
                    ret = width*4;
                    break;
                case 5:
                    ret = width*4;
                    break;
                case 6:
                    ret = width*3;
                    break;
                default:
                    break;
            }
            return ret;
        }

        // получить заголовок
        public string GetHeader(Print print2)
        {
            string html = string.Empty;

            html += "<!--header part6.1-->\n";
            html += print2.div(htmlAlignType.center, print2.PaddingPageHeader, "LongNameHeaderTable");
            html += "<h3>" + "Раздел 6. Сведения об обязательствах имущественного характера" + "</h3>\n";
            html += "<h4><p>" + "6.1. Объекты недвижимого имущества, находящиеся" + "</p>" +
                    "<p>" + "в пользовании<sup>20</sup>";
            // Adds the continuation mark when the section goes on from an earlier page.
            html += print2.GetContinueSectionTop(Section, print2.SectionCount, "ContinueLongName"); // признак продолжения, если есть
            html += "</p></h4>\n";

            html += print2.div();

            // The table opened here is closed by GetFooter or by the block's ClosingTag.
            html += print2.table(true, true, "100%");
            colnum = 0;
            html += "<tr>\n";
            html += print2.td("N<br>п/п", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("Вид имущества<sup>21</sup>", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("Вид и сроки<br>пользования<sup>22</sup>", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("Основание<br>пользования<sup>23</sup>", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("Местонахождение (адрес)", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("Площадь<br>(кв.м)", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += "</tr>\n";

            // нумерация
            colnum = 0;
            html += "<tr>\n";
            html += print2.td("1", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("2", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("3", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("4", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("5", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("6", htmlAlignType.center, 0, this.GetColWidthByNum(++colnum)) + "\n";
            html += "</tr>\n";

            // IsFirst ends up true on both paths.
            if (!IsFirst)
            {
                IsFirst = true;
            }

            return html;
        }

        // получить подвал
        public string GetFooter(Print print2)
        {
            string html = string.Empty;
            html += print2.table(false);
            html += print2.div();
            html += "<!--footer part6.1-->\n";
            return html;
        }


        /// <summary>
        /// Goes back one block by replaying from the saved position. end is the block before the
        /// current one. First resets everything, then the saved index and block index are restored,
        /// and GetBlock runs until blockIndex reaches end. Example: from blockIndex 5 with both
        /// saved values 0, end is 4. The first GetBlock calls First, and four replays leave index 4
        /// and blockIndex 4, which become the new saved position. The replayed records are also
        /// added again to m_PrintData, which First had emptied.
        /// </summary>
        public void Back(Print print2)
        {
            int end = this.blockIndex - 1;
            First(print2);
            this.index = this.m_PrevIndex;
            this.blockIndex = this.m_PrevBlockIndex;
          
            while (this.blockIndex < end)
            {
                this.GetBlock(print2);
                this.blockIndex++;
            }

            this.m_PrevBlockIndex = this.blockIndex;
            this.m_PrevIndex = this.index;

            IsFirst = true;
        }

        public bool IsTable()
        {
            return true;
        }

        public void ResetCounters()
        {
            // Clears the saved position, so the next Back replays from the first block.
            this.m_PrevBlockIndex = 0;
            this.m_PrevIndex = 0;
        }

        public SectionType Section
        {
            get { return SectionType.IATPO; }
        }

        public System.Collections.Generic.IEnumerable<BaseData> GetPrintData(Print print2)
        {
            // Returns the records collected during the current pass, wrapped in a Model like the
            // one each block returns.
            return new BaseData[] { new Model { ObligationsRealEstatesData = this.m_PrintData } };
        }

        public void ResetPrintData()
        {
            // Empties the collected records without touching the print counters.
            this.m_PrintData = new Part6_1Data();
        }

        public Note[] GetNotes()
        {
            // The numbers 20 to 23 match the <sup> marks in the headers that GetHeader writes.
            return new Note[] 
            {
                new Note{Number = 20, Message = "Указываются по состоянию на отчетную дату."},
                new Note{Number = 21, Message = "Указывается вид недвижимого имущества (земельный участок, жилой дом, дача и другие)."},
                new Note
                {
                    Number = 22,
                    Message =
                        "Указываются вид пользования (аренда, безвозмездное пользование и другие) и сроки пользования."
                },
                new Note
                {
                    Number = 23,
                    Message =
                        "Указываются основание пользования (договор, фактическое предоставление и другие), а также реквизиты (дата, номер) соответствующего договора или акта."
                }
            };
        }

        public bool IsSignature
        {
            get { return false; }
        }

        /// <summary>
        /// blockIndex is the current block and blockCount the total. m_PrevBlockIndex and
        /// m_PrevIndex hold the position Back restarts from, width is one twentieth of the page
        /// width, and index is the next record to print.
        /// </summary>
        private int blockIndex;
        private int m_PrevBlockIndex;
        private int m_PrevIndex;
        private int blockCount;
        private int width;
        private int index;
        private bool IsFirst; // признак печати первой строки, для контроля разрывов
        private int colnum;
        private Part6_1Data m_PrintData;
        #endregion
        #region Методические окна

        private MethodsWindows.Part61MethodWindow HelpWindow { get; set; }

        /// <summary>
        /// Открыть окно методическх рекоммендаций
        /// </summary>
        /// <param name="paremeter"></param>
        public override void OnOpenHelpCommand(object paremeter)
        {

            // Only one help window is open at a time; its Closed handler clears the reference so
            // the next call can open a new one.
            if (HelpWindow == null)
            {
                HelpWindow = new MethodsWindows.Part61MethodWindow();
                HelpWindow.Closed += (s, e) => { HelpWindow = null; };
                HelpWindow.Show();
            }
        }
        #endregion

        #region IModifed

        public override bool IsModifed
        {

            get
            {
                // The section counts as modified if its own flag is set or any record view model
                // in the collection is modified.
                return base.IsModifed || (workViewModelCollectionItem != null && workViewModelCollectionItem.IsModifed);
            }
            set
            {

                // Writing pushes the value into the collection as well, so clearing after a save
                // resets both.
                base.IsModifed = value;
                if (workViewModelCollectionItem != null)
                {
                    workViewModelCollectionItem.IsModifed = value;
                }
            }
        }
        #endregion
    }
}

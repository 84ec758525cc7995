/*
 * Drives section 4 of the form, the list of accounts in banks and other credit organisations. A
 * WorkViewModelCollection wraps Item.Accounts and pairs each BankAccountItemData with an editor
 * and a row view, and row copy requests are passed on through the CopyBankAccountData event.
 * Printing implements IPrint as a block iterator. First sets up the counters, and GetHeader writes
 * the heading and the column headers. Each GetBlock call then emits one HTML row, or a single
 * "нет" row for an empty list, and GetFooter closes the table. Printing reads accounts from
 * Globals.ModelInstance.BankAccountsData, not from the editing collection, and collects every
 * printed item into m_PrintData.
 */
using SPO.Core;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using SPO.UI.MethodsWindows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Input;

namespace SPO.UI
{
    public class Part4_IBAOCInfoViewModel : ViewModelBasePart<Part4_Data>, IPrint
    {
        private const string no = "нет";
        /// <summary>
        /// Public handler field raised when a row's copy button is used. Its argument carries that
        /// row's data item.
        /// </summary>
        public EventHandler<CopyEventBankAccountDataArg> CopyBankAccountData;
        private CommonHeaderViewModel sharedHeaderViewModel;
        /// <summary>
        /// Pairs each account with its editor and its row view model. Initinalize recreates it, and
        /// that also rebuilds addBankAccountCommand.
        /// </summary>
        private WorkViewModelCollection<BankAccountItemData, BankAccountDataViewModel, ItemBankAccountDataViewModel> workViewModelCollectionBankAccount;
        private RelayCommand addBankAccountCommand;

        /// <summary>
        /// Accumulates the items printed since the last First or ResetPrintData call, for use by
        /// GetPrintData and each PrintResult.
        /// </summary>
        private Part4_Data m_PrintData = new Part4_Data();

        public Part4_IBAOCInfoViewModel(string title, Action<bool> goback, Action<bool> goforward) :
                 base(title, goback, goforward)
        {
            // Both callbacks are checked only after base(...) has already received them.
            if (goforward == null) { throw new ArgumentNullException("Part4_IBAOCInfoViewModel.goforward"); };
            if (goback == null) { throw new ArgumentNullException("Part4_IBAOCInfoViewModel.goback"); };
            // Общий хедер
            sharedHeaderViewModel = new CommonHeaderViewModel("Раздел 4. Сведения о счетах в банках и иных кредитных организациях");
            sharedHeaderViewModel.IsVisibleHelpButton = false;
            HeaderContent = sharedHeaderViewModel;

            // Relies on Item being available already, because the collection is built over
            // Item.Accounts.
            Initinalize();
        }

        private void Initinalize()
        {
            // Detaches the handlers from the old collection before replacing it, so the old
            // collection can no longer raise copy or refresh events into this view model.
            if (workViewModelCollectionBankAccount != null)
            {
                workViewModelCollectionBankAccount.OnCopyClick -= workViewModelCollectionBankAccountOnCopyClickHandler;
                workViewModelCollectionBankAccount.OnRefresh -= OnRefreshWorkViewModelCollectionBankAccount;
                addBankAccountCommand = null;
                workViewModelCollectionBankAccount = null;
            }
            // The add command is bound to the new collection's OnAdd, so it must be recreated
            // whenever the collection is.
            workViewModelCollectionBankAccount = new WorkViewModelCollection<BankAccountItemData, BankAccountDataViewModel, ItemBankAccountDataViewModel>(Item.Accounts, "Сведения о счетах в банках и иных кредитных организациях", null);
            addBankAccountCommand = new RelayCommand(workViewModelCollectionBankAccount.OnAdd);
            workViewModelCollectionBankAccount.OnCopyClick += workViewModelCollectionBankAccountOnCopyClickHandler;
            workViewModelCollectionBankAccount.OnRefresh += OnRefreshWorkViewModelCollectionBankAccount;
        }

        private void workViewModelCollectionBankAccountOnCopyClickHandler(object sender, BaseDataEventArgs<BankAccountItemData> e)
        {
            CopyBankAccountData?.Invoke(this, new CopyEventBankAccountDataArg() { BankAccountData = e.Item });
        }

        /// <summary>
        /// Rebuilds the row wrappers, then raises change notifications for every property that
        /// depends on the collection so the bound views pick up the new instances, and finally
        /// re-validates.
        /// </summary>
        public void CopyBankAccountDataHandler(object sender, CopyEventBankAccountDataArg args)
        {
            Initinalize();
            NotifyPropertyChanged("AddBankAccountCommand");
            NotifyPropertyChanged("SourceViewItemCollectionBankAccount");
            NotifyPropertyChanged("IsShowViewItemCollectionBankAccount");
            NotifyPropertyChanged("IsOddViewItemsBankAccount");
            Validate();
        }

        /// <summary>
        /// Создает фабричный объект окна
        /// </summary>
        /// <returns></returns>
        public override Part4_Data CreateFactoryDataItem()
        {
            // Hands out the global model's section 4 data, so this view model edits that shared
            // object.
            return Globals.ModelInstance.BankAccountsData;
        }

        #region HeaderButtonAdd
        /// <summary>
        /// Кнопка добавить часть 
        /// </summary>
        public string HeaderButtonAdd => "Добавить";
        #endregion

        #region Headers
        /// <summary>
        /// Заголовок для 1 колонки таблицы
        /// </summary>
        public string HeaderColumn1 => "Наименование и адрес банка или иной кредитной организации";

        /// <summary>
        /// Заголовок для 2 колонки таблицы
        /// </summary>
        public string HeaderColumn2 => "Вид и валюта счета";

        /// <summary>
        /// Заголовок для 3 колонки таблицы
        /// </summary>
        public string HeaderColumn3 => "Дата открытия счета";

        /// <summary>
        /// Заголовок для 4 колонки таблицы
        /// </summary>
        public string HeaderColumn4 => "Остаток на счете";

        /// <summary>
        /// Заголовок для 5 колонки таблицы
        /// </summary>
        public string HeaderColumn5 => "Сумма поступивших на счет денежных средств";
        #endregion

        #region AddBankAccountCommand
        public ICommand AddBankAccountCommand => addBankAccountCommand;

        #endregion

        #region SourceViewItemRealtyLodging
        /// <summary>
        /// Содержит все модели представления для текущей коллекции
        /// </summary>
        public IEnumerable<ItemBankAccountDataViewModel> SourceViewItemCollectionBankAccount => this.workViewModelCollectionBankAccount.RowsViewModelCollection;


        /// <summary>
        /// Показывать или нет DataGrid вторичную форму ввода данных если нет созданных объектов
        /// </summary>
        public bool IsShowViewItemCollectionBankAccount => this.SourceViewItemCollectionBankAccount.Count() > 0;


        /// <summary>
        /// Позволяет сделать особенное выделение строки для последней неполной строки
        /// </summary>
        public bool IsOddViewItemsBankAccount => this.IsShowViewItemCollectionBankAccount && this.SourceViewItemCollectionBankAccount.Count() % 2 != 0;
        #endregion

        #region OnMethods
        /// <summary>
        /// Обрабатывает запрос на обновление данных
        /// </summary>
        private void OnRefreshWorkViewModelCollectionBankAccount(object sender, EventArgs e)
        {
            // Only the properties derived from the row count are refreshed.
            // IsOddViewItemsBankAccount is true for an odd, non-zero count: 3 rows gives true,
            // while 4 or 0 gives false.
            NotifyPropertyChanged("IsShowViewItemCollectionBankAccount");
            NotifyPropertyChanged("IsOddViewItemsBankAccount");
        }
        #endregion

        /// <summary>
        /// Printing reads this list directly, so a row printed is always the global model's account
        /// at the current index.
        /// </summary>
        BaseDataObservableCollection<BankAccountItemData> ItemList => Globals.ModelInstance.BankAccountsData.Accounts;

        #region Реализация интерфейса IPrint
        /// <summary>
        /// Номер текущей части для печати
        /// </summary>
        int index;
        /// <summary>
        /// Количество элементов
        /// </summary>
        int blockCount;
        /// <summary>
        /// Текущий индекс блока
        /// </summary>
        int blockIndex;
        /// <summary>
        /// Предыдущий индекс блока (переход к предыдущей странице)
        /// </summary>
        int m_PrevBlockIndex;
        /// <summary>
        /// Предыдущий индекс (переход к предыдущей странице)
        /// </summary>
        int m_PrevIndex;
        bool IsFirst;
        /// <summary>
        /// Column counter shared by GetHeader and GetBlockN. Each row resets it to 0 and
        /// pre-increments it, so the cells get numbers 1 to 6.
        /// </summary>
        int colnum;
        #region First
        /// <summary>
        /// Restarts printing: it sets the column unit and the block count, clears the print data
        /// and moves to the first item. Everything after depends on this, so GetBlock calls it
        /// whenever blockIndex is 0.
        /// </summary>
        public void First(Print print2)
        {
            // Ширина колонки
            width = print2.page_width / 20;
            blockCount = 0;
            m_PrintData = new Part4_Data();
            // One block per account. An empty list still counts one block, so the "нет" row gets
            // printed.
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
        #endregion
        #region Eof
        public bool Eof()
        {
            // Printing ends once blockIndex reaches blockCount. Because the count is at least 1,
            // at least one block is always produced.
            return blockIndex >= blockCount;
        }
        #endregion
        #region Next
        public void Next()
        {
            // Only the block counter advances here; the item index moves inside GetBlockN.
            blockIndex++;
        }
        #endregion
        #region GetBlock
        public PrintResult GetBlock(Print print2)
        {
            // Block 0 resets all state first, so restarting from the beginning needs no separate
            // call.
            if (blockIndex == 0)
            {
                First(print2);
            }
            return GetBlockN(print2);
        }

        private PrintResult GetBlockN(Print print2)
        {
            string str = string.Empty;

            BankAccountItemData i = null;
            BankAccountItemData printdata = null;
            string numStr;

            if (ItemList.Count > 0)
            {
                // index counts the data rows emitted so far and is advanced below. For example,
                // with 3 accounts, successive calls emit rows 1, 2 and 3.
                i = ItemList[index];
                printdata = i;
                m_PrintData.Accounts.Add(printdata);
                // The printed row number is 1-based, while index is 0-based.
                numStr = (index + 1).ToString();

                colnum = 0;
                str += "<tr>\n";
                str += print2.td(numStr, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                str += print2.td(printdata.GetBank(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                str += print2.td(printdata.GetTypeAndCurrency(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                str += print2.td(printdata.DateString, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                str += print2.td(Const.FormatNumber(printdata.GetAccountBalance()), htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
                str += print2.td(printdata.GetAmountFundsReceived(), htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
                str += "</tr>\n";

                index++;
            }
            else
            {
                // Пустая таблица
                str += "<tr>\n";
                // The single placeholder cell passes 6 where the data cells pass 0.
                str += print2.td(no, htmlAlignType.left, 6);
                str += "</tr>\n";
            }

            // Every result shares the same m_PrintData object, so each one exposes all items
            // printed so far, and ClosingTag lets the printer close the table.
            return new PrintResult()
            {
                Html = str,
                PrintModel = new Model()
                {
                    BankAccountsData = m_PrintData,
                },
                ClosingTag = "</table></div>"
            };
        }
        #endregion
        #region GetColWidthByNum
        int width;
        /// <summary>
        /// Splits the page into 20 units: column 1 gets 1 unit, column 2 gets 7 and columns 3 to 6
        /// get 3 each. For a page_width of 1000, width is 50, giving 50, 350 and four columns of
        /// 150, which sum to 1000. Numbers outside 1 to 6 give 0, and width stays 0 until First has
        /// run.
        /// </summary>
        private int GetColWidthByNum(int col)
        {
            int result = 0;
            switch (col)
            {
                case 1: result = width * 1; break;
                case 2: result = width * 7; break;
                case 3: result = width * 3; break;
                case 4: result = width * 3; break;
                case 5: result = width * 3; break;
                case 6: result = width * 3; break;
            }
            return result;
        }
        #endregion
        #region GetHeader
        public string GetHeader(Print print2)
        {
            string str = string.Empty;
            // шапка прохода
            str += "<!--header part4-->\n";
            str += print2.div(htmlAlignType.center, print2.PaddingPageHeader, "LongNameHeaderTable");
            str += "<h3>Раздел 4. Сведения о счетах в банках и иных кредитных организациях";
            // Passes this section's number so the printer can mark a heading that continues the
            // section from an earlier page.
            str += print2.GetContinueSectionTop(Section, print2.SectionCount, "ContinueLongName");
            str += "</h3>\n";
            str += print2.div();
            // Таблица
            str += print2.table(true, true, "100%");
            // Two header rows follow: the column titles, whose superscripts 11 to 13 match the
            // note numbers in GetNotes, and then a row of column numbers 1 to 6.
            colnum = 0;
            str += "<tr>\n";
            str += print2.td("N<br>п/п", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("Наименование и адрес банка<br>или иной кредитной<br>организации", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("Вид и валюта<br>счета<sup>11</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("Дата открытия<br>счета", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("Остаток на счете<sup>12</sup><br>(руб.)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("Сумма<br>поступивших на<br>счет денежных<br>средств<sup>13</sup> (руб.)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += "</tr>\n";
            colnum = 0;
            str += "<tr>\n";
            str += print2.td("1", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("2", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("3", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("4", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("5", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += print2.td("6", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            str += "</tr>\n";

            if (!IsFirst)
            {
                IsFirst = true;
            }

            return str;
        }
        #endregion
        #region GetFooter
        /// <summary>
        /// Closes the table and the div that GetHeader opened.
        /// </summary>
        public string GetFooter(Print print2)
        {
            string str = string.Empty;
            str += print2.table(false);
            str += print2.div();
            // конец footer
            str += "<!--footer part4-->\n";
            return str;
        }
        #endregion
        #region Back
        public void Back(Print print2)
        {
            // Stepping back means replaying from the last saved position up to one block before
            // the current one. For example, with a saved block of 0 and a current blockIndex of 3,
            // blocks 0 and 1 are replayed, leaving blockIndex and index at 2.
            int prev = blockIndex - 1;
            First(print2);
            index = m_PrevIndex;
            blockIndex = m_PrevBlockIndex;

            // GetBlock is called only for its side effects on index and m_PrintData; the HTML it
            // returns is discarded.
            while (blockIndex < prev)
            {
                GetBlock(print2);
                blockIndex++;
            }

            // Saves the position reached so that the next Back starts replaying from here.
            m_PrevBlockIndex = blockIndex;
            m_PrevIndex = index;
            IsFirst = true;
        }
        #endregion
        #region IsTable
        /// <summary>
        /// Признак табличной части
        /// </summary>
        /// <returns></returns>
        public bool IsTable()
        {
            #region IsTable
            return true;
            #endregion
        }
        #endregion
        #region ResetCounters
        /// <summary>
        /// Clears the positions saved by Back, so the next Back replays from the start of the list.
        /// </summary>
        public void ResetCounters()
        {
            m_PrevBlockIndex = 0;
            m_PrevIndex = 0;
        }
        #endregion
        #region Section
        public SectionType Section
        {
            get
            {
                // Also passed to GetContinueSectionTop when the header is built.
                return SectionType.Раздел4;
            }
        }
        #endregion
        #region GetPrintData
        /// <summary>
        /// Отдает ссылку на ту модель по которой делается печать
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print print2)
        {
            // Wraps the items collected during printing in a fresh Model, with only
            // BankAccountsData set.
            return new BaseData[] { new Model() { BankAccountsData = m_PrintData } };
        }
        public void ResetPrintData()
        {
            m_PrintData = new Part4_Data();
        }
        #endregion
        #region GetNotes
        /// <summary>
        /// Получить примечания
        /// </summary>
        /// <returns></returns>
        public Note[] GetNotes()
        {
            // Note numbers 11 to 13 match the superscripts in the column headers written by
            // GetHeader.
            return new Note[]
            {
                new Note(){ Number = 11, Message = "Указываются вид счета (депозитный, текущий, расчетный, ссудный и другие) и валюта счета." },
                new Note(){ Number = 12, Message = "Остаток на счете указывается по состоянию на отчетную дату. Для счетов в иностранной валюте остаток указывается в рублях по курсу Банка России на отчетную дату." },
                new Note(){ Number = 13, Message = "Указывается общая сумма денежных поступлений на счет за отчетный период в случаях, если указанная сумма превышает общий доход лица и его супруга (супруги) за отчетный период и два предшествующих ему года. В этом случае к справке прилагается выписка о движении денежных средств по данному счету за отчетный период. Для счетов в иностранной валюте сумма указывается в рублях по курсу Банка России на отчетную дату." },
            };
        }
        #endregion
        #region IsSignature
        /// <summary>
        /// Требуется ли подпись для данного раздела
        /// </summary>
        public bool IsSignature
        {
            // This section never asks for a signature.
            get { return false; }
        }
        #endregion
        #endregion
        #region HelpWindow
        MethodsWindows.Part4MethodWindow HelpWindow
        {
            get;
            set;
        }
        #endregion
        #region OnHelpCommand
        public override void OnOpenHelpCommand(object paremeter)
        {
            // Keeps at most one help window open: a second request while one is open does nothing.
            if (HelpWindow == null)
            {
                HelpWindow = new MethodsWindows.Part4MethodWindow();
                HelpWindow.Closed += Help_Closed;
                HelpWindow.Show();
            }
        }
        #endregion
        #region Help_Closed
        void Help_Closed(object sender, EventArgs e)
        {
            // Clearing the reference when the window closes lets the next request open a new
            // window.
            HelpWindow = null;

        }
        #endregion
        #region IsModifed
        /// <summary>
        /// Признак изменения данных, распространяет изменения на подчиненную коллекцию
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                // && binds tighter than ||, so the collection's flag is read only when the
                // collection exists.
                return base.IsModifed ||
                    workViewModelCollectionBankAccount != null && workViewModelCollectionBankAccount.IsModifed;
            }
            set
            {
                base.IsModifed = value;
                if (workViewModelCollectionBankAccount != null) { workViewModelCollectionBankAccount.IsModifed = value; }
            }
        }
        #endregion
    }
}

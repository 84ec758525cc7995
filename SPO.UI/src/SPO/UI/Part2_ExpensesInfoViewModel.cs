/*
 * Drives the expenses section of the form, both on screen and in print. On screen, four
 * WorkViewModelCollection instances wrap the model's Lands, OtherEstates, Vehicles and Securities
 * lists. Each collection gets an add command, a save handler that re-raises CopyEventExpensesData,
 * and a refresh handler that re-notifies its visibility and odd-count flags. For printing, the
 * IPrint members move a cursor over numbered blocks, one per record or one per empty section:
 * First snapshots the model, GetBlock renders the block at blockIndex, Next advances, Eof stops,
 * and GetHeader and GetFooter wrap each page's table. Back rebuilds the cursor by replaying blocks
 * from the last saved position, and the printed records accumulate in m_PrintData.
 */
namespace SPO.UI
{
    using System.Windows.Input;
    using ControlLibrary;
    using ControlLibraryGreen;
    using DataClass;
    using SPO.Helpers;
    using System;
    using System.Collections.Generic;

    public class Part2_ExpensesInfoViewModel : ViewModelBasePart<Part2_Data>, IPrint
    {
        /// <summary>
        /// Raised after a row in any of the four sections is saved, carrying the saved record and
        /// its class; nothing is raised when no handler is attached.
        /// </summary>
        public event EventHandler<CopyEventExpensesDataArg> CopyEventExpensesData;
        private const string no = "нет";

        private CommonHeaderViewModel sharedHeaderViewModel;

        private WorkViewModelCollection<IOEItemData, IOEItemDataViewModel, ItemIOEItemDataViewModel>
            workViewModelCollectionLands;

        private WorkViewModelCollection<IOEItemData, IOEItemDataViewModel, ItemIOEItemDataViewModel>
            workViewModelCollectionOtherEstates;

        private WorkViewModelCollection<IOEItemData, IOEItemDataViewModel, ItemIOEItemDataViewModel>
            workViewModelCollectionVehicles;

        private WorkViewModelCollection<IOEItemData, IOEItemDataViewModel, ItemIOEItemDataViewModel>
            workViewModelCollectionSecurities;

        private RelayCommand addLandsCommand;
        private RelayCommand addOtherEstatesCommand;
        private RelayCommand addVehiclesCommand;
        private RelayCommand addSecuritiesCommand;

        /// <summary>
        /// Both navigation callbacks are required, but the null checks run only after the base
        /// constructor has received them. Address flags are reset before Initialize binds the four
        /// collections; Initialize passes Item.Lands and the other lists without a null check, so
        /// Item must be non-null by then.
        /// </summary>
        public Part2_ExpensesInfoViewModel(string title, Action<bool> goback, Action<bool> goforward) :
            base(title, goback, goforward)
        {
            if (goforward == null)
            {
                throw new ArgumentNullException("Part2_ExpensesInfoViewModel.goforward");
            }

            if (goback == null)
            {
                throw new ArgumentNullException("Part2_ExpensesInfoViewModel.goback");
            }

            sharedHeaderViewModel = new CommonHeaderViewModel("Раздел 2. Сведения о расходах");
            sharedHeaderViewModel.IsVisibleHelpButton = true;
            HeaderContent = sharedHeaderViewModel;
            SetDefaultAddressIsDefaultDopInfo();
            Initialize();
        }

        /// <summary>
        /// Marks each existing land and other-estate address as not requiring additional info,
        /// skipping records with no area data or address. Vehicles and securities are not touched,
        /// and a null Item or null list is skipped.
        /// </summary>
        private void SetDefaultAddressIsDefaultDopInfo()
        {
            if (Item != null)
            {
                if (Item.Lands != null)
                {
                    foreach (var l in Item.Lands)
                    {
                        if (l.AreaDataInfo != null && l.AreaDataInfo.Address != null)
                        {
                            AddressSystemData.SetIsDopInfoRequired(l.AreaDataInfo.Address, false);
                        }
                    }
                }

                if (Item.OtherEstates != null)
                {
                    foreach (var l in Item.OtherEstates)
                    {
                        if (l.AreaDataInfo != null && l.AreaDataInfo.Address != null)
                        {
                            AddressSystemData.SetIsDopInfoRequired(l.AreaDataInfo.Address, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each section is wired the same way: a parameter with its header text and IOEItemCls, a
        /// collection over the matching model list, an add command bound to the collection's OnAdd,
        /// the shared save handler, and a section-specific refresh handler.
        /// </summary>
        private void Initialize()
        {
            // Отображение Земельных участков
            var iOEItemDataViewModelParemeterLands = new IOEItemDataViewModelParemeter(this.HeaderLands, IOEItemCls.Lands);
            this.workViewModelCollectionLands = new WorkViewModelCollection<IOEItemData, IOEItemDataViewModel, ItemIOEItemDataViewModel>(
                Item.Lands, iOEItemDataViewModelParemeterLands);

            addLandsCommand = new RelayCommand(this.workViewModelCollectionLands.OnAdd);
            this.workViewModelCollectionLands.OnSaveClick += this.WorkViewModelCollectionOnSaveClickHandler;

            workViewModelCollectionLands.OnRefresh += this.OnRefreshWorkViewModelCollectionLands;

            // Отображение Иного недвижимого имущества
            var iOEItemDataViewModelParemeterOtherEstates = new IOEItemDataViewModelParemeter(HeaderOtherEstates,
                IOEItemCls.OtherEstates);
            this.workViewModelCollectionOtherEstates = new WorkViewModelCollection<IOEItemData, IOEItemDataViewModel, ItemIOEItemDataViewModel>(
                Item.OtherEstates, iOEItemDataViewModelParemeterOtherEstates);

            addOtherEstatesCommand = new RelayCommand(this.workViewModelCollectionOtherEstates.OnAdd);
            this.workViewModelCollectionOtherEstates.OnSaveClick += this.WorkViewModelCollectionOnSaveClickHandler;

            workViewModelCollectionOtherEstates.OnRefresh += this.OnRefreshWorkViewModelCollectionOtherEstates;

            // Отображение Транспортных средств
            var iOEItemDataViewModelParemeterVehicles = new IOEItemDataViewModelParemeter(HeaderVehicles,
                IOEItemCls.Vehicles);
            this.workViewModelCollectionVehicles = new WorkViewModelCollection<IOEItemData, IOEItemDataViewModel, ItemIOEItemDataViewModel>(
                Item.Vehicles, iOEItemDataViewModelParemeterVehicles);
            
            addVehiclesCommand = new RelayCommand(this.workViewModelCollectionVehicles.OnAdd);
            this.workViewModelCollectionVehicles.OnSaveClick += this.WorkViewModelCollectionOnSaveClickHandler;

            workViewModelCollectionVehicles.OnRefresh += this.OnRefreshWorkViewModelCollectionVehicles;

            // Отображение Ценных бумаг
            var iOEItemDataViewModelParemeterSecurities = new IOEItemDataViewModelParemeter(HeaderSecurities, IOEItemCls.Securities);
            this.workViewModelCollectionSecurities = new WorkViewModelCollection<IOEItemData, IOEItemDataViewModel, ItemIOEItemDataViewModel>(
                Item.Securities, iOEItemDataViewModelParemeterSecurities);
            
            addSecuritiesCommand = new RelayCommand(this.workViewModelCollectionSecurities.OnAdd);
            this.workViewModelCollectionSecurities.OnSaveClick += this.WorkViewModelCollectionOnSaveClickHandler;

            workViewModelCollectionSecurities.OnRefresh += this.OnRefreshWorkViewModelCollectionSecurities;
        }

        /// <summary>
        /// Takes the class from the saved record itself, so one handler serves all four sections.
        /// </summary>
        private void WorkViewModelCollectionOnSaveClickHandler(object sender, BaseDataEventArgs<IOEItemData> e)
        {
            if (this.CopyEventExpensesData != null)
            {
                this.CopyEventExpensesData(this, new CopyEventExpensesDataArg()
                {
                    IOEItemCls = e.Item.Class,
                    IOEItemData = e.Item
                });
            }
        }

        /// <summary>
        /// Returns the global model's expense data instead of a new Part2_Data, so edits made
        /// through Item change the same object that First later reads for printing.
        /// </summary>
        public override Part2_Data CreateFactoryDataItem() => Globals.ModelInstance.ExpencesData;

        #region Отображение сведений о расходах

        /// <summary>
        /// Only refreshes each existing row view model; rows are neither added nor removed here.
        /// </summary>
        private void RefreshViewModel()
        {
            // Обновляем только записи (НЕ ДЕЙСТВИЯ НАД КОЛЛЕКЦИЕЙ)

            ForEachActions.ForEach(this.workViewModelCollectionLands.RowsViewModelCollection, (d) => { d.Refresh(); });

            ForEachActions.ForEach(this.workViewModelCollectionOtherEstates.RowsViewModelCollection,
                (d) => { d.Refresh(); });

            ForEachActions.ForEach(this.workViewModelCollectionVehicles.RowsViewModelCollection, (d) => { d.Refresh(); });

            ForEachActions.ForEach(this.workViewModelCollectionSecurities.RowsViewModelCollection, (d) => { d.Refresh(); });
        }

        /// <summary>
        /// Reads and writes the flag straight on the model.
        /// </summary>
        public bool NoLegalFields
        {
            get { return Item.NoLegalFields; }
            set
            {
                // Setting the same value does nothing, so no spurious modified flag or
                // revalidation occurs. On a change, the model is written first, then the UI is
                // notified, the main window is flagged as modified, every row is refreshed after
                // the model change, and validation runs.
                if (Item.NoLegalFields != value)
                {
                    Item.NoLegalFields = value;
                    NotifyPropertyChanged("NoLegalFields");
                    Globals.MainViewModel.IsModifed = true;
                    RefreshViewModel();
                    Validate();
                }
            }
        }

        public string HeaderNoLegalFields
        {
            get { return "Правовые основания для заполнения данного раздела отсутствуют"; }
        }

        public string HeaderButtonAdd
        {
            get { return "Добавить"; }
        }


        /// <summary>
        /// Column captions for the on-screen table; the printed header in GetHeader uses its own
        /// captions.
        /// </summary>
        public string HeaderColumn1
        {
            get { return "Вид приобретенного имущества"; }
        }

        public string HeaderColumn2
        {
            get { return "Сумма сделки, руб."; }
        }

        public string HeaderColumn3
        {
            get { return "Источник получения средств, за счет которых приобретено имущество"; }
        }

        public string HeaderColumn4
        {
            get { return "Основания приобретения"; }
        }

        #endregion

        #region Земельные участки

        /// <summary>
        /// True when the lands section has at least one row; re-notified by
        /// OnRefreshWorkViewModelCollectionLands.
        /// </summary>
        public bool IsShowViewItemsLands
        {
            get { return workViewModelCollectionLands.RowsViewModelCollection.Count > 0; }
        }

        public IEnumerable<ItemIOEItemDataViewModel> SourceViewModelItemsLands
        {
            get { return workViewModelCollectionLands.RowsViewModelCollection; }
        }

        public string HeaderLands
        {
            get { return "Земельные участки"; }
        }


        public RelayCommand AddLandsCommand
        {
            get { return addLandsCommand; }
        }

        /// <summary>
        /// Both derived flags depend only on the row count, so both are re-notified on every
        /// refresh of the lands collection.
        /// </summary>
        private void OnRefreshWorkViewModelCollectionLands(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsLands");
            NotifyPropertyChanged("IsOddViewItemsLands");
        }

        /// <summary>
        /// True only for a non-empty section with an odd row count: 3 rows gives true, while 2 or 0
        /// rows give false.
        /// </summary>
        public bool IsOddViewItemsLands
        {
            get { return IsShowViewItemsLands && workViewModelCollectionLands.RowsViewModelCollection.Count % 2 != 0; }
        }

        #endregion

        #region Иное недвижимое имущество

        /// <summary>
        /// Same rule as the lands section, applied to other estates.
        /// </summary>
        public bool IsShowViewItemsOtherEstates
        {
            get { return workViewModelCollectionOtherEstates.RowsViewModelCollection.Count > 0; }
        }

        public string HeaderOtherEstates
        {
            get { return "Иное недвижимое имущество"; }
        }

        /// <summary>
        /// Re-notifies both count-based flags of the other-estates section.
        /// </summary>
        private void OnRefreshWorkViewModelCollectionOtherEstates(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsOtherEstates");
            NotifyPropertyChanged("IsOddViewItemsOtherEstates");
        }

        public IEnumerable<ItemIOEItemDataViewModel> SourceViewModelItemsOtherEstates
        {
            get { return workViewModelCollectionOtherEstates.RowsViewModelCollection; }
        }

        public RelayCommand AddOtherEstatesCommand
        {
            get { return addOtherEstatesCommand; }
        }

        /// <summary>
        /// True for an odd, non-zero number of other-estate rows.
        /// </summary>
        public bool IsOddViewItemsOtherEstates
        {
            get { return IsShowViewItemsOtherEstates && workViewModelCollectionOtherEstates.RowsViewModelCollection.Count % 2 != 0; }
        }
        #endregion

        #region Transportnye_Sredstva

        /// <summary>
        /// True when the vehicles section has at least one row.
        /// </summary>
        public bool IsShowViewItemsVehicles
        {
            get { return workViewModelCollectionVehicles.RowsViewModelCollection.Count > 0; }
        }

        public string HeaderVehicles
        {
            get { return "Транспортные средства"; }
        }

        /// <summary>
        /// Re-notifies both count-based flags of the vehicles section.
        /// </summary>
        private void OnRefreshWorkViewModelCollectionVehicles(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsVehicles");
            NotifyPropertyChanged("IsOddViewItemsVehicles");
        }

        public IEnumerable<ItemIOEItemDataViewModel> SourceViewModelItemsVehicles
        {
            get { return workViewModelCollectionVehicles.RowsViewModelCollection; }
        }

        public RelayCommand AddVehiclesCommand
        {
            get { return addVehiclesCommand; }
        }

        /// <summary>
        /// True for an odd, non-zero number of vehicle rows.
        /// </summary>
        public bool IsOddViewItemsVehicles
        {
            get { return IsShowViewItemsVehicles && workViewModelCollectionVehicles.RowsViewModelCollection.Count % 2 != 0; }
        }

        #endregion

        #region Cennye_bumagi

        /// <summary>
        /// True when the securities section has at least one row.
        /// </summary>
        public bool IsShowViewItemsSecurities
        {
            get { return workViewModelCollectionSecurities.RowsViewModelCollection.Count > 0; }
        }

        public string HeaderSecurities
        {
            get { return "Ценные бумаги"; }
        }

        /// <summary>
        /// Re-notifies both count-based flags of the securities section.
        /// </summary>
        private void OnRefreshWorkViewModelCollectionSecurities(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsSecurities");
            NotifyPropertyChanged("IsOddViewItemsSecurities");
        }

        public IEnumerable<ItemIOEItemDataViewModel> SourceViewModelItemsSecurities
        {
            get { return workViewModelCollectionSecurities.RowsViewModelCollection; }
        }

        /// <summary>
        /// Exposed as ICommand while the other three add commands are typed RelayCommand; the
        /// backing object is a RelayCommand in every case.
        /// </summary>
        public ICommand AddSecuritiesCommand
        {
            get { return this.addSecuritiesCommand; }
        }

        /// <summary>
        /// True for an odd, non-zero number of securities rows.
        /// </summary>
        public bool IsOddViewItemsSecurities
        {
            get { return IsShowViewItemsSecurities && workViewModelCollectionSecurities.RowsViewModelCollection.Count % 2 != 0; }
        }

        #endregion

        // IPrint
        public void First(Print print)
        {
            // The page width is split into 20 units, and the columns use 1, 7, 3, 6 and 3 units,
            // which sum to 20. Integer division drops the remainder, so a width of 1010 gives
            // units of 50.
            width = (print.page_width / 20);
            // Starts a fresh print pass with new print data, new copies of the four lists and all
            // counters reset; GetBlock calls this whenever blockIndex is 0.
            this.m_PrintData = new Part2_Data();
            this.m_PrintData.NoLegalFields = Globals.ModelInstance.ExpencesData.NoLegalFields;
            this.m_Lands = new BaseDataObservableCollection<IOEItemData>();
            this.m_OtherEstate = new BaseDataObservableCollection<IOEItemData>();
            this.m_Vehicles = new BaseDataObservableCollection<IOEItemData>();
            this.m_Securities = new BaseDataObservableCollection<IOEItemData>();

            // blockCount is the number of printable rows: a non-empty section adds one block per
            // record, and an empty one adds a single "нет" block. For example, 2 lands, no other
            // estates, 1 vehicle and no securities give 2+1+1+1 = 5.
            blockCount = 0;

            // When NoLegalFields is set, the lists stay empty and blockCount becomes 4, so every
            // section prints as a "нет" row.
            if (!Globals.ModelInstance.ExpencesData.NoLegalFields)
            {
                if (Globals.ModelInstance.ExpencesData.Lands.Count > 0)
                {
                    m_Lands.AddRange(Globals.ModelInstance.ExpencesData.Lands);
                    blockCount += m_Lands.Count;
                }
                else
                    blockCount++;

                if (Globals.ModelInstance.ExpencesData.OtherEstates.Count > 0)
                {
                    m_OtherEstate.AddRange(Globals.ModelInstance.ExpencesData.OtherEstates);
                    blockCount += m_OtherEstate.Count;
                }
                else
                    blockCount++;

                if (Globals.ModelInstance.ExpencesData.Vehicles.Count > 0)
                {
                    m_Vehicles.AddRange(Globals.ModelInstance.ExpencesData.Vehicles);
                    blockCount += m_Vehicles.Count;
                }
                else
                    blockCount++;

                if (Globals.ModelInstance.ExpencesData.Securities.Count > 0)
                {
                    m_Securities.AddRange(Globals.ModelInstance.ExpencesData.Securities);
                    blockCount += m_Securities.Count;
                }
                else
                    blockCount++;
            }
            else
                blockCount = 4;

            // Every cursor value restarts here; Back relies on this and afterwards restores
            // rowspan_count, index and blockIndex itself.
            blockIndex = 0;
            blockIdx = 0;
            index = 0;
            IsFirst = true;
            rowspan_count = 1;
            count_row_span = 1;
        }

        /// <summary>
        /// Printing ends once blockIndex reaches blockCount; with 5 blocks, indices 0 to 4 are
        /// printed.
        /// </summary>
        public bool Eof()
        {
            return (blockIndex) >= blockCount;
        }

        /// <summary>
        /// GetBlock never moves the cursor; only Next and Back change blockIndex.
        /// </summary>
        public void Next()
        {
            blockIndex++;
        }

        /// <summary>
        /// Renders the block at blockIndex for its section and returns null if the index maps past
        /// the four sections.
        /// </summary>
        public PrintResult GetBlock(Print print)
        {
            PrintResult ret = null;

            // Block 0 re-snapshots the model, so a pass from the start reflects the current data.
            if (this.blockIndex == 0)
            {
                this.First(print);
            }

            switch (GetGroup(this.blockIndex))
            {
                case 0:
                    ret = GetBlockN(print, this.m_Lands, "Земельные участки");
                    break;
                case 1:
                    ret = GetBlockN(print, this.m_OtherEstate, "Иное недвижимое имущество");
                    break;
                case 2:
                    ret = GetBlockN(print, this.m_Vehicles, "Транспортные средства");
                    break;
                case 3:
                    ret = GetBlockN(print, this.m_Securities, "Ценные бумаги");
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Maps a global block number to its section, 0 to 3, by subtracting each section's size,
        /// counting an empty section as one block. With sizes 2, 1, 1, 1, block 3 goes 3→1→0→-1 and
        /// returns 2 (vehicles); a block past the end returns 4.
        /// </summary>
        private int GetGroup(int block)
        {
            List<BaseDataObservableCollection<IOEItemData>> Items = new List<BaseDataObservableCollection<IOEItemData>>() { m_Lands, m_OtherEstate, m_Vehicles, m_Securities };
            int i;
            for (i = 0; i < Items.Count; i++)
            {
                block -= Math.Max(Items[i].Count, 1);
                if (block < 0)
                    break;
            }
            return i;
        }

        /// <summary>
        /// Вывод расходов
        /// </summary>
        private PrintResult GetBlockN(Print print, BaseDataObservableCollection<IOEItemData> list, string s)
        {
            // Builds one table row for a record of the section in list, or a single "нет" row when
            // the list is empty, and returns it with all print data collected so far.
            string ret = String.Empty;
            string st = s;
            IOEItemData r = null; // Выходная запись
            IOEItemData o = null; // Актуальная запись

            // The record is read at the running index left by the previous call. In a sequential
            // pass this equals the record's position in its section, because index goes back to 0
            // when a section finishes.
            if (list.Count > 0)
            {
                // Положить запись в модель печати
                o = list[index];
                r = o;
                // Copies the record into the matching list of m_PrintData, so the returned model
                // and GetPrintData hold the records printed so far in this pass.
                switch (r.Class)
                {
                    case IOEItemCls.Lands:
                        {
                            this.m_PrintData.Lands.Add(r);
                        }
                        break;
                    case IOEItemCls.OtherEstates:
                        {
                            this.m_PrintData.OtherEstates.Add(r);
                        }
                        break;
                    case IOEItemCls.Vehicles:
                        {
                            this.m_PrintData.Vehicles.Add(r);
                        }
                        break;
                    case IOEItemCls.Securities:
                        {
                            this.m_PrintData.Securities.Add(r);
                        }
                        break;
                }

                // Recomputed from blockIndex, so the row label and the rowspan below follow the
                // block's own position in its section.
                index = GetIndexInGroup(blockIndex);

                // The label is the 1-based position within the section, so the second land gets
                // "2) ".
                string slitter = (index + 1) + ") ";
                // The section caption row is written at the start of a section and also on the
                // first row after a page header, so a section split across pages is captioned
                // again.
                if (IsFirst || (index == 0))
                {
                    IsFirst = false;
                    ret += CheckRowSpan();
                    // The number cell spans the caption row plus the section's remaining rows,
                    // with rowspan = list.Count + 1 - index. For 3 records starting at index 0
                    // this gives 4; resuming at index 1 on a new page gives 3. The cell shows the
                    // section number, group + 1.
                    ret += "<tr>\n"; 
                    //-- строку разделения
                    ret += "<td" + GetRowSpanId() + " rowspan=\"" + (list.Count + 1 - index).ToString() + "\" width=" +
                           width.ToString() + " align=\"center\" style=\"" + htmlConst.CellBorderBlack() + "\">" + (GetGroup(blockIndex) + 1) +
                           "</td>\n";
                    // The caption spans the remaining four columns.
                    ret += string.Format("<td colspan=\"4\" align=\"left\">{0}:</td>\n", s);
                    // Marks a rowspan id as pending; CheckRowSpan consumes it at the next caption
                    // or page header.
                    NeedSetRowSpan = true;
                }
                ret += "<tr>\n";
                st = slitter + r.ToString();
                // Data cells use 7, 3, 6 and 3 width units to line up with GetHeader's columns;
                // the amount comes from GetAUD formatted by Const.FormatNumber.
                ret += print.td(st, htmlAlignType.left, 0, width * 7) + "\n";
                ret += print.td(Const.FormatNumber(r.GetAUD()), htmlAlignType.right, 0, width * 3) + "\n";
                ret += print.td(r.SourceFunds.ToString(), htmlAlignType.left, 0, width * 6) + "\n";
                ret += print.td(r.PurchaseReason.ToString(), htmlAlignType.left, 0, width * 3) + "\n";
                ret += "</tr>\n";
                // After the last record, index returns to 0, so the next section starts at its
                // first record and gets its caption row.
                index++;
                count_row_span++;
                if (index == list.Count)
                {
                    blockIdx++;
                    index = 0;
                }
            }
            else
            {
                // An empty section still takes one block: its number cell plus "нет" spanning the
                // other four columns over 19 units.
                ret += "<tr>\n";
                ret += print.td((GetGroup(blockIndex) + 1).ToString(), htmlAlignType.center, 0, width) + "\n";
                ret += print.td(string.Format("{0}: нет", s), htmlAlignType.left, 4, width * 19) + "\n";
                ret += "</tr>\n";
                blockIdx++;
            }
            // ClosingTag carries the markup that closes the table and div opened in GetHeader.
            return new PrintResult()
            {
                Html = ret, 
                PrintModel = new Model
                {
                    ExpencesData = m_PrintData
                },
                ClosingTag = "</table></div>"
            };
        }

        /// <summary>
        /// Returns the block's offset within its section, using the same sizes as GetGroup, with
        /// one block for an empty section. With sizes 2, 1, 1, 1, block 1 returns 1 and block 3
        /// returns 0.
        /// </summary>
        private int GetIndexInGroup(int block)
        {
            List<BaseDataObservableCollection<IOEItemData>> Items = new List<BaseDataObservableCollection<IOEItemData>>() {m_Lands, m_OtherEstate, m_Vehicles, m_Securities};
            int i;
            for (i = 0; i < Items.Count; i++)
            {
                if ((block - Math.Max(Items[i].Count, 1)) < 0)
                    return block;

                block -= Math.Max(Items[i].Count, 1);
            }
            return block;
        }

        /// <summary>
        /// When a rowspan is pending, clears the flag and passes the last id and row count to
        /// SetRowSpan. With flag set, one is first subtracted from count_row_span, as GetHeader
        /// does at a page break.
        /// </summary>
        private string CheckRowSpan(bool flag = false)
        {
            string ret = String.Empty;
            if (NeedSetRowSpan)
            {
                if (flag)
                    count_row_span--;
                ret += SetRowSpan(ret, LastRowSpanId, count_row_span);
                NeedSetRowSpan = false;
            }
            return ret;
        }

        private string SetRowSpan(string s, String id, int c)
        {
            return String.Empty;
        }

        /// <summary>
        /// Builds the id attribute for a section number cell from the running counter and stores it
        /// in LastRowSpanId. A counter of 3 gives id="rsid2.3"; the counter is then incremented, so
        /// each call yields a new id until First resets it.
        /// </summary>
        private string GetRowSpanId()
        {
            string ret = String.Empty;
            LastRowSpanId = "\"rsid2." + rowspan_count.ToString() + "\"";
            ret = " id=" + LastRowSpanId;
            rowspan_count++;
            return ret;
        }

        /// <summary>
        /// Opens a page: settles any rowspan pending from the previous page, writes the heading
        /// with a continuation marker from print.GetContinueSectionTop, opens the table, and writes
        /// the caption row and the column-number row.
        /// </summary>
        public string GetHeader(Print print)
        {
            string ret = string.Empty;
            ret += "<!--header part2-->\n";
            if (!IsFirst)
                ret += CheckRowSpan(true);
            ret += print.div(htmlAlignType.center, print.PaddingPageHeader, print.ClassNameHeaderTable);
            // Superscript 5 here and superscript 6 in column 5 point to the notes returned by
            // GetNotes.
            ret += "<h3>Раздел 2. Сведения о расходах<sup>5</sup>";
            ret += print.GetContinueSectionTop(this.Section, print.SectionCount);
            ret += "</h3>\n";

            ret += print.div();
            ret += print.table(true, true);

            /* 1 заголовок таблицы */
            ret += "<tr>\n";
            ret += print.td("N<br>п/п", htmlAlignType.center, 0, width) + "\n";
            ret += print.td("Вид приобретенного<br>имущества", htmlAlignType.center, 0, width * 7) + "\n";
            ret += print.td("Сумма сделки (руб.)", htmlAlignType.center, 0, width * 3) + "\n";
            ret += print.td("Источник получения<br>средств, за счет которых<br>приобретено имущество", htmlAlignType.center, 0, width * 6) + "\n";
            ret += print.td("Основания<br>приобретения<sup>6</sup>", htmlAlignType.center, 0, width * 3) + "\n";
            ret += "</tr>\n";

            /* 2 номера колонок */
            ret += "<tr>\n";
            ret += print.td("1", htmlAlignType.center, 0, width) + "\n";
            ret += print.td("2", htmlAlignType.center, 0, width * 7) + "\n";
            ret += print.td("3", htmlAlignType.center, 0, width * 3) + "\n";
            ret += print.td("4", htmlAlignType.center, 0, width * 6) + "\n";
            ret += print.td("5", htmlAlignType.center, 0, width * 3) + "\n";
            ret += "</tr>\n";

            // Makes the first row on this page repeat its section caption.
            if (!this.IsFirst)
                this.IsFirst = true;

            return ret;
        }

        /// <summary>
        /// Closes the table and div opened in GetHeader.
        /// </summary>
        public string GetFooter(Print print)
        {
            string ret = String.Empty;
            ret += print.table(false);
            ret += print.div();
            ret += "<!--footer part2-->\n";
            return ret;
        }

        /// <summary>
        /// Rebuilds the cursor for the block before the current one. First resets everything; then
        /// rowspan_count, index and blockIndex are restored from saved values, and blocks are
        /// replayed up to blockIndex - 1. The replayed HTML is discarded, but m_PrintData is
        /// refilled from the saved start.
        /// </summary>
        public void Back(Print print)
        {
            // The pending-rowspan flag is set aside and cleared, so the replay neither sees nor
            // alters it; it is restored at the end.
            bool temp = NeedSetRowSpan;
            NeedSetRowSpan = false;
            int prevRowSpanCount = rowspan_count;
            int _blockIndex = blockIndex - 1;
            this.First(print);
            rowspan_count = prevRowSpanCount;
            index = this.m_PrevIndex;
            this.blockIndex = this.m_PrevBlockIndex;

            while (this.blockIndex < _blockIndex)
            {
                this.GetBlock(print);
                this.blockIndex++;
            }

            // The reached position becomes the replay start for the next Back.
            this.m_PrevBlockIndex = this.blockIndex;
            this.m_PrevIndex = index;
            // The next row starts with a caption and a fresh row-span count.
            IsFirst = true;
            count_row_span = 1;
            NeedSetRowSpan = temp;
        }

        public bool IsTable()
        {
            return true;
        }

        /// <summary>
        /// Zeroing the saved position makes the next Back replay from the first block.
        /// </summary>
        public void ResetCounters()
        {
            this.m_PrevBlockIndex = 0;
            this.m_PrevIndex = 0;
        }

        public SectionType Section
        {
            get { return SectionType.Part2; }
        }

        /// <summary>
        /// Wraps the records gathered by GetBlockN in this pass in a single model.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print print) => new Model[]
        {
            new Model
            {
                ExpencesData = this.m_PrintData
            }
        };

        /// <summary>
        /// Clears the gathered records without touching the cursor.
        /// </summary>
        public void ResetPrintData()
        {
            this.m_PrintData = new Part2_Data();
        }

        /// <summary>
        /// Footnotes matching the superscripts written by GetHeader.
        /// </summary>
        public Note[] GetNotes() => new Note[]
        {
            new Note
            {
                Number = 5,
                Message = "Сведения о расходах представляются в случаях, установленных статьей 3 Федерального закона от 3 декабря 2012 г. N 230-ФЗ \"О контроле за соответствием расходов лиц, замещающих государственные должности, и иных лиц их доходам\". Если правовые основания для представления указанных сведений отсутствуют, данный раздел не заполняется."
            },
            new Note
            {
                Number = 6,
                Message = "Указываются наименование и реквизиты документа, являющегося законным основанием для возникновения права собственности. Копия документа прилагается к настоящей справке."
            },
        };

        public bool IsSignature
        {
            get { return false; }
        }

        #region Help Window

        /// <summary>
        /// Окно с методическими рекомендацями
        /// </summary>
        MethodsWindows.Part2MethodWindow HelpWindow { get; set; }

        /// <summary>
        /// At most one help window is open at a time; Help_Closed clears the reference, so a later
        /// command opens a new one. The parameter is not used.
        /// </summary>
        public override void OnOpenHelpCommand(object paremeter)
        {
            if (HelpWindow == null)
            {
                HelpWindow = new MethodsWindows.Part2MethodWindow();
                HelpWindow.Closed += Help_Closed;
                HelpWindow.Show();
            }
        }

        private void Help_Closed(object sender, EventArgs e)
        {
            HelpWindow = null;
        }

        #endregion

        /// <summary>
        /// Counter behind the section number cell ids; Back restores it after First resets it.
        /// </summary>
        private int rowspan_count = 1;
        private String LastRowSpanId = string.Empty;
        /// <summary>
        /// Rows counted since the last caption: incremented per printed record and reset by First
        /// and Back.
        /// </summary>
        private int count_row_span = 1;

        /// <summary>
        /// Records printed in the current pass, grouped by class.
        /// </summary>
        private Part2_Data m_PrintData = new Part2_Data();
        /// <summary>
        /// Global block cursor, running from 0 to blockCount.
        /// </summary>
        private int blockIndex;
        private int blockCount;
        /// <summary>
        /// Position saved by Back and replayed from on its next call; ResetCounters zeroes it.
        /// </summary>
        private int m_PrevBlockIndex;
        private int m_PrevIndex;
        /// <summary>
        /// One twentieth of the page width, set in First.
        /// </summary>
        private int width;
        /// <summary>
        /// Record position within the current section's list.
        /// </summary>
        private int index;
        private int blockIdx;
        /// <summary>
        /// True when the next printed row must be preceded by its section caption row.
        /// </summary>
        private bool IsFirst;
        private bool NeedSetRowSpan;

        /// <summary>
        /// Snapshots of the model lists taken by First; printing reads these, not the on-screen
        /// collections.
        /// </summary>
        private BaseDataObservableCollection<IOEItemData> m_Lands;
        private BaseDataObservableCollection<IOEItemData> m_OtherEstate;
        private BaseDataObservableCollection<IOEItemData> m_Vehicles;
        private BaseDataObservableCollection<IOEItemData> m_Securities;

        /// <summary>
        /// Reports modified when the base or any of the four collections is. The setter pushes the
        /// value to all of them, so clearing it clears every section. Null checks let this run
        /// before Initialize creates the collections.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed ||
                (workViewModelCollectionLands != null && workViewModelCollectionLands.IsModifed) ||
                 (workViewModelCollectionOtherEstates != null && workViewModelCollectionOtherEstates.IsModifed) ||
                 (workViewModelCollectionVehicles != null && workViewModelCollectionVehicles.IsModifed) ||
                 (workViewModelCollectionSecurities != null && workViewModelCollectionSecurities.IsModifed);
            }
            set
            {
                base.IsModifed = value;
                if (workViewModelCollectionLands != null)
                    workViewModelCollectionLands.IsModifed = value;
                if (workViewModelCollectionOtherEstates != null)
                    workViewModelCollectionOtherEstates.IsModifed = value;
                if (workViewModelCollectionVehicles != null)
                    workViewModelCollectionVehicles.IsModifed = value;
                if (workViewModelCollectionSecurities != null)
                    workViewModelCollectionSecurities.IsModifed = value;
            }
        }

    }
}

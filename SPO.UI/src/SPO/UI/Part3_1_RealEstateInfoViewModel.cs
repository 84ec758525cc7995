/*
 * Backs the section 3.1 real-estate screen and its printout for five kinds of property: lands,
 * houses and dachas, apartments, garages and other. For editing, Initialize wraps each of Item's
 * five lists in a WorkViewModelCollection. Each list gets its rows, a visibility flag and an add
 * command, and the collection's refresh events become property-change notifications. A save in the
 * lands list is passed on as CopyEventRealEstateData, and CopyRealEstateHandler rebuilds the
 * editors afterwards. For printing, the IPrint members walk the global RealEstate lists as one
 * flat run of blocks: one block per item, or one "нет" row per empty list. The print state
 * (blockIndex, index, IsFirst and the row-span counters) is shared by all print members; GetBlock
 * resets it at block 0, and Back replays it from a saved checkpoint.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using ValidationSPOLibrary;
using ValidationSPOLibrary.validates;

namespace SPO.UI
{
    /// <summary>
    /// Part3_1
    /// </summary>
    public class Part3_1_RealEstateInfoViewModel : ViewModelBasePart<Part3_1Data>, IPrint
    {
        /// <summary>
        /// Raised only by the lands collection's save click, carrying the saved item;
        /// CopyRealEstateHandler has the matching signature for rebuilding this view model.
        /// </summary>
        public event EventHandler<CopyEventRealEstateDataArg> CopyEventRealEstateData;

        #region Constant

        const string no = "нет";

        #endregion
        /// <summary>
        /// Header shown above the section, built once in the constructor with its help button
        /// hidden.
        /// </summary>
        private CommonHeaderViewModel sharedHeaderViewModel;
        /// <summary>
        /// Next number for a group-cell id made by GetRowSpanId. First resets it to 1, but Back
        /// restores its previous value so ids already issued are not issued again.
        /// </summary>
        int rowspan_count = 1;
        /// <summary>
        /// Quoted id of the most recent group-number cell, which CheckRowSpan hands to SetRowSpan.
        /// </summary>
        string LastRowSpanId = string.Empty;
        /// <summary>
        /// Counts item rows since the pass or page began. It rises once per item row, drops by one
        /// when a page header settles a pending group, and First and Back reset it to 1.
        /// </summary>
        int count_row_span = 1;

        #region Fields

        /// <summary>
        /// Items actually emitted in the current print pass, sorted into the five lists by each
        /// item's Class; it is returned with every block and by GetPrintData.
        /// </summary>
        Part3_1Data m_PrintData = new Part3_1Data();

        #endregion

        #region Constructors


        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="title"></param>
        /// <param name="goback"></param>
        /// <param name="goforward"></param>
        public Part3_1_RealEstateInfoViewModel(string title, Action<bool> goback, Action<bool> goforward)
            : base(title, goback, goforward)
        {
            // The base constructor has already run with the same delegates, so these checks only
            // fire after it.
            if (goforward == null)
            {
                throw new ArgumentNullException("Part3_1_RealEstateInfoViewModel.goforward");
            }
            if (goback == null)
            {
                throw new ArgumentNullException("Part3_1_RealEstateInfoViewModel.goback");
            }
            sharedHeaderViewModel = new CommonHeaderViewModel("Раздел 3.1 Недвижимое имущество");
            sharedHeaderViewModel.IsVisibleHelpButton = false;
            this.HeaderContent = sharedHeaderViewModel;
            // Runs before Initialize builds the row collections, so it works on the raw lists of
            // Item.
            SetDefaultAddressIsDefaultDopInfo();
            Initialize();
        }

        /// <summary>
        /// Sets the DopInfo-required flag on every non-null address in all five lists of Item. It
        /// does nothing when Item is null and skips any list that is null.
        /// </summary>
        private void SetDefaultAddressIsDefaultDopInfo()
        {
            if (Item != null)
            {
                if (Item.Lands != null)
                {
                    foreach (RealEstateItemData realEstateItem in Item.Lands)
                    {
                        if (realEstateItem.Address != null)
                        {
                            AddressSystemData.SetIsDopInfoRequired(realEstateItem.Address, true);
                        }
                    }
                }
                if (Item.Apartments != null)
                {
                    foreach (RealEstateItemData realEstateItem in Item.Apartments)
                    {
                        if (realEstateItem.Address != null)
                        {
                            AddressSystemData.SetIsDopInfoRequired(realEstateItem.Address, true);
                        }
                    }
                }
                if (Item.Cottages != null)
                {
                    foreach (RealEstateItemData realEstateItem in Item.Cottages)
                    {
                        if (realEstateItem.Address != null)
                        {
                            AddressSystemData.SetIsDopInfoRequired(realEstateItem.Address, true);
                        }
                    }
                }
                if (Item.Garages != null)
                {
                    foreach (RealEstateItemData realEstateItem in Item.Garages)
                    {
                        if (realEstateItem.Address != null)
                        {
                            AddressSystemData.SetIsDopInfoRequired(realEstateItem.Address, true);
                        }
                    }
                }
                if (Item.Other != null)
                {
                    foreach (RealEstateItemData realEstateItem in Item.Other)
                    {
                        if (realEstateItem.Address != null)
                        {
                            AddressSystemData.SetIsDopInfoRequired(realEstateItem.Address, true);
                        }
                    }
                }
            }
        }


        #endregion

        #region Initialize
        /// <summary>
        /// Builds or rebuilds the five list editors. For each list it first detaches handlers from
        /// any previous collection and drops that collection with its add command. It then wraps
        /// Item's list with a parameter holding the list header and class, binds a RelayCommand to
        /// OnAdd and subscribes to OnRefresh. Only lands also subscribes to OnSaveClick.
        /// </summary>
        private void Initialize()
        {
            if (workViewModelCollectionLands != null)
            {
                // Removing with a freshly created delegate works because delegates compare equal
                // by target and method.
                workViewModelCollectionLands.OnSaveClick -= new System.EventHandler<BaseDataEventArgs<RealEstateItemData>>(WorkViewModelCollectionLandsOnSaveClickHandler);
                workViewModelCollectionLands.OnRefresh -= new EventHandler(OnRefreshWorkViewModelCollectionLands);
                workViewModelCollectionLands = null;
                addLandsCommand = null;
            }

            // The same parameter object is passed as both parameter arguments of the collection.
            var parametrLands = new RealEstateItemDataViewModelParameter(this.HeaderLands, REIItemCls.Lands);
            workViewModelCollectionLands = new WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel>(Item.Lands, parametrLands, parametrLands);

            addLandsCommand = new RelayCommand(this.workViewModelCollectionLands.OnAdd);
            workViewModelCollectionLands.OnSaveClick += new System.EventHandler<BaseDataEventArgs<RealEstateItemData>>(WorkViewModelCollectionLandsOnSaveClickHandler);
            workViewModelCollectionLands.OnRefresh += new EventHandler(OnRefreshWorkViewModelCollectionLands);

            if (workViewModelCollectionCottages != null)
            {
                workViewModelCollectionCottages.OnRefresh -= new EventHandler(OnRefreshWorkViewModelCollectionCottages);
                workViewModelCollectionCottages = null;
                addCottagesCommand = null;
            }
            var parametrCottages = new RealEstateItemDataViewModelParameter(this.HeaderCottages, REIItemCls.Cottages);
            workViewModelCollectionCottages = new WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel>(Item.Cottages, parametrCottages, parametrCottages);

            addCottagesCommand = new RelayCommand(this.workViewModelCollectionCottages.OnAdd);
            workViewModelCollectionCottages.OnRefresh += new EventHandler(OnRefreshWorkViewModelCollectionCottages);

            if (workViewModelCollectionApartments != null)
            {
                workViewModelCollectionApartments.OnRefresh -= new EventHandler(OnRefreshWorkViewModelCollectionApartments);
                workViewModelCollectionApartments = null;
                addApartmentsCommand = null;
            }
            var parametrApartments = new RealEstateItemDataViewModelParameter(this.HeaderApartments, REIItemCls.Apartments);
            workViewModelCollectionApartments = new WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel>(Item.Apartments, parametrApartments, parametrApartments);

            addApartmentsCommand = new RelayCommand(this.workViewModelCollectionApartments.OnAdd);
            workViewModelCollectionApartments.OnRefresh += new EventHandler(OnRefreshWorkViewModelCollectionApartments);

            if (workViewModelCollectionGarages != null)
            {
                workViewModelCollectionGarages.OnRefresh -= new EventHandler(OnRefreshWorkViewModelCollectionGarages);
                workViewModelCollectionGarages = null;
                addGaragesCommand = null;
            }
            var parametrGarages = new RealEstateItemDataViewModelParameter(this.HeaderGarages, REIItemCls.Garages);
            workViewModelCollectionGarages = new WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel>(Item.Garages, parametrGarages, parametrGarages);

            addGaragesCommand = new RelayCommand(this.workViewModelCollectionGarages.OnAdd);
            workViewModelCollectionGarages.OnRefresh += new EventHandler(OnRefreshWorkViewModelCollectionGarages);

            if (workViewModelCollectionOther != null)
            {
                workViewModelCollectionOther.OnRefresh -= new EventHandler(OnRefreshWorkViewModelCollectionOther);
                workViewModelCollectionOther = null;
                addOtherCommand = null;
            }
            var parametrOther = new RealEstateItemDataViewModelParameter(this.HeaderOther, REIItemCls.Other);
            workViewModelCollectionOther = new WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel>(Item.Other, parametrOther, parametrOther);

            addOtherCommand = new RelayCommand(this.workViewModelCollectionOther.OnAdd);
            workViewModelCollectionOther.OnRefresh += new EventHandler(OnRefreshWorkViewModelCollectionOther);
        }

        /// <summary>
        /// Passes a lands save on to CopyEventRealEstateData subscribers with the saved item; with
        /// no subscribers it does nothing.
        /// </summary>
        void WorkViewModelCollectionLandsOnSaveClickHandler(object sender, BaseDataEventArgs<RealEstateItemData> e)
        {
            if (CopyEventRealEstateData != null)
            {
                CopyEventRealEstateData(this, new CopyEventRealEstateDataArg() { RealEstateItemData = e.Item });
            }
        }

        /// <summary>
        /// Rebuilds all collections from the model after a copy, then tells the view that the
        /// commands and all five lists have changed, and revalidates.
        /// </summary>
        public void CopyRealEstateHandler(object sender, CopyEventRealEstateDataArg args)
        {
            // Initialize replaces the collection and command objects. Bindings keep showing the
            // old ones until the notifications below name every affected property.
            Initialize();
            NotifyPropertyChanged("AddLandsCommand");
            NotifyPropertyChanged("AddCottagesCommand");
            NotifyPropertyChanged("AddApartmentsCommand");
            NotifyPropertyChanged("AddGaragesCommand");
            NotifyPropertyChanged("AddOtherCommand");

            NotifyPropertyChanged("SourceViewItemCollectionLands");
            NotifyPropertyChanged("IsShowViewItemsLands");

            NotifyPropertyChanged("SourceViewItemCollectionCottages");
            NotifyPropertyChanged("IsShowViewItemsCottages");

            NotifyPropertyChanged("SourceViewItemCollectionApartments");
            NotifyPropertyChanged("IsShowViewItemsApartments");

            NotifyPropertyChanged("SourceViewItemCollectionGarages");
            NotifyPropertyChanged("IsShowViewItemsGarages");

            NotifyPropertyChanged("SourceViewItemCollectionOther");
            NotifyPropertyChanged("IsShowViewItemsOther");
            Validate();
        }

        #endregion

        #region Public Members
        /// <summary>
        /// Returns the shared global RealEstate object, the same one the print members read through
        /// list1 to list5, rather than a new instance.
        /// </summary>
        public override Part3_1Data CreateFactoryDataItem()
        {
            return Globals.ModelInstance.RealEstate;
        }

        #endregion

        /// <summary>
        /// ButtonAddText
        /// </summary>
        /// 
        public string HeaderButtonAdd
        {
            get
            {
                // Caption for the add buttons of all five lists.
                return "Добавить";
            }
        }

        #region Headers

        /// <summary>
        /// HeaderColumn1
        /// </summary>
        public string HeaderColumn1
        {
            // The five column captions of the on-screen table are kind of property, type of
            // ownership, location (address), area in square metres, and basis of acquisition and
            // source of funds.
            get
            {
                return "Вид имущества";
            }
        }

        /// <summary>
        /// HeaderColumn2
        /// </summary>
        public string HeaderColumn2
        {
            get
            {
                return "Вид собственности";
            }
        }

        /// <summary>
        /// HeaderColumn3
        /// </summary>
        public string HeaderColumn3
        {
            get
            {
                return "Местонахождение (адрес)";
            }
        }

        /// <summary>
        /// HeaderColumn4
        /// </summary>
        public string HeaderColumn4
        {
            get
            {
                return "Площадь, м²"; 
            }
        }
        /// <summary>
        /// HeaderColumn5
        /// </summary>
        public string HeaderColumn5
        {
            get
            {
                return "Основания приобретения и источник средств"; 
            }
        }

        #endregion

        #region  LandsModel
        /// <summary>
        /// Lands editor; Initialize replaces it on each call, so read it only through the
        /// properties below.
        /// </summary>
        private WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel> workViewModelCollectionLands;
        private RelayCommand addLandsCommand;
        /// <summary>
        /// Turns a refresh of the lands collection into change notices for its rows and visibility
        /// flag.
        /// </summary>
        void OnRefreshWorkViewModelCollectionLands(object sender, EventArgs e)
        {
            NotifyPropertyChanged("SourceViewItemCollectionLands");
            NotifyPropertyChanged("IsShowViewItemsLands");
        }

        /// <summary>
        /// SourceViewItemCollectionLands
        /// </summary>
        public ObservableCollection<ItemRealEstateItemDataViewModel> SourceViewItemCollectionLands
        {
            get
            {
                // Reads through the current collection object. After Initialize swaps it, bindings
                // see the new rows only once a change notice is raised.
                return workViewModelCollectionLands.RowsViewModelCollection;
            }
        }

        /// <summary>
        /// HeaderLands
        /// </summary>
        public string HeaderLands
        {
            get
            {
                // Also handed to the lands collection parameter by Initialize.
                return "Земельные участки";
            }
        }


        /// <summary>
        /// AddLandsCommand
        /// </summary>
        public ICommand AddLandsCommand
        {
            get
            {
                return addLandsCommand;
            }
        }


        /// <summary>
        /// IsShowViewItemsLands
        /// </summary>
        public bool IsShowViewItemsLands
        {
            get
            {
                // True when at least one lands row exists; Count() here is the LINQ extension over
                // the observable collection.
                return this.SourceViewItemCollectionLands.Count() > 0;
            }
        }


        #endregion

        #region  Cottages
        /// <summary>
        /// Cottages editor, built and replaced by Initialize in the same way as the lands one, but
        /// without a save handler.
        /// </summary>
        private WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel> workViewModelCollectionCottages;
        private RelayCommand addCottagesCommand;
        /// <summary>
        /// SourceViewItemCollectionCottages
        /// </summary>
        public ObservableCollection<ItemRealEstateItemDataViewModel> SourceViewItemCollectionCottages
        {
            get
            {
                return workViewModelCollectionCottages.RowsViewModelCollection;
            }
        }
        /// <summary>
        /// Change notices for the cottage rows and their visibility flag on refresh.
        /// </summary>
        void OnRefreshWorkViewModelCollectionCottages(object sender, EventArgs e)
        {
            NotifyPropertyChanged("SourceViewItemCollectionCottages");
            NotifyPropertyChanged("IsShowViewItemsCottages");
        }

        /// <summary>
        /// IsShowViewItemsCottages
        /// </summary>
        public bool IsShowViewItemsCottages
        {
            get
            {
                // False hides the cottages table when the list is empty.
                return this.SourceViewItemCollectionCottages.Count() > 0;
            }
        }
        /// <summary>
        /// AddCottagesCommand
        /// </summary>
        public ICommand AddCottagesCommand
        {
            get
            {
                return addCottagesCommand;
            }
        }

        /// <summary>
        /// HeaderCottages
        /// </summary>
        public string HeaderCottages
        {
            get
            {
                return "Жилые дома, дачи";
            }
        }

        #endregion

        #region Apartments

        /// <summary>
        /// Apartments editor, rebuilt by Initialize; only refresh is wired.
        /// </summary>
        private WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel> workViewModelCollectionApartments;
        private RelayCommand addApartmentsCommand;
        void OnRefreshWorkViewModelCollectionApartments(object sender, EventArgs e)
        {
            NotifyPropertyChanged("SourceViewItemCollectionApartments");
            NotifyPropertyChanged("IsShowViewItemsApartments");
        }

        /// <summary>
        /// SourceViewItemCollectionApartments
        /// </summary>
        public ObservableCollection<ItemRealEstateItemDataViewModel> SourceViewItemCollectionApartments
        {
            get
            {
                // Points at whichever collection Initialize created last.
                return workViewModelCollectionApartments.RowsViewModelCollection;
            }
        }

        /// <summary>
        /// IsShowViewItemsApartments
        /// </summary>
        public bool IsShowViewItemsApartments
        {
            get
            {
                return this.SourceViewItemCollectionApartments.Count() > 0;
            }
        }

        /// <summary>
        /// AddApartmentsCommand
        /// </summary>
        public ICommand AddApartmentsCommand
        {
            get
            {
                return addApartmentsCommand;
            }
        }

        /// <summary>
        /// HeaderApartments
        /// </summary>
        public string HeaderApartments
        {
            get
            {
                return "Квартиры";
            }
        }

        #endregion

        #region Garages

        /// <summary>
        /// Garages editor, rebuilt by Initialize; only refresh is wired.
        /// </summary>
        private WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel> workViewModelCollectionGarages;
        private RelayCommand addGaragesCommand;
        void OnRefreshWorkViewModelCollectionGarages(object sender, EventArgs e)
        {
            NotifyPropertyChanged("SourceViewItemCollectionGarages");
            NotifyPropertyChanged("IsShowViewItemsGarages");
        }

        /// <summary>
        /// SourceViewItemCollectionGarages
        /// </summary>
        public ObservableCollection<ItemRealEstateItemDataViewModel> SourceViewItemCollectionGarages
        {
            get
            {
                return workViewModelCollectionGarages.RowsViewModelCollection;
            }
        }

        /// <summary>
        /// IsShowViewItemsGarages
        /// </summary>
        public bool IsShowViewItemsGarages
        {
            get
            {
                // True when the garages list has at least one row.
                return this.SourceViewItemCollectionGarages.Count() > 0;
            }
        }

        /// <summary>
        /// AddGaragesCommand
        /// </summary>
        public ICommand AddGaragesCommand
        {
            get
            {
                return addGaragesCommand;
            }
        }

        /// <summary>
        /// HeaderGarages
        /// </summary>
        public string HeaderGarages
        {
            get
            {
                return "Гаражи";
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// Editor for other real estate, rebuilt by Initialize; only refresh is wired.
        /// </summary>
        private WorkViewModelCollection<RealEstateItemData, RealEstateItemDataViewModel, ItemRealEstateItemDataViewModel> workViewModelCollectionOther;
        private RelayCommand addOtherCommand;
        void OnRefreshWorkViewModelCollectionOther(object sender, EventArgs e)
        {
            NotifyPropertyChanged("SourceViewItemCollectionOther");
            NotifyPropertyChanged("IsShowViewItemsOther");
        }

        /// <summary>
        /// SourceViewItemCollectionOther
        /// </summary>
        public ObservableCollection<ItemRealEstateItemDataViewModel> SourceViewItemCollectionOther
        {
            get
            {
                return workViewModelCollectionOther.RowsViewModelCollection;
            }
        }

        /// <summary>
        /// IsShowViewItemsOther
        /// </summary>
        public bool IsShowViewItemsOther
        {
            get
            {
                // True when the other-property list has at least one row.
                return this.SourceViewItemCollectionOther.Count() > 0;
            }
        }

        /// <summary>
        /// AddOtherCommand
        /// </summary>
        public ICommand AddOtherCommand
        {
            get
            {
                return addOtherCommand;
            }
        }

        /// <summary>
        /// HeaderOther
        /// </summary>
        public string HeaderOther
        {
            get
            {
                return "Иное недвижимое имущество";
            }
        }
        #endregion

        #region IPrint Members

        #region Constants

        /// <summary>
        /// One twentieth of the page width, set by First. The six columns use 1, 4, 4, 4, 2 and 5
        /// units, 20 in all; for example page_width 1000 gives width 50 and an address column of
        /// 200.
        /// </summary>
        int width;
        /// <summary>
        /// Position, within the current list, of the next item to print; it wraps to 0 after a
        /// list's last item.
        /// </summary>
        int index;

        /// <summary>
        /// Current block number counted across all five lists in order.
        /// </summary>
        int blockIndex;
        /// <summary>
        /// Checkpoint block and index from which Back starts its replay; ResetCounters zeroes both.
        /// </summary>
        int m_PrevBlockIndex = 0;
        int m_PrevIndex = 0;

        /// <summary>
        /// Number of blocks in a pass, computed by First: each list adds its item count, or 1 when
        /// it is empty.
        /// </summary>
        int blockCount;

        int m_GroupIndex;
        /// <summary>
        /// When true, the next item block opens with the group-number cell and the label row.
        /// First, GetHeader and Back set it; emitting that row clears it.
        /// </summary>
        bool IsFirst = false;
        /// <summary>
        /// Marks that a group-number cell has been opened whose span CheckRowSpan has not yet
        /// settled.
        /// </summary>
        bool NeedSetRowSpan = false;

        /// <summary>
        /// Print always reads these lists straight from the global model, and their order here
        /// fixes the group numbers 1 to 5.
        /// </summary>
        BaseDataObservableCollection<RealEstateItemData> list1 { get { return Globals.ModelInstance.RealEstate.Lands; } }
        BaseDataObservableCollection<RealEstateItemData> list2 { get { return Globals.ModelInstance.RealEstate.Cottages; } }
        BaseDataObservableCollection<RealEstateItemData> list3 { get { return Globals.ModelInstance.RealEstate.Apartments; } }
        BaseDataObservableCollection<RealEstateItemData> list4 { get { return Globals.ModelInstance.RealEstate.Garages; } }
        BaseDataObservableCollection<RealEstateItemData> list5 { get { return Globals.ModelInstance.RealEstate.Other; } }

        #endregion

        /// <summary>
        /// First
        /// </summary>
        public void First(Print print)
        {
            // Example with Lands 2, Cottages 0, Apartments 3, Garages 0 and Other 1: blockCount
            // becomes 2+1+3+1+1 = 8.
            width = print.page_width / 20;

            List<BaseDataObservableCollection<RealEstateItemData>> list = new List<BaseDataObservableCollection<RealEstateItemData>> { list1, list2, list3, list4, list5 };
            blockCount = 0;
            foreach (var items in list)
            {
                if (items.Count > 0)
                {
                    blockCount += items.Count;
                }
                else
                {
                    blockCount++;
                }
            }
            // Starting a pass discards the items collected by any earlier pass and rewinds every
            // position counter, but leaves the Back checkpoint alone.
            m_PrintData = new Part3_1Data();
            blockIndex = 0;
            m_GroupIndex = 0;
            index = 0;
            IsFirst = true;
            rowspan_count = 1;
            count_row_span = 1;
        }

        /// <summary>
        /// Eof
        /// </summary>
        /// <returns></returns>
        public bool Eof()
        {
            // blockCount is refreshed only by First, so this compares against the lists as they
            // were counted when the pass began.
            return blockIndex >= blockCount;
        }

        /// <summary>
        /// Next
        /// </summary>
        public void Next()
        {
            // Only advances the block number; GetBlockN keeps index in step itself.
            blockIndex++;
        }

        /// <summary>
        /// GetBlock
        /// </summary>
        /// <returns></returns>
        public PrintResult GetBlock(Print print)
        {
            // Block 0 starts a new pass, so printing from the top again resets all counters and
            // m_PrintData; Back's replay also passes here when it restarts from block 0.
            if (blockIndex == 0)
            {
                First(print);
            }
            // GetGroup maps the flat block number to list 0 to 4. A block past the last list
            // yields 5, which matches no case and makes this return null.
            switch (GetGroup(blockIndex))
            {
                case 0:     // 1 - Земельные участки
                    // Superscript 9 on the lands label refers to note 9 from GetNotes.
                    return GetBlockN(print, list1, "Земельные участки<sup>9</sup>");
                case 1:     // 2 - Жилые дома, дачи
                    return GetBlockN(print, list2, "Жилые дома, дачи");
                case 2:     // 3 - Квартиры
                    return GetBlockN(print, list3, "Квартиры");
                case 3:     // 4 - Гаражи
                    return GetBlockN(print, list4, "Гаражи");
                case 4:     // 5 - Иное недвижимое имущество
                    return GetBlockN(print, list5, "Иное недвижимое имущество");
            }
            return null;
        }

        /// <summary>
        /// GetBlockN
        /// </summary>
        /// <returns></returns>
        private PrintResult GetBlockN(Print print, BaseDataObservableCollection<RealEstateItemData> list, string s)
        {
            // Emits one block: an item row for a non-empty list, or a single "нет" row for an
            // empty one.
            string html = string.Empty;

            string st = s;

            RealEstateItemData item2 = null;
            RealEstateItemData item = null;
            if (list.Count > 0)
            {
                // The item is fetched at the index left by the previous block, which is 0 at the
                // start of each list, before index is recomputed from blockIndex below.
                item = list[index];
                item2 = item;

                // Items go into the print copy by their own Class, not by the list they came from;
                // any unknown class lands in Other.
                switch (item2.Class)
                {
                    case REIItemCls.Lands:
                        m_PrintData.Lands.Add(item2);
                        break;
                    case REIItemCls.Cottages:
                        m_PrintData.Cottages.Add(item2);
                        break;
                    case REIItemCls.Apartments:
                        m_PrintData.Apartments.Add(item2);
                        break;
                    case REIItemCls.Garages:
                        m_PrintData.Garages.Add(item2);
                        break;
                    case REIItemCls.Other:
                    default:
                        m_PrintData.Other.Add(item2);
                        break;
                }

                // With the counts from First's example, block 3 gives index 0 in Apartments, so
                // the row is numbered "1) ".
                index = GetIndexInGroup(blockIndex);
                string s1 = (index + 1) + ") ";

                // At the start of a list, or on the first item after First, GetHeader or Back, the
                // code opens the group-number cell and writes the list label row above the items.
                if (IsFirst || index == 0)
                {
                    IsFirst = false;
                    html += CheckRowSpan();
                    html += "<tr>\n";
                    // The rowspan of list.Count + 1 - index covers the label row plus the
                    // remaining items. For 3 apartments from index 0 it is 4; after a page break
                    // at index 2 it is 2.
                    html += "<td" + GetRowSpanId() + " rowspan=\"" + ((list.Count + 1) - index) + "\" width=" + width + " align=\"center\" style=\"" + htmlConst.CellBorderBlack() + "\">" + (GetGroup(blockIndex) + 1) + "</td>\n";
                    html += string.Format("<td colspan=\"5\" align=\"left\">{0}:</td>\n", s);

                    NeedSetRowSpan = true;
                }

                html += "<tr>\n";
                s1 += item.GetCol1Str(item.Class);

                // Column widths 4+4+4+2+5 plus the number column's 1 fill the 20 width units.
                html += print.td(s1, htmlAlignType.left, 0, width * 4) + "\n";
                html += print.td(item.GetTOP(), htmlAlignType.left, 0, width * 4) + "\n";
                html += print.td(item.Address.ToString(), htmlAlignType.left, 0, width * 4) + "\n";
                html += print.td(item.Area, htmlAlignType.center, 0, width * 2) + "\n";
                html += print.td(item.GetContract(), htmlAlignType.left, 0, width * 5) + "\n";

                html += "</tr>\n";

                // Moves to the next item. After the list's last item, index wraps to 0 so the next
                // non-empty list starts at its first item.
                ++index;
                ++count_row_span;
                if (index == list.Count)
                {
                    m_GroupIndex++;
                    index = 0;
                }
            }
            else
            {
                // An empty list still takes one block: its group number, then the label with "нет"
                // spanning the remaining five columns at 19 width units.
                html += "<tr>\n";
                html += print.td((GetGroup(blockIndex) + 1).ToString(), htmlAlignType.center, 0, width) + "\n";
                html += print.td(string.Format("{0}: {1}", s, "нет"), htmlAlignType.left, 5, width * 19) + "\n";
                html += "</tr>\n";
            }

            // PrintModel carries every item emitted so far in this pass, not just this block's
            // item.
            return new PrintResult
            {
                Html = html,
                PrintModel = new Model { RealEstate = m_PrintData },
                ClosingTag = "</table></div>"
            };
        }

        /// <summary>
        /// Builds the id attribute for a group-number cell, for example id="rsid3.1.1" when
        /// rowspan_count is 1, stores it in LastRowSpanId and advances the counter.
        /// </summary>
        string GetRowSpanId()
        {
            var result = string.Empty;
            LastRowSpanId = "\"rsid3.1." + rowspan_count.ToString() + "\"";
            result = @" id=" + LastRowSpanId;
            rowspan_count++;
            return result;
        }

        /// <summary>
        /// GetGroup
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        private int GetGroup(int block)
        {
            // Subtracts each list's block count (its size, at least 1) until the remainder goes
            // negative. With counts 2, 0, 3, 0, 1, block 3 goes 3, 1, 0, -3 and returns 2
            // (Apartments); block 8 or higher returns 5.
            List<BaseDataObservableCollection<RealEstateItemData>> list = new List<BaseDataObservableCollection<RealEstateItemData>> { list1, list2, list3, list4, list5 };
            int i;
            for (i = 0; i < list.Count; i++)
            {
                block -= Math.Max(list[i].Count, 1);
                if (block < 0)
                {
                    return i;
                }
            }
            return i;
        }

        /// <summary>
        /// GetIndexInGroup
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        private int GetIndexInGroup(int block)
        {
            // Walks the lists like GetGroup but returns the remainder just before it would go
            // negative, which is the offset within the list. With counts 2, 0, 3, 0, 1, block 3
            // gives 0 and block 4 gives 1; past the end it returns whatever is left after all five
            // lists.
            List<BaseDataObservableCollection<RealEstateItemData>> list = new List<BaseDataObservableCollection<RealEstateItemData>> { list1, list2, list3, list4, list5 };
            for (int i = 0; i < list.Count; )
            {
                if (block - Math.Max(list[i].Count, 1) < 0)
                {
                    return block;
                }
                block -= Math.Max(list[i++].Count, 1);
            }
            return block;
        }

        /// <summary>
        /// GetHeader
        /// </summary>
        /// <returns></returns>
        public string GetHeader(Print print)
        {
            // Starts each page of the section. If a label row was emitted since the last header,
            // it first settles the pending span with the page-break flag. It then writes the
            // section headings, opens the table and adds the caption row and the column-number
            // row.
            string html = string.Empty;
            html += "<!--header part3.1-->\n";
            if (!IsFirst)
            {
                html += CheckRowSpan(true);
            }

            html += print.div(htmlAlignType.center, print.PaddingPageHeader, print.ClassNameHeaderTable);

            html += "<h3>Раздел 3. Сведения об имуществе";
            html += print.GetContinueSectionTop(Section);
            html += "</h3>\n";

            html += "<h4>3.1. Недвижимое имущество</h4>\n";
            html += print.div();

            html += print.table();
            html += "<tr>\n";

            // These widths match the item rows so the columns line up; superscripts 7 and 8 refer
            // to notes from GetNotes.
            html += print.td("N<br>п/п", htmlAlignType.center, 0, width) + "\n";
            html += print.td("Вид и наименование<br>имущества", htmlAlignType.center, 0, width * 4) + "\n";
            html += print.td("Вид собственности<sup>7</sup>", htmlAlignType.center, 0, width * 4) + "\n";
            html += print.td("Местонахождение<br>(адрес)", htmlAlignType.center, 0, width * 4) + "\n";
            html += print.td("Площадь<br>(кв.м)", htmlAlignType.center, 0, width * 2) + "\n";
            html += print.td("Основания<br>приобретения и<br>источник средств<sup>8</sup>", htmlAlignType.center, 0, width * 5) + "\n";
            html += "</tr>\n";

            html += "<tr>\n";
            html += print.td("1", htmlAlignType.center, 0, width) + "\n";
            html += print.td("2", htmlAlignType.center, 0, width * 4) + "\n";
            html += print.td("3", htmlAlignType.center, 0, width * 4) + "\n";
            html += print.td("4", htmlAlignType.center, 0, width * 4) + "\n";
            html += print.td("5", htmlAlignType.center, 0, width * 2) + "\n";
            html += print.td("6", htmlAlignType.center, 0, width * 5) + "\n";
            html += "</tr>\n";

            // Forces the next item block to repeat its group number and label on the new page.
            if (!IsFirst)
            {
                IsFirst = true;
            }

            return html;
        }

        /// <summary>
        /// Acts once per pending group cell. With flag set, on a page header, it first takes one
        /// off count_row_span, then asks SetRowSpan for markup and clears NeedSetRowSpan.
        /// SetRowSpan returns an empty string, so this adds no markup.
        /// </summary>
        string CheckRowSpan(bool flag = false)
        {
            string result = string.Empty;
            if (NeedSetRowSpan)
            {
                if (flag)
                {
                    --count_row_span;
                }
                result += SetRowSpan(result, LastRowSpanId, count_row_span);
                NeedSetRowSpan = false;
            }
            return result;
        }

        private string SetRowSpan(string s, string id, int c)
        {
            return string.Empty;
        }

        /// <summary>
        /// GetFooter
        /// </summary>
        /// <returns></returns>
        public string GetFooter(Print print)
        {
            // Ends the page with the table and div calls that mirror GetHeader, followed by a
            // marker comment.
            string html = string.Empty;
            html += print.table(false);
            html += print.div();
            html += "<!--footer part3.1-->\n";
            return html;
        }

        /// <summary>
        /// Back
        /// </summary>
        public void Back(Print print)
        {
            // Steps the print position back one block by restarting the pass and replaying blocks
            // from the checkpoint. For example, blockIndex 5 with checkpoint 0 gives count 4,
            // replays blocks 0 to 3 and leaves blockIndex at 4. rowspan_count and NeedSetRowSpan
            // survive the restart.
            var needSetRowSpan = this.NeedSetRowSpan;
            NeedSetRowSpan = false;
            var copy_rowspan_count = rowspan_count;
            var count = blockIndex - 1;
            // First clears m_PrintData and the counters; the replay refills them from the
            // checkpoint block onward.
            First(print);
            rowspan_count = copy_rowspan_count;
            index = m_PrevIndex;
            blockIndex = m_PrevBlockIndex;
            while (blockIndex < count)
            {
                // Each replayed GetBlock re-adds its item to m_PrintData and advances index; its
                // HTML is thrown away.
                GetBlock(print);
                blockIndex++;
            }

            // The position reached becomes the checkpoint for the next Back.
            m_PrevBlockIndex = blockIndex;
            m_PrevIndex = index;
            // The next block printed starts with its group label row again.
            IsFirst = true;
            count_row_span = 1;
            NeedSetRowSpan = needSetRowSpan;
        }

        public bool IsTable()
        {
            return true;
        }

        /// <summary>
        /// Clears the Back checkpoint so the next Back replays from block 0.
        /// </summary>
        public void ResetCounters()
        {
            m_PrevBlockIndex = 0;
            m_PrevIndex = 0;
        }

        public SectionType Section
        {
            get { return SectionType.Section3; }
        }

        /// <summary>
        /// Returns the items collected in the current pass, wrapped in one model object.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print print)
        {
            return new BaseData[] { new Model { RealEstate = m_PrintData } };
        }

        public void ResetPrintData()
        {
            // Drops the collected items without touching any position counter.
            m_PrintData = new Part3_1Data();
        }

        /// <summary>
        /// GetNotes
        /// </summary>
        /// <returns>Notes</returns>
        public Note[] GetNotes()
        {
            // Footnotes 7 and 8 match the superscripts in the column captions, and 9 matches the
            // lands label.
            return new[]{
                new Note { Number = 7 , Message = "Указывается вид собственности (индивидуальная, долевая, общая); для совместной собственности указываются иные лица (Ф.И.О. или наименование), в собственности которых находится имущество; для долевой собственности указывается доля лица, сведения об имуществе которого представляются."},
                new Note { Number = 8 , Message = "Указываются наименование и реквизиты документа, являющегося законным основанием для возникновения права собственности, а также в случаях, предусмотренных частью 1 статьи 4 Федерального закона от 7 мая 2013 г. N 79-ФЗ \"О запрете отдельным категориям лиц открывать и иметь счета (вклады), хранить наличные денежные средства и ценности в иностранных банках, расположенных за пределами территории Российской Федерации, владеть и (или) пользоваться иностранными финансовыми инструментами\", источник получения средств, за счет которых приобретено имущество."},
                new Note { Number = 9 , Message = "Указывается вид земельного участка (пая, доли): под индивидуальное жилищное строительство, дачный, садовый, приусадебный, огородный и другие." }, 
        };
        }
        public bool IsSignature
        {
            get { return false; }
        }
        #endregion

        #region Help

        MethodsWindows.Part31MethodWindow HelpWindow { get; set; }

        /// <summary>
        /// Команда вызова окна помощи
        /// </summary>
        /// <param name="paremeter"></param>
        public override void OnOpenHelpCommand(object paremeter)
        {
            // Opens at most one help window at a time; the Closed handler clears the reference so
            // the next command opens a fresh one.
            if (HelpWindow == null)
            {
                HelpWindow = new MethodsWindows.Part31MethodWindow();
                HelpWindow.Closed += Help_Closed;
                HelpWindow.Show();
            }
        }

        void Help_Closed(object sender, EventArgs e)
        {
            HelpWindow = null;
        }
        #endregion

        #region IGetModifed

        public override bool IsModifed
        {
            get
            {
                // Reports a change if the base flag or any existing list collection is modified; a
                // null collection counts as unmodified.
                if (base.IsModifed == false)
                {
                    if (workViewModelCollectionLands == null || this.workViewModelCollectionLands.IsModifed == false)
                    {
                        if (workViewModelCollectionCottages == null || this.workViewModelCollectionCottages.IsModifed == false)
                        {
                            if (workViewModelCollectionApartments == null || this.workViewModelCollectionApartments.IsModifed == false)
                            {
                                if (workViewModelCollectionGarages == null || this.workViewModelCollectionGarages.IsModifed == false)
                                {
                                    if (workViewModelCollectionOther == null || this.workViewModelCollectionOther.IsModifed == false)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            set
            {
                // Pushes the same value to the base and to every collection that exists, so one
                // assignment sets or clears the flags for the whole section.
                base.IsModifed = value;

                if (workViewModelCollectionLands != null)
                    this.workViewModelCollectionLands.IsModifed = value;
                if (workViewModelCollectionCottages != null)
                    this.workViewModelCollectionCottages.IsModifed = value;
                if (workViewModelCollectionApartments != null)
                    this.workViewModelCollectionApartments.IsModifed = value;
                if (workViewModelCollectionGarages != null)
                    this.workViewModelCollectionGarages.IsModifed = value;
                if (workViewModelCollectionOther != null)
                    this.workViewModelCollectionOther.IsModifed = value;
            }
        }
        #endregion
    }
}

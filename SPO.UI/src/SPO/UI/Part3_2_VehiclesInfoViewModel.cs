/*
 * Backs the vehicles page of section 3.2. It lets the user edit seven vehicle categories and
 * renders those categories as an HTML table for printing. For editing, Initialize wraps each
 * category list of Item in a collection view model with its own add command. A refresh handler per
 * category re-announces whether that category has rows to show. For printing, the printer calls
 * First, then GetBlock/Next until Eof, with GetHeader/GetFooter around page breaks and Back to
 * step one block back. Every row is a "block" in one flat index running across all seven
 * categories, and GetGroup/GetIndexInGroup map that flat index back to a category and a row
 * position.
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
    /// Each category is an entry in Item, so the view model repeats the same collection, command,
    /// refresh handler and properties seven times. When adding a category, extend Initialize,
    /// CopyVechicleDataHandler, IsModifed, the print lists and the switch in GetBlock together.
    /// </summary>
    public class Part3_2_VehiclesInfoViewModel : ViewModelBasePart<Part3_2Data>, IPrint
    {
        const string no = "нет";
        #region Fields

        /// <summary>
        /// Header shown above the page. It is built once in the constructor and is not rebuilt when
        /// the data is copied.
        /// </summary>
        readonly CommonHeaderViewModel sharedHeaderViewModel;

     
        /// <summary>
        /// Editable rows for passenger cars. It is recreated by each Initialize call, so other code
        /// must read it through the field at the time of use and not hold on to an old instance.
        /// </summary>
        WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel> workViewModelCollectionCars = null;

        WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel> workViewModelCollectionTrucks = null;

        WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel> workViewModelCollectionBikes = null;

        WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel> workViewModelCollectionAgricultural = null;

        WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel> workViewModelCollectionWaterTransport = null;

        WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel> workViewModelCollectionAirTransport = null;

        WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel> workViewModelCollectionOther = null;

     
        /// <summary>
        /// Bound through AddCarsCommand. Each Initialize call replaces it with a new command tied
        /// to the new collection's OnAdd, which is why the view has to be told about the change.
        /// </summary>
        RelayCommand addCarsCommand = null;

        RelayCommand addTrucksCommand = null;

        RelayCommand addBikesCommand = null;

        RelayCommand addAgriculturalCommand = null;

        RelayCommand addWaterTransportCommand = null;

        RelayCommand addAirTransportCommand = null;

        RelayCommand addOtherCommand = null;

        /// <summary>
        /// Width unit for one table column: one twentieth of the page width. The four columns use
        /// 1, 7, 6 and 6 units, which add up to 20.
        /// </summary>
        int width;
    
        /// <summary>
        /// Position within the current category of the next vehicle row to print. It is reset to 0
        /// when a category's last row is printed.
        /// </summary>
        int index = 0;

        /// <summary>
        /// Counts categories whose printing has finished: it goes up after an empty category's row
        /// or after a category's last vehicle row.
        /// </summary>
        int blockIdx = 0;
        /// <summary>
        /// Flat block number across all categories. For example, with 2 cars and 1 motorcycle,
        /// blocks 0–1 are cars, block 2 is the empty trucks row and block 3 is the motorcycle.
        /// </summary>
        int blockIndex = 0;
        /// <summary>
        /// Checkpoint for Back: block number and row index from which printing state can be rebuilt
        /// by replaying blocks.
        /// </summary>
        int m_PrevBlockIndex = 0;
        int m_PrevIndex = 0;
        /// <summary>
        /// Total number of blocks. Each category counts its vehicle count, or 1 when empty, so
        /// after First it is at least 7.
        /// </summary>
        int blockCount = 0;
        /// <summary>
        /// When true, the next vehicle row repeats the category title row with a rowspan number
        /// cell. GetHeader sets it at page breaks, so a category split across pages gets its title
        /// again.
        /// </summary>
        bool IsFirst = false;
        /// <summary>
        /// Set while a category title cell is open and its rowspan may still need adjusting at the
        /// next page break or next title.
        /// </summary>
        bool NeedSetRowSpan = false;
        /// <summary>
        /// Sequence number for the id of the next rowspan cell. Back keeps it across its call to
        /// First, so ids keep growing and are not reused.
        /// </summary>
        int rowspan_count = 1;
        string LastRowSpanId = string.Empty;
        /// <summary>
        /// Counts vehicle rows printed since First or Back, starting at 1. CheckRowSpan hands it to
        /// SetRowSpan.
        /// </summary>
        int count_row_span = 1;

        #endregion Fields

        #region .ctor

        /// <summary>
        /// Builds one collection per category over the matching list in Item. Each collection gets
        /// a parameter carrying its header text and vehicle class, passed as both parameter
        /// arguments. It also creates the add command and subscribes the refresh handler. It must
        /// run after Item is available and runs again whenever the data is copied in.
        /// </summary>
        private void Initialize()
        {
            // The parameter pairs the UI header with the CarItemCls value for this category,
            // presumably so new rows get the right class.
            var parameterCars = new VehiclesItemDataViewModelParameter(HeaderCars, CarItemCls.ClsCars);

            workViewModelCollectionCars
                = new WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel>(
                    Item.Cars, parameterCars, parameterCars);
            addCarsCommand = new RelayCommand(workViewModelCollectionCars.OnAdd);
            // Without this handler, IsShowViewItemsCars would not be re-evaluated when rows are
            // added or removed.
            workViewModelCollectionCars.OnRefresh += OnRefreshWorkViewModelCollectionCars;

            var parameterTrucks = new VehiclesItemDataViewModelParameter(HeaderTrucks, CarItemCls.ClsTrucks);

            workViewModelCollectionTrucks 
                = new WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel>(
                    Item.Trucks, parameterTrucks, parameterTrucks);
            addTrucksCommand = new RelayCommand(workViewModelCollectionTrucks.OnAdd);
            workViewModelCollectionTrucks.OnRefresh += OnRefreshWorkViewModelCollectionTrucks;
            



            var parameterBikes = new VehiclesItemDataViewModelParameter(HeaderBikes, CarItemCls.ClsBikes);

            workViewModelCollectionBikes
                = new WorkViewModelCollection
                    <CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel>(
                      Item.Bikes, parameterBikes, parameterBikes);
            addBikesCommand = new RelayCommand(workViewModelCollectionBikes.OnAdd);
            workViewModelCollectionBikes.OnRefresh += OnRefreshWorkViewModelCollectionBikes;


            var parameterAgricultural = new VehiclesItemDataViewModelParameter(HeaderAgricultural, CarItemCls.ClsAgricultural);

            workViewModelCollectionAgricultural
                = new WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel>(
                    Item.Agricultural, parameterAgricultural, parameterAgricultural);
            addAgriculturalCommand = new RelayCommand(workViewModelCollectionAgricultural.OnAdd);
            workViewModelCollectionAgricultural.OnRefresh += OnRefreshWorkViewModelCollectionAgricultural;


            var parameterWaterTransport = new VehiclesItemDataViewModelParameter(HeaderWaterTransport, CarItemCls.ClsWaterTransport);

            workViewModelCollectionWaterTransport
                = new WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel>(
                    Item.WaterTransport, parameterWaterTransport, parameterWaterTransport);
            addWaterTransportCommand = new RelayCommand(workViewModelCollectionWaterTransport.OnAdd);
            workViewModelCollectionWaterTransport.OnRefresh += OnRefreshWorkViewModelCollectionWaterTransport;



            var parameterAirTransport = new VehiclesItemDataViewModelParameter(HeaderAirTransport, CarItemCls.ClsAirTransport);

            workViewModelCollectionAirTransport
                = new WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel>(
                    Item.AirTransport, parameterAirTransport, parameterAirTransport);
            addAirTransportCommand = new RelayCommand(workViewModelCollectionAirTransport.OnAdd);
            workViewModelCollectionAirTransport.OnRefresh += OnRefreshWorkViewModelCollectionAirTransport;


            var parameterOther = new VehiclesItemDataViewModelParameter(HeaderOther, CarItemCls.ClsOther);

            workViewModelCollectionOther
                = new WorkViewModelCollection<CarItemData, VehiclesItemDataViewModel, ItemVehiclesItemDataViewModel>(
                    Item.Other, parameterOther, parameterOther);
            addOtherCommand = new RelayCommand(workViewModelCollectionOther.OnAdd);
            workViewModelCollectionOther.OnRefresh += OnRefreshWorkViewModelCollectionOther;
        }
        
        /// <summary>
        /// Initializes new instance of Part3_2_VehiclesInfoViewModel class.
        /// </summary>
        public Part3_2_VehiclesInfoViewModel(string title, Action<bool> goback, Action<bool> goforward)
            : base(title, goback, goforward)
        {
            // The base constructor has already received these delegates when these checks run.
            // goforward is checked before goback, so when both are null the exception names
            // goforward.
            if (goforward == null)
            {
                throw new ArgumentNullException("Part3_2_VehiclesInfoViewModel.goforward");
            }

            if (goback == null)
            {
                throw new ArgumentNullException("Part3_2_VehiclesInfoViewModel.goback");
            }

            sharedHeaderViewModel = new CommonHeaderViewModel("Раздел 3.2 Транспортные средства");
            // This page hides the header's help button. Help opens through OnOpenHelpCommand
            // instead.
            sharedHeaderViewModel.IsVisibleHelpButton = false;
            HeaderContent = sharedHeaderViewModel;

            // Runs after the base constructor, which is expected to have made Item available for
            // the category lists.
            Initialize();
        }

        /// <summary>
        /// Rebuilds all seven collections over the current Item after the vehicle data is copied,
        /// then tells the view that the commands and lists have changed, and revalidates.
        /// </summary>
        public void CopyVechicleDataHandler(Object sender, CopyEventVehiclesDataArg args)
        {
            // Initialize swaps in new collections and commands. Bindings keep showing the old
            // objects until each property name below is raised.
            Initialize();
            NotifyPropertyChanged("AddCarsCommand");
            NotifyPropertyChanged("AddTrucksCommand");
            NotifyPropertyChanged("AddBikesCommand");
            NotifyPropertyChanged("AddAgriculturalCommand");
            NotifyPropertyChanged("AddWaterTransportCommand");
            NotifyPropertyChanged("AddAirTransportCommand");
            NotifyPropertyChanged("AddOtherCommand");

            // The row source and its visibility flag are raised as a pair because the flag is
            // computed from the new source.
            NotifyPropertyChanged("SourceViewItemCollectionCars");
            NotifyPropertyChanged("IsShowViewItemsCars");

            NotifyPropertyChanged("SourceViewItemCollectionTrucks");
            NotifyPropertyChanged("IsShowViewItemsTrucks");

            NotifyPropertyChanged("SourceViewItemCollectionBikes");
            NotifyPropertyChanged("IsShowViewItemsBikes");

            NotifyPropertyChanged("SourceViewItemCollectionAgricultural");
            NotifyPropertyChanged("IsShowViewItemsAgricultural");

            NotifyPropertyChanged("SourceViewItemCollectionWaterTransport");
            NotifyPropertyChanged("IsShowViewItemsWaterTransport");

            NotifyPropertyChanged("SourceViewItemCollectionAirTransport");
            NotifyPropertyChanged("IsShowViewItemsAirTransport");

            NotifyPropertyChanged("SourceViewItemCollectionOther");
            NotifyPropertyChanged("IsShowViewItemsOther");
            // Revalidates the page against the newly copied data.
            Validate();
        }

        #endregion .ctor

        #region ViewModelBasePart implementation

        /// <summary>
        /// Factory method for UnitedDataItem properties.
        /// </summary>
        public override Part3_2Data CreateFactoryDataItem()
        {
            // Hands back the vehicles object held by the global model. It is also what the print
            // lists list1..list7 read from.
            return Globals.ModelInstance.VehiclesData;
        }

        /// <summary>
        /// Fixed Russian captions for the add button and the three editor columns.
        /// </summary>
        public string HeaderButtonAdd
        {
            get
            {
                return "Добавить";
            }
        }

        public string HeaderColumn1
        {
            get
            {
                return "Вид, марка, модель ТС, год изготовления";
            }
        }

        public string HeaderColumn2
        {
            get
            {
                return "Вид собственности";
            }
        }

        public string HeaderColumn3
        {
            get
            {
                return "Место регистрации";
            }
        }

        /// <summary>
        /// Raised by the cars collection when its rows change, so the view can show or hide the
        /// cars list.
        /// </summary>
        void OnRefreshWorkViewModelCollectionCars(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsCars");
        }

        public IEnumerable<ItemVehiclesItemDataViewModel> SourceViewItemCollectionCars
        {
            get
            {
                // Exposes the collection's row view models directly. After Initialize this points
                // at a different collection.
                return workViewModelCollectionCars.RowsViewModelCollection;
            }
        }

        public bool IsShowViewItemsCars
        {
            get
            {
                // Enumerates the rows each time it is read. It is true when at least one row
                // exists, so an empty category hides its list.
                return SourceViewItemCollectionCars.Count() > 0;
            }
        }

        public ICommand AddCarsCommand
        {
            get
            {
                return addCarsCommand;
            }
        }

        /// <summary>
        /// Also passed to the category's parameter in Initialize, so it labels the editor section.
        /// </summary>
        public string HeaderCars
        {
            get
            {
                return "Автомобили легковые";
            }
        }

        void OnRefreshWorkViewModelCollectionTrucks(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsTrucks");
        }

        public IEnumerable<ItemVehiclesItemDataViewModel> SourceViewItemCollectionTrucks
        {
            get
            {
                return workViewModelCollectionTrucks.RowsViewModelCollection;
            }
        }

        public bool IsShowViewItemsTrucks
        {
            get
            {
                return SourceViewItemCollectionTrucks.Count() > 0;
            }
        }

        public ICommand AddTrucksCommand
        {
            get
            {
                return addTrucksCommand;
            }
        }

        public string HeaderTrucks
        {
            get
            {
                return "Автомобили грузовые";
            }
        }


        void OnRefreshWorkViewModelCollectionBikes(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsBikes");
        }

        public IEnumerable<ItemVehiclesItemDataViewModel> SourceViewItemCollectionBikes
        {
            get
            {
                return workViewModelCollectionBikes.RowsViewModelCollection;
            }
        }

        public bool IsShowViewItemsBikes
        {
            get
            {
                return SourceViewItemCollectionBikes.Count() > 0;
            }
        }

        public ICommand AddBikesCommand
        {
            get
            {
                return addBikesCommand;
            }
        }

        public string HeaderBikes
        {
            get
            {
                return "Мототранспортные средства";
            }
        }




        void OnRefreshWorkViewModelCollectionAgricultural(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsAgricultural");
        }

        public IEnumerable<ItemVehiclesItemDataViewModel> SourceViewItemCollectionAgricultural
        {
            get
            {
                return workViewModelCollectionAgricultural.RowsViewModelCollection;
            }
        }

        public bool IsShowViewItemsAgricultural
        {
            get
            {
                return SourceViewItemCollectionAgricultural.Count() > 0;
            }
        }

        public ICommand AddAgriculturalCommand
        {
            get
            {
                return addAgriculturalCommand;
            }
        }

        public string HeaderAgricultural
        {
            get
            {
                return "Сельскохозяйственная техника";
            }
        }


        void OnRefreshWorkViewModelCollectionWaterTransport(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsWaterTransport");
        }

        public IEnumerable<ItemVehiclesItemDataViewModel> SourceViewItemCollectionWaterTransport
        {
            get
            {
                return workViewModelCollectionWaterTransport.RowsViewModelCollection;
            }
        }

        public bool IsShowViewItemsWaterTransport
        {
            get
            {
                return SourceViewItemCollectionWaterTransport.Count() > 0;
            }
        }

        public ICommand AddWaterTransportCommand
        {
            get
            {
                return addWaterTransportCommand;
            }
        }

        public string HeaderWaterTransport
        {
            get
            {
                return "Водный транспорт";
            }
        }



        void OnRefreshWorkViewModelCollectionAirTransport(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsAirTransport");
        }

        public IEnumerable<ItemVehiclesItemDataViewModel> SourceViewItemCollectionAirTransport
        {
            get
            {
                return workViewModelCollectionAirTransport.RowsViewModelCollection;
            }
        }

        public bool IsShowViewItemsAirTransport
        {
            get
            {
                return SourceViewItemCollectionAirTransport.Count() > 0;
            }
        }

        public ICommand AddAirTransportCommand
        {
            get
            {
                return addAirTransportCommand;
            }
        }

        public string HeaderAirTransport
        {
            get
            {
                return "Воздушный транспорт";
            }
        }



        void OnRefreshWorkViewModelCollectionOther(object sender, EventArgs e)
        {
            NotifyPropertyChanged("IsShowViewItemsOther");
        }

        public IEnumerable<ItemVehiclesItemDataViewModel> SourceViewItemCollectionOther
        {
            get
            {
                return workViewModelCollectionOther.RowsViewModelCollection;
            }
        }

        public bool IsShowViewItemsOther
        {
            get
            {
                return SourceViewItemCollectionOther.Count() > 0;
            }
        }

        public ICommand AddOtherCommand
        {
            get
            {
                return addOtherCommand;
            }
        }

        public string HeaderOther
        {
            get
            {
                return "Иные транспортные средства";
            }
        }
       
        #endregion

        #region IPrint implementation

        /// <summary>
        /// The printing lists read the global model on every access, so printing shows its current
        /// contents. The order list1..list7 sets both category numbering and print order.
        /// </summary>
        BaseDataObservableCollection<CarItemData> list1
        {
            get { return Globals.ModelInstance.VehiclesData.Cars; }
        }

        BaseDataObservableCollection<CarItemData> list2
        {
            get { return Globals.ModelInstance.VehiclesData.Trucks; }
        }

        BaseDataObservableCollection<CarItemData> list3
        {
            get { return Globals.ModelInstance.VehiclesData.Bikes; }
        }

        BaseDataObservableCollection<CarItemData> list4
        {
            get { return Globals.ModelInstance.VehiclesData.Agricultural; }
        }

        BaseDataObservableCollection<CarItemData> list5
        {
            get { return Globals.ModelInstance.VehiclesData.WaterTransport; }
        }

        BaseDataObservableCollection<CarItemData> list6
        {
            get { return Globals.ModelInstance.VehiclesData.AirTransport; }
        }

        BaseDataObservableCollection<CarItemData> list7
        {
            get { return Globals.ModelInstance.VehiclesData.Other; }
        }

        /// <summary>
        /// Vehicles already emitted during the current print run, grouped by their own Class. It is
        /// sent with every block and by GetPrintData.
        /// </summary>
        Part3_2Data m_PrintData = new Part3_2Data();

        /// <summary>
        /// Resets the print run: computes the column width and block total, starts a fresh
        /// print-data collection, and puts the cursor on block 0. GetBlock calls it for block 0 and
        /// Back calls it before replaying.
        /// </summary>
        public void First(Print print)
        {
            // Integer division. For example, a page width of 1000 gives a unit of 50, so the
            // columns are 50, 350, 300 and 300 wide.
            width = print.page_width / 20;

            List<BaseDataObservableCollection<CarItemData>> list = new List<BaseDataObservableCollection<CarItemData>>
            {
                list1,
                list2,
                list3,
                list4,
                list5,
                list6,
                list7
            };

            // An empty category still takes one block for its "нет" row. For example, counts
            // 2,0,1,0,0,0,0 give 2+1+1+1+1+1+1 = 8 blocks.
            blockCount = 0;
            m_PrintData = new Part3_2Data();
            foreach (var item in list)
            {
                if (item.Count > 0)
                {
                    blockCount += item.Count;
                }
                else
                {
                    blockCount++;
                }
            }

            blockIndex = 0;
            blockIdx = 0;
            index = 0;

            // The first row printed starts with a category title row.
            IsFirst = true;
            rowspan_count = 1;
            count_row_span = 1;
        }

        /// <summary>
        /// blockCount is only set by First, so this result means something only after First has
        /// run, directly or through GetBlock at block 0.
        /// </summary>
        public bool Eof()
        {
            return blockIndex >= blockCount;
        }

        /// <summary>
        /// Advances to the next block only. The row position inside a category is updated by
        /// GetBlockN.
        /// </summary>
        public void Next()
        {
            blockIndex++;
        }


        /// <summary>
        /// Renders the current block as one or two table rows. GetGroup picks the category and
        /// GetBlockN builds the HTML.
        /// </summary>
        public PrintResult GetBlock(Print print)
        {
            PrintResult res = null;

             // Starting at block 0 always restarts the run, so print data and counters from an
             // earlier run are cleared.
             if (blockIndex == 0)
             {
                 First(print);
             }

            // A block number at or past blockCount gives group 7, which matches no case, so the
            // result is null.
            switch (GetGroup(blockIndex))
            {
                case 0:
                    //транспортные средства
                    //автомобили легковые

                    res = GetBlockN(print, list1, "Автомобили легковые");
                    break;

                case 1:
                    //транспортные средства
                    //грузовых автомобилей

                    res = GetBlockN(print, list2, "Автомобили грузовые");
                    break;

                case 2:
                    //мототранспортные средства

                    res = GetBlockN(print, list3, "Мототранспортные средства");
                    break;

                case 3:
                    //сельскохозяйственная техника

                    res = GetBlockN(print, list4, "Сельскохозяйственная техника");
                    break;

                case 4:
                    //водный транспорт

                    res = GetBlockN(print, list5, "Водный транспорт");
                    break;

                case 5:
                    //воздушный транспорт

                    res = GetBlockN(print, list6, "Воздушный транспорт");
                    break;

                case 6:
                    // иные транспортные средства

                    res = GetBlockN(print, list7, "Иные транспортные средства");
                    break;
            }

            return res;
        }

        /// <summary>
        /// Maps a flat block number to a category index by subtracting each category's block count,
        /// with a minimum of 1, until the remainder goes negative. With counts 2,0,1: block 2 →
        /// 2−2=0, 0−1=−1 → group 1 (trucks); block 3 → group 2.
        /// </summary>
        int GetGroup(int block)
        {
            List<BaseDataObservableCollection<CarItemData>> list = new List<BaseDataObservableCollection<CarItemData>>
            {
                list1,
                list2,
                list3,
                list4,
                list5,
                list6,
                list7
            };

            int i = 0;
            for (; i < list.Count; ++i)
            {
                block -= Math.Max(list[i].Count, 1);

                if (block < 0)
                {
                    return i;
                }
            }

            // Reached only when the block lies past all seven categories, so the result is 7.
            return i;
        }

        /// <summary>
        /// Same walk as GetGroup, but returns the remainder before it goes negative, which is the
        /// row's position inside its category. With counts 2,0,1: block 1 → 1; block 3 → 3−2−1 = 0.
        /// </summary>
        int GetIndexInGroup(int block)
        {

            List<BaseDataObservableCollection<CarItemData>> list = new List<BaseDataObservableCollection<CarItemData>>
            {
                list1,
                list2,
                list3,
                list4,
                list5,
                list6,
                list7
            };

            int i = 0;
            while (i < list.Count)
            {
                if (block - Math.Max(list[i].Count, 1) < 0)
                {
                    return block;
                }
                block -= Math.Max(list[i++].Count, 1);
            }

            // Past the last category, this returns whatever is left after all subtractions.
            return block;
        }


        /// <summary>
        /// Emits one block for category list s. A non-empty list gives one vehicle row, preceded by
        /// a title row when needed. An empty list gives one row with the category number and
        /// "&lt;name&gt;: нет". The vehicle is also recorded in m_PrintData.
        /// </summary>
        PrintResult GetBlockN(Print print, BaseDataObservableCollection<CarItemData> list, string s)
        {
            string html = string.Empty;
            string str = s;

            CarItemData vehicle = null;
            CarItemData compareItem = null;

            if (list.Count > 0)
            {
                // Reads the vehicle at the running index field, which sequential GetBlock calls
                // keep in step with the flat block number. The index is recomputed from blockIndex
                // only afterwards, for numbering.
                vehicle = list[index];
                compareItem = vehicle;

                // The vehicle goes into the print-data list chosen by its own Class, not by the
                // list it was read from. ClsUnknown is filed under Other.
                switch (compareItem.Class)
                {
                    case CarItemCls.ClsCars:
                        m_PrintData.Cars.Add(compareItem);
                        break;
                    case CarItemCls.ClsTrucks:
                        m_PrintData.Trucks.Add(compareItem);
                        break;

                    case CarItemCls.ClsBikes:
                        m_PrintData.Bikes.Add(compareItem);
                        break;
                    case CarItemCls.ClsAgricultural:
                        m_PrintData.Agricultural.Add(compareItem);
                        break;

                    case CarItemCls.ClsWaterTransport:
                        m_PrintData.WaterTransport.Add(compareItem);
                        break;
                    case CarItemCls.ClsAirTransport:
                        m_PrintData.AirTransport.Add(compareItem);
                        break;

                    case CarItemCls.ClsUnknown:
                    case CarItemCls.ClsOther:
                        m_PrintData.Other.Add(compareItem);
                        break;
                }

                //в первом блоке задаем индекс с учетом предыдущих блоков
                index = GetIndexInGroup(blockIndex);

                // One-based item number within the category, e.g. index 0 prints "1) ".
                string s0 = (index + 1) + ") ";

                // A title row is needed at the start of every category and after each page header,
                // where IsFirst is true again.
                if (IsFirst || index == 0)
                {
                    IsFirst = false;
                    // Closes out the previous title cell's rowspan state. SetRowSpan returns an
                    // empty string, so this adds no HTML and only clears NeedSetRowSpan.
                    html += CheckRowSpan(false);

                    html += "<tr>\n";
                    // The number cell spans the title row plus the rows still to print in this
                    // category. For example, 3 vehicles from index 0 give rowspan 4; resuming at
                    // index 1 after a page break gives 3.
                    html += "<td" + GetRowSpanId() + " rowspan=\"" + ((list.Count + 1) - index)
                         + "\" align=\"center\" style=\"" + htmlConst.CellBorderBlack()
                         + "\">" + (GetGroup(blockIndex) + 1) + "</td>\n";

                    // The category name spans the other three columns with a trailing colon.
                    html += string.Format("<td colspan=\"3\" align=\"left\">{0}:</td>\n", s);
                    NeedSetRowSpan = true;
                }

                html += "<tr>\n";

                // Column 2 holds the numbered vehicle description, column 3 the ownership type and
                // column 4 the registration place, with widths matching the header cells.
                str = s0 + vehicle.GetCarDesc();
                html += print.td(str, htmlAlignType.left, 0, width * 7) + "\n";

                str = vehicle.GetTOP();
                html += print.td(str, htmlAlignType.left, 0, width * 6) + "\n";

                str = vehicle.Vehicle.Registration;
                html += print.td(str, htmlAlignType.left, 0, width * 6) + "\n";

                html += "</tr>\n";

                // Moves the running index to the next vehicle. Reaching the list's count means the
                // category is done, so the index goes back to 0 for the next non-empty category.
                ++index;
                ++count_row_span;

                if (index == list.Count)
                {
                    ++blockIdx;
                    index = 0;
                }
            }
            else
            {
                // The empty-category row: category number in the 1-unit column, then a 19-unit
                // cell spanning three columns.
                html += "<tr>\n";
                html += print.td(((GetGroup(blockIndex) + 1).ToString()),
                                 htmlAlignType.center, 0, width) + "\n";
                html += print.td(string.Format("{0}: нет", s),
                                 htmlAlignType.left, 3, width * 19) + "\n";
                html += "</tr>\n";
                ++blockIdx;
            }

            // Each block carries the print data gathered so far and the closing tag that ends the
            // open table and div if the page breaks here.
            return new PrintResult
                                {
                                    Html = html,
                                    PrintModel = new Model { VehiclesData = m_PrintData },
                                    ClosingTag = "</table></div>" 
                                };
        }


        /// <summary>
        /// Builds the id attribute for a rowspan cell, e.g. rowspan_count 1 gives id="rsid3.2.1"
        /// and moves the counter to 2. The quoted id is kept in LastRowSpanId.
        /// </summary>
        string GetRowSpanId()
        {
            string res = string.Empty;
            LastRowSpanId = "\"rsid3.2." + rowspan_count.ToString() + "\"";
            res = " id=" + LastRowSpanId;
            ++rowspan_count;
            return res;
        }


        /// <summary>
        /// Opens a page: section headings, then a table with column captions and a row of column
        /// numbers. It is called at page starts, including continuations.
        /// </summary>
        public string GetHeader(Print print)
        {
            string html = string.Empty;
            html += "<!--header part3.2-->\n";
            
            // IsFirst is false once rows have been printed on the previous page. In that case the
            // open title cell is settled first, with one fewer row counted.
            if (!IsFirst)
            {
                html += CheckRowSpan(true);
            }

            html += print.div(htmlAlignType.center, print.PaddingPageHeader, print.ClassNameHeaderTable);

            html += "<h3>Раздел 3. Сведения об имуществе";
            // The printer adds a continuation marker to the section title on pages after the
            // first.
            html += print.GetContinueSectionTop(Section, print.SectionCount, "Countinue");
            html += "</h3>\n";

            html += "<h4>3.2. Транспортные средства</h4>\n";
            html += print.div();
            html += print.table(true, true, "100%");
            html += "<tr>\n";

            html += print.td("N<br>п/п", htmlAlignType.center, 0, width) + "\n";
            html += print.td("Вид, марка, модель транспортного<br>средства, год изготовления",
                             htmlAlignType.center, 0, width * 7) + "\n";
            // Superscript 10 points at the footnote returned by GetNotes.
            html += print.td("Вид собственности<sup>10</sup>",
                             htmlAlignType.center, 0, width * 6) + "\n";
            html += print.td("Место регистрации",
                             htmlAlignType.center, 0, width * 6) + "\n";
            html += "</tr>\n";

            html += "<tr>\n";
            html += print.td("1", htmlAlignType.center, 0, width) + "\n";
            html += print.td("2", htmlAlignType.center, 0, width * 7) + "\n";
            html += print.td("3", htmlAlignType.center, 0, width * 6) + "\n";
            html += print.td("4", htmlAlignType.center, 0, width * 6) + "\n";
            html += "</tr>\n";

            // Forces the next vehicle row to repeat its category title on the new page.
            if (!IsFirst)
            {
                IsFirst = true;
            }

            return html;
        }

        /// <summary>
        /// If a title cell is waiting, appends SetRowSpan's output for it and clears the wait. A
        /// true flag means a page break, where the count is reduced by one first.
        /// </summary>
        private string CheckRowSpan(bool flag)
        {
            string res = string.Empty;

            if (NeedSetRowSpan)
            {
                if (flag)
                {
                    --count_row_span;
                }
                res += SetRowSpan(res, LastRowSpanId, count_row_span);
                NeedSetRowSpan = false;
            }

            return res;
        }

        /// <summary>
        /// Returns an empty string for every input, so rowspan values come only from the count
        /// written when the title cell is created.
        /// </summary>
        string SetRowSpan(string s, string id, int c)
        {
            return string.Empty;
        }

        /// <summary>
        /// Closes the table and the header's div opened in GetHeader.
        /// </summary>
        public string GetFooter(Print print)
        {
            string html = string.Empty;

            html += print.table(false);

            html += print.div();
            html += "<!--footer part3.2-->\n";
            
            return html;
        }

        /// <summary>
        /// Steps the print run back by one block. It resets with First and then replays GetBlock
        /// from the saved checkpoint, discarding the HTML. This rebuilds the row index and print
        /// data, then saves a new checkpoint.
        /// </summary>
        public void Back(Print print)
        {
            // First does not touch NeedSetRowSpan and replayed title rows would change it, so it
            // is saved here and restored at the end.
            bool needsetrowspan = NeedSetRowSpan;
            NeedSetRowSpan = false;

            // Kept so First's reset of the id counter does not make later ids repeat earlier ones.
            int r = rowspan_count;
            // Target block. For example, with blockIndex 5 and checkpoint 2, blocks 2 and 3 are
            // replayed and blockIndex ends at 4, so the next GetBlock renders block 4 again.
            int n = blockIndex - 1;

            // Also empties m_PrintData, so afterwards it holds only the vehicles from replayed
            // blocks.
            First(print);

            rowspan_count = r;
            index = m_PrevIndex;
            blockIndex = m_PrevBlockIndex;

            while (blockIndex < n)
            {
                GetBlock(print);
                blockIndex++;
            }

            // The new checkpoint lets the next Back replay from here instead of from block 0.
            m_PrevBlockIndex = blockIndex;
            m_PrevIndex = index;

            // The block printed next starts with a title row, and the row counter starts over.
            IsFirst = true;
            count_row_span = 1;

            NeedSetRowSpan = needsetrowspan;
        }

        /// <summary>
        /// Marks this section as printed in table form.
        /// </summary>
        public bool IsTable()
        {
            return true;
        }

        /// <summary>
        /// Clears the Back checkpoint so replays start from block 0. This belongs before a new
        /// print run.
        /// </summary>
        public void ResetCounters()
        {
            m_PrevBlockIndex = 0;
            m_PrevIndex = 0;
        }

        public SectionType Section
        {
            get { return SectionType.Part3_2; }
        }

        /// <summary>
        /// Wraps the vehicles gathered so far in a single model for the printer.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print print)
        {
            return new BaseData[1]{new Model {VehiclesData = m_PrintData} };
        }

        /// <summary>
        /// Starts an empty print-data collection without touching the block cursor.
        /// </summary>
        public void ResetPrintData()
        {
            m_PrintData = new Part3_2Data();
        }

        /// <summary>
        /// One footnote, number 10, matching the superscript in the ownership column header. It
        /// explains how to state the ownership type and share.
        /// </summary>
        public Note[] GetNotes()
        {
            Note[] arr = new Note[1];
            arr[0] = new Note { Number = 10, Message = "Указывается вид собственности (индивидуальная, общая); для совместной собственности указываются иные лица (Ф.И.О. или наименование), в собственности которых находится имущество; для долевой собственности указывается доля лица, сведения об имуществе которого представляются." };

            return arr;
        }

        public bool IsSignature
        {
            get { return false; }
        }

        #endregion

        #region Methods windows

        /// <summary>
        /// Holds the open help window, or null when none is open.
        /// </summary>
        Part32MethodWindow HelpWindow { get; set; }

        /// <summary>
        /// Opens at most one help window. While one is open, further requests do nothing.
        /// </summary>
        public override void OnOpenHelpCommand(object paremeter)
        {
            if (HelpWindow == null)
            {
                HelpWindow = new Part32MethodWindow();
                HelpWindow.Closed += Help_Closed;
                HelpWindow.Show();
            }
        }

        /// <summary>
        /// Clearing the reference lets the next help request open a new window.
        /// </summary>
        void Help_Closed(object sender, EventArgs e)
        {
            HelpWindow = null;
        }

        #endregion

        #region IsModifed
        
        /// <summary>
        /// The page counts as modified when the base state or any of the seven collections is
        /// modified. Null collections are skipped.
        /// </summary>
        public override bool IsModifed
        {
            get
            {
                return base.IsModifed
                    || (workViewModelCollectionCars != null && workViewModelCollectionCars.IsModifed)
                    || (workViewModelCollectionTrucks != null && workViewModelCollectionTrucks.IsModifed)
                    || (workViewModelCollectionBikes != null && workViewModelCollectionBikes.IsModifed)
                    || (workViewModelCollectionAgricultural != null && workViewModelCollectionAgricultural.IsModifed)
                    || (workViewModelCollectionWaterTransport != null && workViewModelCollectionWaterTransport.IsModifed)
                    || (workViewModelCollectionAirTransport != null && workViewModelCollectionAirTransport.IsModifed)
                    || (workViewModelCollectionOther != null && workViewModelCollectionOther.IsModifed);
            }

            // Setting the flag, for example clearing it after saving, pushes the same value to the
            // base state and to every existing collection.
            set
            {
                base.IsModifed = value;

                if (null != workViewModelCollectionCars)
                {
                    workViewModelCollectionCars.IsModifed = value;
                }

                if (null != workViewModelCollectionTrucks)
                {
                    workViewModelCollectionTrucks.IsModifed = value;
                }

                if (null != workViewModelCollectionBikes)
                {
                    workViewModelCollectionBikes.IsModifed = value;
                }

                if (null != workViewModelCollectionAgricultural)
                {
                    workViewModelCollectionAgricultural.IsModifed = value;
                }

                if (null != workViewModelCollectionWaterTransport)
                {
                    workViewModelCollectionWaterTransport.IsModifed = value;
                }

                if (null != workViewModelCollectionAirTransport)
                {
                    workViewModelCollectionAirTransport.IsModifed = value;
                }

                if (null != workViewModelCollectionOther)
                {
                    workViewModelCollectionOther.IsModifed = value;
                }
            }
        }
        #endregion
    }
}

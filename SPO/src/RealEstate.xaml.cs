/*
 * Edits section 3.1 of the declaration, real estate, as five grids: land, houses, apartments,
 * garages and other property. It also renders the same rows as paged HTML for printing. Rows are
 * RealEstateItem controls kept in ItemList in the order they were loaded, and each grid shows the
 * part of ItemList with its class. The Data property converts between ItemList and a Part3_1Data
 * with one list per class. Printing is a block iterator: First splits ItemList into five per-class
 * lists, the caller repeats Eof, GetBlock and Next, GetHeader and GetFooter wrap each page, and
 * Back replays blocks to rebuild state.
 */
using SPO.Print;
using SPO.Main;
using SPO.DataClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;

namespace SPO
{
    public partial class RealEstate : System.Windows.Controls.Page, ISaveList, ILoad, IChecks, IPrint2
    {
        const string no = "нет";
        /// <summary>
        /// Position of this page in the parent page's navigation, passed back on Prev and Next.
        /// </summary>
        int PageIndex;
        GlobalData gData;
        /// <summary>
        /// Print cursor state: blockIndex is the current block, blockCount the total from First,
        /// and m_PrevBlockIndex and m_PrevIndex the point Back replays from.
        /// </summary>
        int blockIndex, m_PrevBlockIndex, m_PrevIndex, blockCount;
        int m_GroupIndex;
        /// <summary>
        /// One twentieth of the printable page width. The six table columns use 1, 4, 4, 4, 2 and 5
        /// of these units, 20 in total.
        /// </summary>
        int width;
        /// <summary>
        /// Row position inside the current print group. GetBlockN advances it and resets it to 0
        /// when the group's list is exhausted.
        /// </summary>
        int index;
        /// <summary>
        /// Set after a group heading row is written. CheckRowSpan clears it once the open row span
        /// has been handled.
        /// </summary>
        bool NeedSetRowSpan;
        /// <summary>
        /// True when the next printed row must repeat the group heading: at the start of printing,
        /// and after GetHeader begins a new page in the middle of a group.
        /// </summary>
        bool IsFirst;
        SectionType section = SectionType.ST3_RealEstate;

        /// <summary>
        /// AIndex is the page's navigation index, used by the Prev and Next buttons.
        /// </summary>
        public RealEstate(GlobalData AGlobalData, int AIndex)
        {
            InitializeComponent();

            gData = AGlobalData;
            PageIndex = AIndex;
        }

        private void BtPrev_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.GoBack(PageIndex);
        }

        private void BtNext_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.GoNext(PageIndex);
        }

        public string GetFileNameTemplate()
        {
            return Const.TemplateFileName;
        }

        List<string> ORESpr = new List<string>();
        //для печати нужны все элементы как в гриде согласно порядка вывода.
        List<RealEstateItem> ItemList = new List<RealEstateItem>();
        
        /// <summary>
        /// Creates the row control for one record and wires its edit and delete buttons back to
        /// this page. It remembers the owning grid, title and lookup list names so the edit dialog
        /// and grid rebuild can use them later. The row is appended to ItemList and to the grid.
        /// Every path that adds a row comes through here.
        /// </summary>
        private void LoadRowItem(Grid g, List<string> ListSprs, string ATitle, REIItemCls ACls, RealEstateItemData AData)
        {
            // Runs before the data is attached, so records loaded from an older file are adjusted
            // first.
            CheckRealEstateItemData(AData, ACls);

            RealEstateItem item = new RealEstateItem();
            item.OnButtonEditClick += new EventHandler<System.Windows.RoutedEventArgs>(OnButtonEditClick);
            item.OnButtonDeleteClick += new EventHandler<System.Windows.RoutedEventArgs>(OnButtonDeleteClick);
            item.Info = new ItemInfo { OwneredGrid = g, OwneredTitle = ATitle, OwneredSprs = ListSprs };
            item.ParentPage = this;
            item.Cls = ACls;
            // The row gets its validation date from global data and is subscribed to later date
            // changes through its own handler.
            item.ValidateDate = Const.GetStateOnValidate(gData, new EventHandler<OnChangeDate>(item.OnChangedStateOnHandler));

            item.Data = AData;

            ItemList.Add(item);

            Const.AddRowToGrid(g, item);
        }

        /// <summary>
        /// For a file whose version is below the current main version, any record whose class is
        /// not DoNotSelect gets the register-number flag set. Changing the record marks the
        /// document as modified, even when it is only being loaded.
        /// </summary>
        private void CheckRealEstateItemData(RealEstateItemData AData, REIItemCls ACls)
        {
            //Если для элемента не установлен признак регистрации в реестре, 
            //а признак версии файла старый, проставляем признак регистрации в реестре 
            if (Const.VersionFile < Const.VersionMain && ACls != REIItemCls.DoNotSelect)
            {
                AData.PurchaseReason.IsSetRegNum = true; 
                IsModifed = true;
            }
        }
        
        //Добавление записи в грид
        private bool AddRowItem(Grid g, List<string> ListSprs, string ATitle, REIItemCls ACls)
        {
            bool result = false;
            RealEstateWindow win = new RealEstateWindow(gData, ListSprs, null, ACls) { Title = ATitle, SetChildFontSize = 13 };
            win.TOP2.BtInfo.Click += new System.EventHandler<System.Windows.RoutedEventArgs>(this.MethodInfoClick1);
            win.TOP2.ShowInfoBtn();
            win.BtQuestion.Click += new System.EventHandler<System.Windows.RoutedEventArgs>(this.MethodQuestionClick);
            win.BtInfo3.Click += new System.EventHandler<System.Windows.RoutedEventArgs>(this.MethodInfoClick2);
            win.ShowInfoBtn();
            win.ShowDialog();
            
            // DialogResult is a nullable bool. Closing the window without confirming gives false
            // or null, and then nothing is added.
            if (win.DialogResult == true)
            {
                result = true;

                LoadRowItem(g, ListSprs, ATitle, ACls, win.Data);

                // The event is only raised when a subscriber is attached. A subscriber receives
                // the same data object that was added here.
                if (CopyEventRealEstateData != null)
                {
                    CopyEventRealEstateData(this, new CopyEventRealEstateDataArg { RealEstateItemData = win.Data });
                }
            }

            return result;
        }

        /// <summary>
        /// Receiving side of CopyEventRealEstateData. It adds the copied record to the grid
        /// matching its class. This handler does not raise the event again and does not set
        /// IsModifed itself.
        /// </summary>
        public void CopyRealEstateHandler(object sender, CopyEventRealEstateDataArg args)
        {
            RealEstateItemData item = args.RealEstateItemData;

            switch (item.Class)
            {
                case REIItemCls.Land:
                    LoadRowItem(GridLandList, new List<string>() { "Plots31", "TypeOfProperty", "TOD3" }, LandTitle.Text, REIItemCls.Land, item);
                    return;

                case REIItemCls.Cottage:
                    LoadRowItem(GridHomesList, new List<string>() { "HomesSpr31", "TypeOfProperty", "TOD3" }, HomesTitle.Text, REIItemCls.Cottage, item);
                    return;

                case REIItemCls.Apartment:
                    LoadRowItem(GridApartmentsList, new List<string>() { "Apartments31", "TypeOfProperty", "TOD3" }, ApartmentsTitle.Text, REIItemCls.Apartment, item);
                    return;

                case REIItemCls.Garage:
                    LoadRowItem(GridGaragesList, new List<string>() { "Garages31", "TypeOfProperty", "TOD3" }, GaragesTitle.Text, REIItemCls.Garage, item);
                    return;

                // Any class not listed above, including Ore and DoNotSelect, lands in the Other
                // grid with row class Ore. The data's own Class value is left unchanged.
                default:
                    LoadRowItem(GridOREList, new List<string>() { "ORESpr", "TypeOfProperty", "TOD3" }, ORETitle.Text, REIItemCls.Ore, item);
                    return;
            }
        }

        /// <summary>
        /// Each Add button passes its grid, the names of three lookup lists and its title. The
        /// first lookup name is specific to the category, and the other two are the same for all
        /// five categories.
        /// </summary>
        private void Land_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AddRowItem(GridLandList, new List<string>() { "Plots31", "TypeOfProperty", "TOD3" }, LandTitle.Text, REIItemCls.Land)) IsModifed = true;
        }

        private void Homes_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AddRowItem(GridHomesList, new List<string>() { "HomesSpr31", "TypeOfProperty", "TOD3" }, HomesTitle.Text, REIItemCls.Cottage)) IsModifed = true;
        }

        private void Apartments_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AddRowItem(GridApartmentsList, new List<string>() { "Apartments31", "TypeOfProperty", "TOD3" }, ApartmentsTitle.Text, REIItemCls.Apartment)) IsModifed = true;
        }

        private void Garages_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AddRowItem(GridGaragesList, new List<string>() { "Garages31", "TypeOfProperty", "TOD3" }, GaragesTitle.Text, REIItemCls.Garage)) IsModifed = true;
        }

        private void ORE_Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (AddRowItem(GridOREList, new List<string>() { "ORESpr", "TypeOfProperty", "TOD3" }, ORETitle.Text, REIItemCls.Ore)) IsModifed = true;
        }

        /// <summary>
        /// After confirmation, the row is removed from ItemList and its grid is rebuilt from
        /// scratch. The rebuild re-adds every remaining row of the same class in ItemList order, so
        /// the grid stays in step with the print order. Only the grid that held the deleted row is
        /// touched.
        /// </summary>
        private void OnButtonDeleteClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Const.AskDelRow())
            {
                // The sender is the RealEstateItem row itself, which raises the event with itself
                // as sender.
                RealEstateItem item = (RealEstateItem)sender;
                Grid g = item.Info.OwneredGrid;
                ItemList.Remove(item);
                g.RowDefinitions.Clear();
                g.Children.Clear();
                //Для необходимой таблицы нужно перестроить отфильтрованный список gData и добавить все его элементы в таблицу.
                foreach (RealEstateItem i in ItemList)
                {
                    if (i.Cls == item.Cls)
                    {
                        Const.AddRowToGrid(g, i);
                    }
                }
                IsModifed = true;
            }
        }

        /// <summary>
        /// Reopens the dialog on the existing row, using the lookup lists and title stored when the
        /// row was loaded. On confirmation the row's Data is replaced in place. The row keeps its
        /// grid, class and position in ItemList.
        /// </summary>
        private void OnButtonEditClick(object sender, System.Windows.RoutedEventArgs e)
        {
            RealEstateItem item = (RealEstateItem)sender;
            RealEstateWindow win = new RealEstateWindow(gData, item.Info.OwneredSprs, item, item.Cls) { Title = item.Info.OwneredTitle, SetChildFontSize = 13 };
            win.TOP2.BtInfo.Click += new System.EventHandler<System.Windows.RoutedEventArgs>(this.MethodInfoClick1);
            win.BtQuestion.Click += new System.EventHandler<System.Windows.RoutedEventArgs>(this.MethodQuestionClick);
            win.BtInfo3.Click += new System.EventHandler<System.Windows.RoutedEventArgs>(this.MethodInfoClick2);
            win.TOP2.ShowInfoBtn();
            win.ShowInfoBtn();
            win.ShowDialog();

            if (win.DialogResult == true)
            {
                IsModifed = true;
                item.Data = win.Data;
            }
        }

        /// <summary>
        /// Places one loaded record in the grid for its class and returns false only for null. A
        /// record whose class is none of the five, such as DoNotSelect, is accepted and returns
        /// true but gets no row.
        /// </summary>
        private bool SetItem(RealEstateItemData ItemData)
        {
            if (ItemData != null)
            {
                switch (ItemData.Class = ItemData.Class)
                {
                    case REIItemCls.Land:
                        LoadRowItem(GridLandList, new List<string>() { "Plots31", "TypeOfProperty", "TOD3" }, LandTitle.Text, REIItemCls.Land, ItemData);
                        break;
                    case REIItemCls.Cottage:
                        LoadRowItem(GridHomesList, new List<string>() { "HomesSpr31", "TypeOfProperty", "TOD3" }, HomesTitle.Text, REIItemCls.Cottage, ItemData);
                        break;
                    case REIItemCls.Apartment:
                        LoadRowItem(GridApartmentsList, new List<string>() { "Apartments31", "TypeOfProperty", "TOD3" }, ApartmentsTitle.Text, REIItemCls.Apartment, ItemData);
                        break;
                    case REIItemCls.Garage:
                        LoadRowItem(GridGaragesList, new List<string>() { "Garages31", "TypeOfProperty", "TOD3" }, GaragesTitle.Text, REIItemCls.Garage, ItemData);
                        break;
                    case REIItemCls.Ore:
                        LoadRowItem(GridOREList, new List<string>() { "ORESpr", "TypeOfProperty", "TOD3" }, ORETitle.Text, REIItemCls.Ore, ItemData);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the method help for part 3.1 in the parent page.
        /// </summary>
        void MetodInfo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowMethodWin((int)MethodList.Part31);
        }

        /// <summary>
        /// Hint texts shown in the parent page's info window. Handlers 1 and 2 and the question
        /// handler are also attached to the edit dialog's buttons. The window caption always comes
        /// from this page's button tooltip, even when the click came from the dialog.
        /// </summary>
        private void MethodInfoClick1(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указывается вид собственности (индивидуальная, долевая, общая); для совместной собственности указываются иные лица (Ф.И.О. или наименование), в собственности которых находится имущество; для долевой собственности указывается доля лица, сведения об имуществе которого представляются.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo1.ButtonToolTip);
        }

        private void MethodInfoClick2(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указываются наименование и реквизиты документа, являющегося законным основанием для возникновения права собственности, а также в случаях, предусмотренных частью 1 статьи 4 Федерального закона от 7 мая 2013 г. N 79-ФЗ \"О запрете отдельным категориям лиц открывать и иметь счета (вклады), хранить наличные денежные средства и ценности в иностранных банках, расположенных за пределами территории Российской Федерации, владеть и (или) пользоваться иностранными финансовыми инструментами\", источник получения средств, за счет которых приобретено имущество.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo2.ButtonToolTip);
        }

        private void MethodInfoClick3(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указывается вид земельного участка (пая, доли): под индивидуальное жилищное строительство, дачный, садовый, приусадебный, огородный и другие.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo3.ButtonToolTip);
        }

        private void MethodQuestionClick(object sender, System.Windows.RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Площадь необходимо указать согласно документам на имущество.")));
            gData.ParentPage.SetInfoWinCaption(BtQuestion.ButtonToolTip);
        }

        /// <summary>
        /// The modified flag has no storage here: reads and writes go straight to the parent page,
        /// so every section shares one flag.
        /// </summary>
        public bool IsModifed
        {
            get { return gData.ParentPage.GetModifed(); }
            set { gData.ParentPage.SetModifed(value); }
        }

        /// <summary>
        /// Validates the whole section through the Data getter, which builds a fresh Part3_1Data
        /// from ItemList on each call.
        /// </summary>
        public bool IsGoodFill()
        {
            bool result = true;

            if (Data != null)
                if (Data.Validate() == false)
                    result = false;

            return result;
        }

        public string caption()
        {
            return "Раздел 3. Сведения об имуществе";
        }

        public SectionType Section
        {
            get { return section; }
        }

        /// <summary>
        /// Collects addresses from house and apartment rows only. It skips those whose text form is
        /// empty, and keeps ItemList order and any duplicates.
        /// </summary>
        public List<AddressSystemData> PlaceOfRegs()
        {
            List<AddressSystemData> List = new List<AddressSystemData>();

            foreach(RealEstateItem item in ItemList)
            {
                if (item.Cls == REIItemCls.Cottage || item.Cls == REIItemCls.Apartment)
                {
                    if (!string.IsNullOrEmpty(item.Data.Address.ToString())) List.Add(item.Data.Address);
                }
            }

            return List;
        }

        /// <summary>
        /// Lists acquisition records for one class. A row counts only if its data validates and its
        /// acquisition object is neither null nor zero.
        /// </summary>
        public List<BaseAcquisition> GetListBaseAcquisition(REIItemCls ACls)
        {
            List<BaseAcquisition> acquisitionList = new List<BaseAcquisition>();

            BaseAcquisition acquisition;
            foreach (RealEstateItem item in ItemList)
            {
                if (item.Cls == ACls && item.Data.Validate())
                {
                    acquisition = item.Data.GetBaseAcquisitionObj();
                    if (acquisition != null && !acquisition.IsZero)
                    {
                        acquisitionList.Add(acquisition);
                    }
                }
            }

            return acquisitionList;
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            BtNext.IsEnabled = true;
            BtPrev.IsEnabled = true;
        }

        private void Page_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Raised by AddRowItem after a new row is added, carrying the new record.
        /// </summary>
        public EventHandler<CopyEventRealEstateDataArg> CopyEventRealEstateData;

        #region 508 печать
        /// <summary>
        /// Collects the records actually emitted by GetBlockN during printing, grouped by class.
        /// GetPrintData hands it out as the print model.
        /// </summary>
        Part3_1Data m_PrintData = new Part3_1Data();

        /// <summary>
        /// Footnotes 1 and 2 match the superscripts in the header's property-type and
        /// acquisition-basis columns. Footnote 3 matches the superscript in the land group title.
        /// </summary>
        public Note[] GetNotes()
        {
            return new Note[]{new Note(){Number = 1, Message = "Указывается вид собственности (индивидуальная, долевая, общая); для совместной собственности указываются иные лица (Ф.И.О. или наименование), в собственности которых находится имущество; для долевой собственности указывается доля лица, сведения об имуществе которого представляются."},
            new Note(){Number = 2, Message = "Указываются наименование и реквизиты документа, являющегося законным основанием для возникновения права собственности, а также в случаях, предусмотренных частью 1 статьи 4 Федерального закона от 7 мая 2013 г. N 79-ФЗ \"О запрете отдельным категориям лиц открывать и иметь счета (вклады), хранить наличные денежные средства и ценности в иностранных банках, расположенных за пределами территории Российской Федерации, владеть и (или) пользоваться иностранными финансовыми инструментами\", источник получения средств, за счет которых приобретено имущество."},
            new Note(){Number = 3, Message = "Указывается вид земельного участка (пая, доли): под индивидуальное жилищное строительство, дачный, садовый, приусадебный, огородный и другие."}};
        }

        /// <summary>
        /// Per-class print lists in fixed order: land, houses, apartments, garages, other. First
        /// refills them, and GetGroup and GetIndexInGroup depend on this order.
        /// </summary>
        private List<RealEstateItem> list1 = new List<RealEstateItem> { };
        private List<RealEstateItem> list2 = new List<RealEstateItem> { };
        private List<RealEstateItem> list3 = new List<RealEstateItem> { };
        private List<RealEstateItem> list4 = new List<RealEstateItem> { };
        private List<RealEstateItem> list5 = new List<RealEstateItem> { };
        /// <summary>
        /// rowspan_count numbers the ids given to group heading cells. LastRowSpanId is the last id
        /// issued, passed on when a row span is handled.
        /// </summary>
        int rowspan_count = 1;
        string LastRowSpanId = String.Empty;

        /// <summary>
        /// Resets the print iterator. Each class contributes one block per row, or a single block
        /// if it has no rows. Example: class sizes 2, 0, 3, 0, 1 give blockCount 2 + 1 + 3 + 1 + 1
        /// = 8. Rows whose class is none of the five are not put in any list and are not printed.
        /// </summary>
        public void First(Print2 print2)
        {
            width = print2.page_width / 20;

            List<List<RealEstateItem>> src = new List<List<RealEstateItem>>() { list1, list2, list3, list4, list5 };
            foreach (List<RealEstateItem> item in src)
            {
                item.Clear();
            }

            foreach (RealEstateItem item in ItemList)
            {
                switch (item.Cls)
                {
                    case REIItemCls.Land:
                        list1.Add(item);
                        break;
                    case REIItemCls.Cottage:
                        list2.Add(item);
                        break;
                    case REIItemCls.Apartment:
                        list3.Add(item);
                        break;
                    case REIItemCls.Garage:
                        list4.Add(item);
                        break;
                    case REIItemCls.Ore:
                        list5.Add(item);
                        break;
                }
            }

            blockCount = 0;
            foreach (List<RealEstateItem> item in src)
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

            // The print model, group cursor and row-span counters also restart here. GetBlock
            // calls First again whenever blockIndex is 0, so starting over always gives a clean
            // state.
            m_PrintData = new Part3_1Data();
            blockIndex = 0;
            m_GroupIndex = 0;
            index = 0;
            IsFirst = true;
            rowspan_count = 1;
            count_row_span = 1;
        }

        /// <summary>
        /// Every block from 0 to blockCount - 1 is produced once, so with 8 blocks printing stops
        /// after block 7.
        /// </summary>
        public bool Eof()
        {
            return blockIndex >= blockCount;
        }

        public void Next()
        {
            blockIndex++;
        }

        /// <summary>
        /// Rebuilds print state to just before the current block. It resets with First, keeping
        /// rowspan_count so heading ids stay unique. It then runs GetBlock from the saved position
        /// up to blockIndex - 1, and the generated HTML is thrown away. The end position is saved
        /// as the new replay start. IsFirst is set so the next block repeats its group heading.
        /// </summary>
        public void Back(Print2 print2)
        {
            // The replay must not handle the pending row span, so NeedSetRowSpan is switched off
            // during the replay and restored afterwards.
            bool before = NeedSetRowSpan;
            NeedSetRowSpan = false;
            int count = rowspan_count;
            int max = blockIndex - 1;
            First(print2);
            rowspan_count = count;
            index = m_PrevIndex;
            blockIndex = m_PrevBlockIndex;
            while (blockIndex < max)
            {
                GetBlock(print2);
                blockIndex++;
            }
            m_PrevBlockIndex = blockIndex;
            m_PrevIndex = index;
            IsFirst = true;
            count_row_span = 1;
            NeedSetRowSpan = before;
        }

        /// <summary>
        /// Resets the replay start to the very beginning, so the next Back replays from block 0.
        /// </summary>
        public void ResetCounters()
        {
            m_PrevBlockIndex = 0;
            m_PrevIndex = 0;
        }

        /// <summary>
        /// Maps a block number to its class group by subtracting each group's block count, which is
        /// at least 1. With sizes 2, 0, 3, 0, 1, block 3 gives 3 - 2 = 1, then 1 - 1 = 0, then 0 -
        /// 3 &lt; 0, so group 2 (apartments). A block past the end returns 5, which GetBlock does
        /// not handle and so returns null.
        /// </summary>
        private int GetGroup(int block)
        {
            List<List<RealEstateItem>> src = new List<List<RealEstateItem>>() { list1, list2, list3, list4, list5 };
            int i = 0;
            for (; i < src.Count; i++)
            {
                block -= Math.Max(src[i].Count, 1);
                if (block < 0)
                {
                    return i;
                }
            }
            return i;
        }

        /// <summary>
        /// Gives a block's offset inside its group, the remainder left after skipping the whole
        /// groups before it. With sizes 2, 0, 3, 0, 1, block 3 gives 3, then 1, then 0. The first
        /// row of group 2 is at offset 0.
        /// </summary>
        private int GetIndexInGroup(int block)
        {
            List<List<RealEstateItem>> src = new List<List<RealEstateItem>>() { list1, list2, list3, list4, list5 };
            int i = 0;
            while (i < src.Count)
            {
                if (block - Math.Max(src[i].Count, 1) < 0)
                {
                    return block;
                }
                block -= Math.Max(src[i++].Count, 1);
            }
            return block;
        }

        /// <summary>
        /// Produces the HTML for one block. The title passed for each group is also used as the
        /// heading text of its table rows.
        /// </summary>
        public PrintResult GetBlock(Print2 print2)
        {
            PrintResult result = null;

            if (blockIndex == 0)
            {
                First(print2);
            }

            switch (GetGroup(blockIndex))
            {
                case 0:
                    result = GetBlockN(print2, list1, "Земельные участки<sup>3</sup>");
                    break;
                case 1:
                    result = GetBlockN(print2, list2, "Жилые дома, дачи");
                    break;
                case 2:
                    result = GetBlockN(print2, list3, "Квартиры");
                    break;
                case 3:
                    result = GetBlockN(print2, list4, "Гаражи");
                    break;
                case 4:
                    result = GetBlockN(print2, list5, "Иное недвижимое имущество");
                    break;
            }

            return result;
        }

        int count_row_span = 1;

        /// <summary>
        /// Prints one row of a class, or one "none" row when the class list is empty. A non-empty
        /// row adds its data to m_PrintData under its class. Before the first row of a group, and
        /// again after a page break, it writes a heading row. That row has a number cell spanning
        /// the rest of the group and the group title across the other five columns. The index then
        /// moves on and wraps to 0 at the end of the list.
        /// </summary>
        private PrintResult GetBlockN(Print2 print2, List<RealEstateItem> list, string s)
        {
            string html = "";
            string cmd = s;
            RealEstateItem item = null;
            RealEstateItemData data = null;
            if (list.Count > 0)
            {
                // Uses the index left by the previous block, then recomputes it from blockIndex
                // below. On an in-order run both values agree.
                item = list[index];
                data = item.Data;
                switch (data.Class)
                {
                    case REIItemCls.Ore:
                    case REIItemCls.DoNotSelect:
                        if (m_PrintData.Other == null)
                        {
                            m_PrintData.Other = new List<RealEstateItemData>();
                        }
                        m_PrintData.Other.Add(data);
                        break;
                    case REIItemCls.Land:
                        if (m_PrintData.Lands == null)
                        {
                            m_PrintData.Lands = new List<RealEstateItemData>();
                        }
                        m_PrintData.Lands.Add(data);
                        break;
                    case REIItemCls.Cottage:
                        if (m_PrintData.Cottages == null)
                        {
                            m_PrintData.Cottages = new List<RealEstateItemData>();
                        }
                        m_PrintData.Cottages.Add(data);
                        break;
                    case REIItemCls.Apartment:
                        if (m_PrintData.Apartments == null)
                        {
                            m_PrintData.Apartments = new List<RealEstateItemData>();
                        }
                        m_PrintData.Apartments.Add(data);
                        break;
                    case REIItemCls.Garage:
                        if (m_PrintData.Garages == null)
                        {
                            m_PrintData.Garages = new List<RealEstateItemData>();
                        }
                        m_PrintData.Garages.Add(data);
                        break;
                }
                // Recomputed from the block number so that the number printed in column 2 matches
                // the row's place in its class.
                index = GetIndexInGroup(blockIndex);
                string cmd_01 = (index + 1) + ") ";
                if (IsFirst || index == 0)
                {
                    IsFirst = false;
                    // Before a new heading, the previous group's pending row span is handled,
                    // without reducing the count.
                    html += CheckRowSpan(false);
                    html += String.Concat
                    (
                        "<tr>\n",
                        "<td",
                        GetRowSpanId(),
                        " rowspan=\"",
                        (list.Count + 1 - index).ToString(),
                        "\"",
                        " width=",
                        width.ToString(),
                        " align=\"center\" style=\"",
                        htmlConst.CellBorderBlack(),
                        "\">",
                        (GetGroup(blockIndex) + 1),
                        "</td>\n"
                    );
                    html += String.Format("<td colspan=\"5\" align=\"left\">{0}:</td>\n", s);

                    NeedSetRowSpan = true;
                }
                html += "<tr>\n";
                cmd = cmd_01 + data.GetCol1Str(data.Class);
                html += print2.td(cmd, htmlAlignType.left, 0, (width * 4)) + "\n";
                html += print2.td(data.GetTOP(), htmlAlignType.left, 0, (width * 4)) + "\n";
                html += print2.td(data.Address.ToString(), htmlAlignType.left, 0, (width * 4)) + "\n";
                // Column widths 4, 4, 4, 2 and 5 units, with the 1-unit number column, add up to
                // the full 20 units of the page width.
                html += print2.td(data.Area, htmlAlignType.center, 0, (width * 2)) + "\n";
                html += print2.td(data.GetContract(), htmlAlignType.left, 0, (width * 5)) + "\n";
                html += "</tr>\n";
                index++;
                count_row_span++;
                // When the last row of a class is printed, the group counter moves on and index
                // goes back to 0 for the next class.
                if (index == list.Count)
                {
                    m_GroupIndex++;
                    index = 0;
                }
            }
            else
            {
                // An empty class still prints one row: its group number, then the title followed
                // by "нет" across the remaining 19 width units and 5 columns.
                html +=
                    "<tr>\n" +
                    print2.td((GetGroup(blockIndex) + 1).ToString(), htmlAlignType.center, 0, width) + "\n" +
                    print2.td(String.Format("{0}: нет", s), htmlAlignType.left, 5, width * 19) + "\n" +///колонки 2, 3, 4, 5, 6
                    "</tr>\n";
            }
            // Each block closes the table and its wrapper div through ClosingTag. Each block also
            // carries a model holding all records collected so far.
            return new PrintResult
            {
                Html = html,
                ClosingTag = "</table></div>",
                PrintModel = new Model
                {
                    RealEstate = m_PrintData
                }
            };
        }

        /// <summary>
        /// возвращает заголовок по 508
        /// </summary>
        /// <param name="print2"></param>
        /// <returns></returns>
        public string GetHeader(Print2 print2)
        {
            string html = string.Empty;
            html += "<!--header part3.1-->\n";
            if (!IsFirst)
            {
                html += CheckRowSpan(true);
            }
            html += print2.div(htmlAlignType.center, print2.PaddingPageHeader, print2.ClassNameHeaderTable);
            html += "<h3>Раздел 3. Сведения об имуществе";
            html += print2.GetContinueSectionTop(Section, print2.SectionCount, "Countinue");
            html += "</h3>\n";
            html += "<h4>3.1. Недвижимое имущество</h4>\n";

            html += print2.div();
            html += print2.table(true, true, "100%");
            html += "<tr>\n";
            html += print2.td("N<br>п/п", htmlAlignType.center, 0, width) + "\n";
            html += print2.td("Вид и наименование<br>имущества", htmlAlignType.center, 0, (width * 4)) + "\n";
            html += print2.td("Вид собственности<sup>1</sup>", htmlAlignType.center, 0, (width * 4)) + "\n";
            html += print2.td("Местонахождение<br>(адрес)", htmlAlignType.center, 0, (width * 4)) + "\n";
            html += print2.td("Площадь<br>(кв.м)", htmlAlignType.center, 0, (width * 2)) + "\n";
            html += print2.td("Основание<br>приобретения и<br>источник средств<sup>2</sup>", htmlAlignType.center, 0, (width * 5)) + "\n";
            html += "</tr>\n";
            html += "<tr>\n";
            html += print2.td("1", htmlAlignType.center, 0, width) + "\n";
            html += print2.td("2", htmlAlignType.center, 0, (width * 4)) + "\n";
            html += print2.td("3", htmlAlignType.center, 0, (width * 4)) + "\n";
            html += print2.td("4", htmlAlignType.center, 0, (width * 4)) + "\n";
            html += print2.td("5", htmlAlignType.center, 0, (width * 2)) + "\n";
            html += print2.td("6", htmlAlignType.center, 0, (width * 5)) + "\n";
            html += "</tr>\n";
            if (!IsFirst)
            {
                IsFirst = true;
            }

            return html;
        }

        /// <summary>
        /// Acts only when a heading row is pending. With flag true, the span count is reduced by
        /// one first. It passes the last heading id and count to SetRowSpan, then clears the
        /// pending flag so the same heading is not handled twice.
        /// </summary>
        private string CheckRowSpan(bool flag)
        {
            string result = String.Empty;
            if (NeedSetRowSpan)
            {
                if (flag)
                    count_row_span--;
                result += SetRowSpan(result, LastRowSpanId, count_row_span);
                NeedSetRowSpan = false;
            }
            return result;
        }

        /// <summary>
        /// Closes the table and the div opened in GetHeader.
        /// </summary>
        public string GetFooter(Print2 print2)
        {
            string html = string.Empty;
            html += print2.table(false);
            html += print2.div();
            html += "<!--footer part3.1-->\n";
            return html;
        }

        /// <summary>
        /// Issues the next heading id, quotes included, for example "rsid3.1.1" then "rsid3.1.2".
        /// It stores the id in LastRowSpanId and advances the counter.
        /// </summary>
        private string GetRowSpanId()
        {
            string s = String.Empty;
            LastRowSpanId = "\"rsid3.1." + rowspan_count.ToString() + "\"";
            s = " id=" + LastRowSpanId;
            rowspan_count++;
            return s;
        }

        private string SetRowSpan(string s, string id, int c)
        {
            return String.Empty;
        }

        public bool IsTable()
        {
            return true;
        }

        /// <summary>
        /// The getter builds a new Part3_1Data on each call from the rows' current data, in
        /// ItemList order. Rows whose data class is none of the five are left out. The setter adds
        /// every record through SetItem, treating null lists as empty. It does not remove rows
        /// already on the page.
        /// </summary>
        public Part3_1Data Data
        {
            get
            {
                var list = ItemList.Select(i => i.Data);
                return new Part3_1Data
                    {
                        Lands = list.Where(d => d.Class == REIItemCls.Land).ToList(),
                        Cottages = list.Where(d => d.Class == REIItemCls.Cottage).ToList(),
                        Apartments = list.Where(d => d.Class == REIItemCls.Apartment).ToList(),
                        Garages = list.Where(d => d.Class == REIItemCls.Garage).ToList(),
                        Other = list.Where(d => d.Class == REIItemCls.Ore).ToList(),
                    };
            }
            set
            {
                var lands = value.Lands ?? Enumerable.Empty<RealEstateItemData>();
                var cottages = value.Cottages ?? Enumerable.Empty<RealEstateItemData>();
                var apartments = value.Apartments ?? Enumerable.Empty<RealEstateItemData>();
                var garages = value.Garages ?? Enumerable.Empty<RealEstateItemData>();
                var other = value.Other ?? Enumerable.Empty<RealEstateItemData>();
                foreach (var item in lands.Concat(cottages).Concat(apartments).Concat(garages).Concat(other))
                {
                    SetItem(item);
                }
            }
        }

        /// <summary>
        /// Returns the records collected during the last print pass, not the full current Data.
        /// </summary>
        public IEnumerable<BaseData> GetPrintData(Print2 print2)
        {
            return new BaseData[] { new Model { RealEstate = m_PrintData } };
        }

        /// <summary>
        /// Discards collected print records. First also does this at the start of each print pass.
        /// </summary>
        public void ResetPrintData()
        {
            m_PrintData = new Part3_1Data();
        }

        #endregion
    }
}

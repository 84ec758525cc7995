/*
 * A WPF page for the expenses section that keeps rows for four groups (lands, other real estate,
 * vehicles, securities), each in its own grid. Rows are added through an IOEWindow dialog, which
 * also raises CopyEventExpensesData, and they can be edited or deleted. The Data property turns
 * ItemList into a Part2_Data and back, and the noLegalFields checkbox empties and greys out every
 * group. For printing, First, GetBlock, Next, Eof and Back walk a block cursor: one block per
 * item, or one "нет" block per empty group. Each block becomes HTML table rows placed under
 * GetHeader and closed by GetFooter.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using SPO.DataClass;
using SPO.Main;
using SPO.Print;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для InformationOnTheCosts.xaml
    /// </summary>
    public partial class InformationOnTheCosts : Page, ISaveList, ILoad, IChecks, IPrint2
    {
        /// <summary>
        /// Every row shown in any of the four grids, in the order it was added. Data, printing,
        /// deletion and BaseAcquisition lookup all read from this list.
        /// </summary>
        private List<IOEItem> ItemList = new List<IOEItem>();
        private const int font_size = 12;
        /// <summary>
        /// Position of this page in the parent's page sequence, passed back on Next/Back
        /// navigation.
        /// </summary>
        private int PageIndex;
        private GlobalData gData;
        /// <summary>
        /// Text printed after a group name when that group has no items.
        /// </summary>
        private const string no = "нет";

        /// <summary>
        /// Fails only when the current Data reports itself invalid.
        /// </summary>
        public bool IsGoodFill()
        {
          bool result = true;
          if (Data!=null)
            if (!Data.Validate())
              result=false;

          return result;
        }
        public string caption()
        {return "Раздел 2. Сведения о раcходах";}
        public SPO.DataClass.SectionType Section
        {
            get { return section; }
        }
      /// <summary>
      /// Collects the data of every item emitted while printing. First and ResetPrintData replace
      /// it, and GetBlockN appends to it.
      /// </summary>
      private SPO.DataClass.Part2_Data m_PrintData = new SPO.DataClass.Part2_Data();
      DataClass.SectionType section;
      #region events
      /// <summary>
      /// Raised after a new row is confirmed in the add dialog, carrying that row's data and group.
      /// </summary>
      public event EventHandler<CopyEventExpensesDataArg> CopyEventExpensesData;
      #endregion
        public InformationOnTheCosts(GlobalData AGlobalData, int AIndex)
        {
            InitializeComponent();
            gData = AGlobalData;
            PageIndex = AIndex;
            section = SPO.DataClass.SectionType.Expences;
        }

        /// <summary>
        /// Navigation is delegated to the parent page, which uses PageIndex to find the
        /// neighbouring page.
        /// </summary>
        private void BtNext_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.GoNext(PageIndex);
        }

        private void BtPrev_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.GoBack(PageIndex);
        }

      public string GetFileNameTemplate()
      {
        return Const.TemplateFileName;
      }

      /// <summary>
      /// AddRowItem returns true only when the dialog was confirmed, so a cancelled dialog leaves
      /// the modified flag untouched.
      /// </summary>
      private void Land_Add_Click(object sender, RoutedEventArgs e)
      {
        if ( AddRowItem(GridLandList, new List<string>() { "Plots2", "TOD4" }, LandTitle.Text, IOEItemCls.Lands) ) IsModifed = true;
      }

        private void OtherRealEstate_Add_Click(object sender, RoutedEventArgs e)
        {
            if (AddRowItem(GridOtherRealEstateList, new List<string>() { "ORE2", "TOD2" }, OtherRealEstateTitle.Text, IOEItemCls.OtherEstates)) IsModifed = true;
        }

        private void Vehicles_Add_Click(object sender, RoutedEventArgs e)
        {
          if (AddRowItem(GridVehiclesList, new List<string>() { "TOV2", "TOD4" }, VehiclesTitle.Text, IOEItemCls.Vehicles)) IsModifed = true;
        }

        private void Securities_Add_Click(object sender, RoutedEventArgs e)
        {
          if ( AddRowItem(GridSecuritiesList, new List<string>() { "Securities2", "TOD4" }, SecuritiesTitle.Text, IOEItemCls.Securities) ) IsModifed = true;
        }

        /// <summary>
        /// Returns false only for null data. Any non-null data returns true, but a class outside
        /// the four groups adds no row.
        /// </summary>
        private bool SetItem(IOEItemData ItemData)
        {
            if (ItemData != null)
            {
                IOEItemCls cls = ItemData.Class;
                switch (cls)
                {
                    case IOEItemCls.Lands:
                        LoadRowItem(GridLandList, new List<string>() { "Plots2", "TOD2" }, LandTitle.Text, cls, ItemData);
                        break;
                    case IOEItemCls.OtherEstates:
                        LoadRowItem(GridOtherRealEstateList, new List<string>() { "ORE2", "TOD2" }, OtherRealEstateTitle.Text, cls, ItemData);
                        break;
                    case IOEItemCls.Vehicles:
                        LoadRowItem(GridVehiclesList, new List<string>() { "TOV2", "TOD4" }, VehiclesTitle.Text, cls, ItemData);
                        break;
                    case IOEItemCls.Securities:
                        LoadRowItem(GridSecuritiesList, new List<string>() { "Securities2", "TOD4" }, SecuritiesTitle.Text, cls, ItemData);
                        break;
                    default:
                        return true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the visual row for one item and registers it in ItemList. Info stores the owning
        /// grid and title so that delete and edit can later find them from the row alone.
        /// </summary>
        private void LoadRowItem(Grid g, List<string> ListSprs, string ATitle, IOEItemCls ACls, IOEItemData AData)
        {
          // Runs before the row is built, so any adjustment it makes to AData is already in place
          // when the row shows it.
          CheckItemData(AData, ACls);

          IOEItem item = new IOEItem();
          item.OnButtonEditClick += new EventHandler<RoutedEventArgs>(OnButtonEditClick);
          item.OnButtonDeleteClick += new EventHandler<RoutedEventArgs>(OnButtonDeleteClick);
          item.Info = new ItemInfo() { OwneredGrid = g, OwneredTitle = ATitle, OwneredSprs = ListSprs };
          // The period validators are rebuilt from gData with the item's own change handlers. Edit
          // repeats this after a confirmed change.
          item.StartDateValidate = Const.GetStartPeriodValidate(gData, item.OnChangedStartPeriodHandler);
          item.EndDateValidate = Const.GetEndPeriodValidate(gData, item.OnChangedEndPeriodHandler);
          item.Data = AData;
          item.Cls = ACls;
          ItemList.Add(item);
          Const.AddRowToGrid(g, item);
        }

      /// <summary>
      /// When the loaded file's version is below the main version, land and other-estate items get
      /// PurchaseReason.IsSetRegNum set, and the page is marked modified so the change gets saved.
      /// </summary>
      void CheckItemData(IOEItemData AData, IOEItemCls ACls)
      {
        if (Const.VersionFile < Const.VersionMain)
        {
          if (ACls == IOEItemCls.Lands || ACls == IOEItemCls.OtherEstates)
          {
            AData.PurchaseReason.IsSetRegNum = true;
            IsModifed = true;
          }
        }
      }
      /// <summary>
      /// Opens the dialog with no item, so it creates new data. The info button is wired to the
      /// purchase-reason help text before the dialog is shown.
      /// </summary>
      bool AddRowItem(Grid g, List<string> ListSprs, string ATitle, IOEItemCls ACls)
        {
            bool result = false;
            IOEWindow w = new IOEWindow(gData, null, ACls) { Title = ATitle, SetChildFontSize = 13 };
            w.basePurchase.BtInfo.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick);
            w.basePurchase.ShowBtnInfo();
            w.ShowDialog();
            // ShowDialog blocks, so DialogResult is read only after the window closes. A cancelled
            // or closed window yields false or null, and nothing is added.
            if (w.DialogResult.GetValueOrDefault() && w.DialogResult.HasValue)
            {
                result = true;
                LoadRowItem(g, ListSprs, ATitle, ACls, w.Data);

                // No event is raised when nobody subscribes.
                if(CopyEventExpensesData!=null)
                  CopyEventExpensesData(this, new CopyEventExpensesDataArg() { IOEItemData = w.Data, IOEItemCls = ACls });
            }
            return result;
        }

        /// <summary>
        /// After confirmation the owning grid is cleared completely and refilled with the remaining
        /// items of the same group from ItemList. This keeps row order equal to list order with no
        /// gaps.
        /// </summary>
        void OnButtonDeleteClick(object sender, RoutedEventArgs e)
        {
            if (Const.AskDelRow())
            {
                IOEItem item = (IOEItem)sender;
                Grid g = item.Info.OwneredGrid;
                ItemList.Remove(item);
                g.RowDefinitions.Clear();
                g.Children.Clear();
                foreach (IOEItem i in ItemList)
                {
                    if (i.Cls == item.Cls)
                        Const.AddRowToGrid(g, i);
                }
                IsModifed = true;
            }
       }
        /// <summary>
        /// Opens the dialog on the existing item. On confirmation the item's data is replaced and
        /// its validators are rebuilt, and on cancel the item is left as it was.
        /// </summary>
        private void OnButtonEditClick(object sender, RoutedEventArgs e)
        {
            IOEItem item = (IOEItem)sender;
            IOEWindow w = new IOEWindow(gData, item, item.Cls) { Title = item.Info.OwneredTitle, SetChildFontSize=13 };
            w.basePurchase.BtInfo.Click += new EventHandler<RoutedEventArgs>(MethodInfoClick);
            w.basePurchase.ShowBtnInfo();
            w.ShowDialog();
            if (w.DialogResult.GetValueOrDefault() && w.DialogResult.HasValue)
            {
                IsModifed = true;
                item.StartDateValidate = Const.GetStartPeriodValidate(gData,item.OnChangedStartPeriodHandler);
                item.EndDateValidate = Const.GetEndPeriodValidate(gData, item.OnChangedEndPeriodHandler);
                item.Data = w.Data;
            }
        }

        private void MetodInfo_Click(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowMethodWin((int)MethodList.Part2);
        }

        /// <summary>
        /// Shows the same text as footnote 1 in GetNotes, with the header button's tooltip as
        /// caption.
        /// </summary>
        void MethodInfoClickHeader(object sender, RoutedEventArgs e)
        {
		gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Сведения о расходах представляются в случаях, установленных статьей 3 Федерального закона от 3 декабря 2012 г. N 230-ФЗ \"О контроле за соответствием расходов лиц, замещающих государственные должности, и иных лиц их доходам\". Если правовые основания для представления указанных сведений отсутствуют, данный раздел не заполняется.")));
		gData.ParentPage.SetInfoWinCaption(BtInfoHeader.ButtonToolTip);
        }
		 /// <summary>
		 /// Shows the same text as footnote 2 in GetNotes. It is attached to the info button of
		 /// every add/edit dialog.
		 /// </summary>
		 void MethodInfoClick(object sender, RoutedEventArgs e)
        {
		gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указываются наименование и реквизиты документа, являющегося законным основанием для возникновения права собственности. Копия документа прилагается к настоящей справке.")));
		gData.ParentPage.SetInfoWinCaption(BtInfo.ButtonToolTip);
        }
      /// <summary>
      /// Stores nothing locally: reads and writes go straight to the parent page's modified flag.
      /// </summary>
      bool IsModifed
      {
        get { return gData.ParentPage.GetModifed(); }
        set { gData.ParentPage.SetModifed(value); }
      }
      #region GotRF
      /// <summary>
      /// Keeps only items of the given group whose data validates and whose BaseAcquisition is
      /// non-null and not IsZero.
      /// </summary>
      private List<BaseAcquisition> GetListBaseAcquisition(IOEItemCls ACls)
      {
        List<BaseAcquisition> result = new List<BaseAcquisition>();
        foreach (IOEItem item in ItemList)
          if (item.Cls == ACls && item.Data.Validate())
          {
            BaseAcquisition ba = item.Data.GetBaseAcquisitionObj();
            if (ba != null && !ba.IsZero) result.Add(ba);
          }
        return result;
      }
      public List<BaseAcquisition> Lands_BaseAcquisition()
      {
        return GetListBaseAcquisition(IOEItemCls.Lands);
      }
      public List<BaseAcquisition> other_real_estate_BaseAcquisition(int i)
      {
        return new List<BaseAcquisition>();
      }
        public int IsHaveVehicles(int i)
        {
            return 0;
        }
        #endregion

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            BtNext.IsEnabled = true;
            BtPrev.IsEnabled = true;
        }

        private void Page_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        #region IPrint

        /// <summary>
        /// Per-group snapshots of ItemList taken by First. They are empty when noLegalFields is
        /// checked.
        /// </summary>
        private List<IOEItem> m_Lands = new List<IOEItem>();
        private List<IOEItem> m_OtherEstate = new List<IOEItem>();
        private List<IOEItem> m_Vehicles = new List<IOEItem>();
        private List<IOEItem> m_Securities = new List<IOEItem>();
        /// <summary>
        /// blockIndex is the print cursor and blockCount is the number of blocks counted by First.
        /// </summary>
        private int blockIndex;
        private int blockCount;
        private int m_PrevBlockIndex;
        /// <summary>
        /// Checkpoint of blockIndex and index from which Back replays, cleared by ResetCounters.
        /// </summary>
        private int m_PrevIndex;
        private int blockIdx;
        private int width;
        /// <summary>
        /// Position inside the current group. GetBlockN picks the item with it, then recomputes it
        /// from blockIndex.
        /// </summary>
        private int index;
        /// <summary>
        /// True when the next item must open with the group title row, as at a group start or after
        /// a page header.
        /// </summary>
        private bool IsFirst;
        /// <summary>
        /// Counts rows emitted since the last title row. CheckRowSpan reads it.
        /// </summary>
        private int count_row_span = 1;

        public Note[] GetNotes()
        {
            return new Note[]
               {
                   new Note{Number=1,Message= "Сведения о расходах представляются в случаях, установленных статьей 3 Федерального закона от 3 декабря 2012 г. N 230-ФЗ \"О контроле за соответствием расходов лиц, замещающих государственные должности, и иных лиц их доходам\". Если правовые основания для представления указанных сведений отсутствуют, данный раздел не заполняется."},
                   new Note{Number=2,Message="Указываются наименование и реквизиты документа, являющегося законным основанием для возникновения права собственности. Копия документа прилагается к настоящей справке."}
               };
        }

        /// <summary>
        /// Resets every print cursor and splits ItemList by group. Each non-empty group counts one
        /// block per item, and each empty group counts one block. Example: lands 2, others 0,
        /// vehicles 1, securities 0 gives blockCount 2+1+1+1 = 5. With noLegalFields checked, all
        /// four groups are empty and blockCount is 4.
        /// </summary>
        public void First(Print2 print2)
        {
            // Columns take 1, 7, 3, 6 and 3 of these twentieths of the page width, 20 in total.
            width = print2.page_width / 20;
            m_PrintData = new Part2_Data();
            m_Lands.Clear();
            m_OtherEstate.Clear();
            m_Vehicles.Clear();
            m_Securities.Clear();

            // Groups are filled only when the checkbox is unchecked or undetermined.
            if ((noLegalFields.IsChecked == null) || (noLegalFields.IsChecked != null && (bool)!noLegalFields.IsChecked))
                foreach (var item in ItemList)
                {
                    switch (item.Cls)
                    {
                        case IOEItemCls.Lands: m_Lands.Add(item); break;
                        case IOEItemCls.OtherEstates: m_OtherEstate.Add(item); break;
                        case IOEItemCls.Vehicles: m_Vehicles.Add(item); break;
                        case IOEItemCls.Securities: m_Securities.Add(item); break;
                    }
                }

            blockCount = 0;
            if (m_Lands.Count > 0)
            {
                blockCount += m_Lands.Count;
            }
            else
                blockCount++;

            if (m_OtherEstate.Count > 0)
                blockCount += m_OtherEstate.Count;
            else
                blockCount++;

            if (m_Vehicles.Count > 0)
                blockCount += m_Vehicles.Count;
            else
                blockCount++;

            if (m_Securities.Count > 0)
                blockCount += m_Securities.Count;
            else
                blockCount++;

            blockIndex = 0;
            blockIdx = 0;
            index = 0;
            IsFirst = true;
            rowspan_count = 1;
            count_row_span = 1;
        }
        /// <summary>
        /// Set once a title row with a rowspan id has been emitted and not yet handled by
        /// CheckRowSpan.
        /// </summary>
        bool NeedSetRowSpan = false;
        /// <summary>
        /// Print is finished once the cursor passes the last block counted by First.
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
        /// Rebuilds the cursor state for the block before the current one. It resets through First,
        /// then replays GetBlock from the saved checkpoint up to that block, and stores that point
        /// as the new checkpoint. The rowspan id counter and the pending-rowspan flag are kept
        /// across the reset.
        /// </summary>
        public void Back(Print2 print2)
        {
            bool need_set_rowspan = NeedSetRowSpan;
            NeedSetRowSpan = false;
            int prev_rowspan_count = rowspan_count;
            int prev_blockIndex = blockIndex - 1;

            // First also replaces m_PrintData, so the replay re-adds the data of the replayed
            // blocks.
            First(print2);
            rowspan_count = prev_rowspan_count;
            index = m_PrevIndex;
            blockIndex = m_PrevBlockIndex;
            while (blockIndex < prev_blockIndex)
            {
                GetBlock(print2);
                blockIndex++;
            }
            m_PrevBlockIndex = blockIndex;
            m_PrevIndex = index;

            // The next emitted block starts with a fresh title row and rowspan.
            IsFirst = true;
            count_row_span = 1;
            NeedSetRowSpan = need_set_rowspan;
        }

        public void ResetCounters()
        {
            m_PrevBlockIndex = 0;
            m_PrevIndex = 0;
        }

        /// <summary>
        /// Maps a block number to a group 0–3, counting each empty group as one block. With counts
        /// 2,0,1,0: block 0 gives 0, 2 gives 1 and 3 gives 2. Past the last group it returns 4.
        /// </summary>
        private int GetGroup(int block)
        {
            var lists = new List<List<IOEItem>>() { m_Lands, m_OtherEstate, m_Vehicles, m_Securities };
            int i = 0;
            for (; i < lists.Count; i++)
            {
                block -= Math.Max(lists[i].Count, 1);
                if (block < 0)
                    return i;
            }
            return i;
        }
        /// <summary>
        /// Same walk as GetGroup but returns the offset inside the group. With counts 2,0,1,0,
        /// block 1 gives 1 and block 3 gives 0 (first vehicle).
        /// </summary>
        private int GetIndexInGroup(int block)
        {
            var lists = new List<List<IOEItem>>() { m_Lands, m_OtherEstate, m_Vehicles, m_Securities };
            int i = 0;
            while (i < lists.Count)
            {
                if (block - Math.Max(lists[i].Count, 1) < 0) return block;
                block -= Math.Max(lists[i++].Count, 1);
            }
            return block;
        }

        /// <summary>
        /// Block 0 always restarts from First, so a new print pass picks up the current ItemList. A
        /// group number of 4 returns null.
        /// </summary>
        public PrintResult GetBlock(Print2 print2)
        {
            PrintResult pr = null;
            if (blockIndex == 0)
                First(print2);

            switch (GetGroup(blockIndex))
            {
                case 0: pr = GetBlockN(print2, m_Lands, "Земельные участки"); break;//Land
                case 1: pr = GetBlockN(print2, m_OtherEstate, "Иное недвижимое имущество"); break;//OtherEstate
                case 2: pr = GetBlockN(print2, m_Vehicles, "Транспортные средства"); break;//Vehicles
                case 3: pr = GetBlockN(print2, m_Securities, "Ценные бумаги"); break;//Securities
            }
            return pr;
        }

        /// <summary>
        /// Emits the HTML for one block. A non-empty group produces one item row, preceded by a
        /// title row when needed. An empty group produces one "&lt;name&gt;: нет" row.
        /// </summary>
        private PrintResult GetBlockN(Print2 print2, List<IOEItem> list, string s)
        {
            string result = string.Empty;
            string s1 = s;
            IOEItem item = null;
            IOEItemData itemData = null;
            if (list.Count > 0)
            {
                // The item is picked by the running index left from the previous block, which is
                // reset to 0 at the end of each group.
                item = list[index];
                itemData = item.Data;
                switch (itemData.Class)
                {
                    case IOEItemCls.Lands:
                        {
                            if (m_PrintData.Lands == null)
                                m_PrintData.Lands = new List<IOEItemData>();
                            m_PrintData.Lands.Add(itemData);
                            break;
                        }
                    case IOEItemCls.OtherEstates:
                        {
                            if (m_PrintData.OtherEstates == null)
                                m_PrintData.OtherEstates = new List<IOEItemData>();
                            m_PrintData.OtherEstates.Add(itemData);
                            break;
                        }
                    case IOEItemCls.Vehicles:
                        {
                            if (m_PrintData.Vehicles == null)
                                m_PrintData.Vehicles = new List<IOEItemData>();
                            m_PrintData.Vehicles.Add(itemData);
                            break;
                        }
                    case IOEItemCls.Securities:
                        {
                            if (m_PrintData.Securities == null)
                                m_PrintData.Securities = new List<IOEItemData>();
                            m_PrintData.Securities.Add(itemData);
                            break;
                        }
                }
                // From here on, index is the offset derived from blockIndex. It drives the "N) "
                // numbering and the rowspan.
                index = GetIndexInGroup(blockIndex);
                string nn = (index + 1) + ") ";

                // The title row opens each group and reopens it after a page header. Its number
                // cell spans the title row plus the remaining items: 3 items from offset 0 gives
                // rowspan 4, and resuming at offset 2 gives 2.
                if (IsFirst || index == 0)
                {
                    IsFirst = false;
                    result += CheckRowSpan(false);
                    result += "<tr>\n";
                    result += "<td" + GetRowSpanId() + " rowspan=\"" + (list.Count + 1 - index) + "\" width=" + width.ToString() + " align=\"center\" style=\"" + htmlConst.CellBorderBlack() + "\">" + (GetGroup(blockIndex) + 1) + "</td>\n";
                    result += string.Format("<td colspan=\"4\" align=\"left\">{0}:</td>\n", s1);
                    NeedSetRowSpan = true;
                }

                result += "<tr>\n";
                s1 = nn + itemData.ToString();
                result += print2.td(s1, htmlAlignType.left, 0, width * 7) + '\n';
                result += print2.td(Const.FormatNumber(itemData.GetAUD()), htmlAlignType.right, 0, width * 3) + '\n';
                result += print2.td(itemData.SourceFunds.ToString(), htmlAlignType.left, 0, width * 6) + '\n';
                result += print2.td(itemData.PurchaseReason.ToString(), htmlAlignType.left, 0, width * 3) + '\n';
                result += "</tr>\n";
                // Reaching the group's end resets index to 0 for the next group's first item.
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
                // The number cell takes 1 unit and the merged text cell takes the remaining 19 of
                // the 20 column units.
                result += "<tr>\n";
                result += print2.td((GetGroup(blockIndex) + 1).ToString(), htmlAlignType.center, 0, width) + '\n';
                result += print2.td(string.Format("{0}: {1}", s, no), htmlAlignType.left, 4, width * 19) + '\n';
                result += "</tr>\n";
                blockIdx++;
            }

            // Every block returns the same accumulated model along with its HTML and closing tags.
            PrintResult pr = new PrintResult();
            pr.Html = result;
            pr.PrintModel = new Model() { ExpencesData = m_PrintData };
            pr.ClosingTag = "</table></div>";

            return pr;
        }

        /// <summary>
        /// Next number for rowspan ids, which continue across Back; LastRowSpanId holds the most
        /// recently issued id.
        /// </summary>
        private int rowspan_count = 1;
        private string LastRowSpanId = string.Empty;
        /// <summary>
        /// Emits the section title with footnote mark 1 and the continuation marker, then the two
        /// header rows. The second row numbers the five columns 1–5.
        /// </summary>
        public string GetHeader(Print2 print2)
        {
            string result = string.Empty;
            result += "<!--header part2-->\n";
            // Opened mid-group, the pending rowspan is settled first with one row less counted.
            if(!IsFirst)
                result += CheckRowSpan(true);
            result += print2.div(htmlAlignType.center, print2.PaddingPageHeader, print2.ClassNameHeaderTable);
            result += "<h3>Раздел 2. Сведения о расходах<sup>1</sup>";
            result += print2.GetContinueSectionTop(Section, print2.SectionCount, "Countinue");
            result += "</h3>\n";
            result += print2.div();
            result += print2.table(true, true, "100%");
            result += "<tr>\n";
            result += print2.td("N<br>п/п", htmlAlignType.center, 0, width) + '\n';
            result += print2.td("Вид приобретенного<br>имущества", htmlAlignType.center, 0, width * 7) + '\n';
            result += print2.td("Сумма сделки (руб.)", htmlAlignType.center, 0, width * 3) + '\n';
            result += print2.td("Источник получения<br>средств, за счет которых<br>приобретено имущество", htmlAlignType.center, 0, width * 6) + '\n';
            result += print2.td("Основание<br>приобретения<sup>2</sup>", htmlAlignType.center, 0, width * 3) + '\n';
            result += "</tr>\n";

            result += "<tr>\n";
            result += print2.td("1", htmlAlignType.center, 0, width) + '\n';
            result += print2.td("2", htmlAlignType.center, 0, width * 7) + '\n';
            result += print2.td("3", htmlAlignType.center, 0, width * 3) + '\n';
            result += print2.td("4", htmlAlignType.center, 0, width * 6) + '\n';
            result += print2.td("5", htmlAlignType.center, 0, width * 3) + '\n';

            result += "</tr>\n";

            // Forces the next item to repeat its group title row under the new header.
            if(!IsFirst)
            IsFirst = true;
            return result;
        }

        /// <summary>
        /// Acts only when a title row is pending and clears the flag. With flag set, count_row_span
        /// is reduced by one first.
        /// </summary>
        private string CheckRowSpan(bool flag)
        {
            string result = string.Empty;
            if (NeedSetRowSpan)
            {
                if (flag) count_row_span--;
                result += SetRowSpan(result, LastRowSpanId, count_row_span);
                NeedSetRowSpan = false;
            }
            return result;
        }

        /// <summary>
        /// Closes the table and wrapper div opened in GetHeader.
        /// </summary>
        public string GetFooter(Print2 print2)
        {
            string result = string.Empty;
            result += print2.table(false);
            result += print2.div();
            result += "<!--footer part2-->\n";
            return result;
        }

        /// <summary>
        /// Issues a quoted id such as "rsid2.1" on the first call and advances the counter. The id
        /// is also kept in LastRowSpanId for CheckRowSpan.
        /// </summary>
        private string GetRowSpanId()
        {
            string result = string.Empty;
            LastRowSpanId = "\"rsid2." + rowspan_count.ToString() + "\"";
            result = " id=" + LastRowSpanId;
            rowspan_count++;
            return result;
        }

        private string SetRowSpan(string s, string id, int c)
        {
            return string.Empty;
        }

        public bool IsTable()
        {
            return true;
        }
      /// <summary>
      /// Builds a new Part2_Data from ItemList on every read. With noLegalFields checked, all four
      /// lists are empty regardless of the rows still on screen.
      /// </summary>
      public Part2_Data Data
      {
        get
        {
          IEnumerable<IOEItemData> a = ItemList.Select(i => i.Data);
          // An undetermined checkbox counts as unchecked.
          bool b = noLegalFields.IsChecked != null && noLegalFields.IsChecked.Value;
          return new Part2_Data()
          {
            NoLegalFields = b,
            Lands = b ? Enumerable.Empty<IOEItemData>().ToList<IOEItemData>() : a.Where(d => d.Class == IOEItemCls.Lands).ToList<IOEItemData>(),
            OtherEstates = b ? Enumerable.Empty<IOEItemData>().ToList<IOEItemData>() : a.Where(d => d.Class == IOEItemCls.OtherEstates).ToList<IOEItemData>(),
            Vehicles = b ? Enumerable.Empty<IOEItemData>().ToList<IOEItemData>() : a.Where(d => d.Class == IOEItemCls.Vehicles).ToList<IOEItemData>(),
            Securities = b ? Enumerable.Empty<IOEItemData>().ToList<IOEItemData>() : a.Where(d => d.Class == IOEItemCls.Securities).ToList<IOEItemData>()
          };
        }
        // Applies the checkbox and grid state first. Items are then added through SetItem only
        // when NoLegalFields is false, with null lists treated as empty. Existing rows are not
        // cleared here, so new items are appended to ItemList.
        set
        {
          noLegalFields.IsChecked = value.NoLegalFields;
          SetEnabledGrid(!value.NoLegalFields);
          if (!value.NoLegalFields)
          {
            IEnumerable<IOEItemData>
              a = value.Lands ?? Enumerable.Empty<IOEItemData>(),
              b = value.OtherEstates ?? Enumerable.Empty<IOEItemData>(),
              d = value.Securities ?? Enumerable.Empty<IOEItemData>(),
              e = value.Vehicles ?? Enumerable.Empty<IOEItemData>();
            foreach (IOEItemData x in a.Concat(b).Concat(d).Concat(e))
              SetItem(x);
          }
        }
    }

    /// <summary>
    /// Returns the data gathered by the latest print pass, not the live Data.
    /// </summary>
    public IEnumerable<BaseData> GetPrintData(Print2 print2)
    {
        return new BaseData[] { new Model() { ExpencesData = m_PrintData } };
    }

    public void ResetPrintData()
    {
        m_PrintData = new Part2_Data();
    }


        #endregion
        /// <summary>
        /// Enables or disables the header and all four group grids together, dimming them to 0.3
        /// opacity when disabled.
        /// </summary>
        private void SetEnabledGrid(bool value)
        {
            HeaderGrid.IsEnabled = value;            
            LandsGrid.IsEnabled = value;
            OtherGrid.IsEnabled = value;
            CarsGrid.IsEnabled = value;
            SecurityGrid.IsEnabled = value;

            double i = 1;
            if (!value)
            {
                i = 0.3;
            }
            HeaderGrid.Opacity = i;
            LandsGrid.Opacity = i;
            OtherGrid.Opacity = i;
            CarsGrid.Opacity = i;
            SecurityGrid.Opacity = i;
        }

        private void noLegalFields_Checked(object sender, RoutedEventArgs e)
        {
            SetEnabledGrid(false);
        }

        private void noLegalFields_Unchecked(object sender, RoutedEventArgs e)
        {
            SetEnabledGrid(true);
        }
    }
}

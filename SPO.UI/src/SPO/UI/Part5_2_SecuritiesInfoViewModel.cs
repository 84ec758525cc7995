/*
 * Section 5.2 page for other securities. A WorkViewModelCollection pairs each IS52ItemData in
 * Item.Items with an editor and a row view model. The page exposes an add command, the rows, their
 * parity flags and Itogo, a total over both securities sections. For IPrint, GetHeader opens the
 * table, GetBlock and Next run until Eof with one row per item, or a single "нет" row when the
 * list is empty, and the last block closes the table and adds the total. Back replays blocks from
 * a saved checkpoint to step back one block. A help window is opened once and cleared when it
 * closes.
 */
using SPO.ControlLibraryGreen;
using SPO.DataClass;
using SPO.UI.MethodsWindows;
using System;
using System.Linq;
using System.Windows.Input;

namespace SPO.UI
{
	//Сведения о ценных бумагах и иных финансовых вложениях
    public class Part5_2_SecuritiesInfoViewModel : ViewModelBasePart<Part5_2Data>, IPrint
	{
		/// <summary>
		/// Text for the single print row written when the list has no items.
		/// </summary>
		const string no = "нет";

		private CommonHeaderViewModel sharedHeaderViewModel;
		private WorkViewModelCollection<IS52ItemData, IS52ItemDataViewModel, ItemIS52ItemDataViewModel>  workViewModelCollectionItem;
		private RelayCommand addItemCommand;

		public Part5_2_SecuritiesInfoViewModel(string title, 
            Action<bool> goback,
			Action<bool> goforward)
			: base(title, 
                goback,
                goforward)
		{
			if (goforward == null)
				throw new ArgumentNullException("Part5_2_SecuritiesInfoViewModel.goforward");

			if (goback == null)
				throw new ArgumentNullException("Part5_2_SecuritiesInfoViewModel.goback");

			sharedHeaderViewModel = new CommonHeaderViewModel("Раздел 5.2 Иные ценные бумаги");
			sharedHeaderViewModel.IsVisibleHelpButton = false;
			HeaderContent = sharedHeaderViewModel;

			// Initialize reads Item.Items, so it must run after the base constructor has set Item.
			Initialize();
		}

		private void Initialize()
		{
			// Each call builds a new collection and command, so the bound properties must be
			// re-notified afterwards, as the copy handler does.
			workViewModelCollectionItem = new WorkViewModelCollection<IS52ItemData, IS52ItemDataViewModel, ItemIS52ItemDataViewModel>(Item.Items);
            addItemCommand = new RelayCommand(workViewModelCollectionItem.OnAdd);
			workViewModelCollectionItem.OnRefresh += OnRefreshWorkViewModelCollectionItem;
		}

		/// <summary>
		/// Called after other securities data has been copied into the model. It rebuilds the
		/// collection over the current items and re-notifies the bound properties.
		/// </summary>
		public void CopyOtherSecuritiesInformationDataHandler(object sender, CopyEventOtherSecuritiesInformationDataArg args)
		{
			Initialize();
			NotifyPropertyChanged("AddItemCommand");
			NotifyPropertyChanged("SourceViewItemCollectionItem");
			NotifyPropertyChanged("IsShowViewItemCollectionItem");
			NotifyPropertyChanged("IsOddViewItemsItem");

			Validate();
		}

		public override Part5_2Data CreateFactoryDataItem()
		{
			// Returns the shared model's instance, so edits here are the same data that CalcItogo
			// and ItemList read.
			return Globals.ModelInstance.OtherSecuritiesData;
		}

		public string HeaderColumn1
		{
			get
			{
				return "Вид ценной бумаги";
			}
		}
		public string HeaderColumn2
		{
			get
			{
				return "Лицо, выпустившее ценную бумагу";
			}
		}

		public string HeaderColumn3
		{
			get
			{
				return "Номинальная величина обязательства, руб.";
			}
		}

		public string HeaderColumn4
		{
			get
			{
				return "Общее количество";
			}
		}

		public string HeaderColumn5
		{
			get
			{
				return "Общая стоимость, руб.";
			}
		}

		public string HeaderButtonAdd
		{
			get
			{
				return "Добавить";
			}
		}

        public ICommand AddItemCommand
		{
			get
			{
				return addItemCommand;
			}
		}

        public System.Collections.Generic.IEnumerable<ItemIS52ItemDataViewModel> SourceViewItemCollectionItem
		{
			get
			{
				return workViewModelCollectionItem.RowsViewModelCollection;
			}
		}

		public bool IsShowViewItemCollectionItem
		{
			get
			{
				// Count() enumerates the rows each time the flag is read.
				return SourceViewItemCollectionItem.Count() > 0;
			}
		}

		public bool IsOddViewItemsItem
		{
			get
			{
				// For example, 3 rows give true and 2 give false; with 0 rows it is false, so
				// IsEvenViewItemsItem is true.
				return IsShowViewItemCollectionItem && SourceViewItemCollectionItem.Count() % 2 != 0;
			}
		}

		public bool IsEvenViewItemsItem
		{
			get
			{
				return !IsOddViewItemsItem;
			}
		}

		private void OnRefreshWorkViewModelCollectionItem(object sender, EventArgs e)
		{
			NotifyPropertyChanged("IsShowViewItemCollectionItem");
			NotifyPropertyChanged("IsOddViewItemsItem");
			NotifyPropertyChanged("IsEvenViewItemsItem");
			// Itogo is re-raised because adding or removing rows changes the total.
			NotifyPropertyChanged("Itogo");
		}

		public string HeaderCalcItogo
		{
			get
			{
				return "Суммарная декларированная стоимость ценных бумаг, включая доли участия в коммерческих организациях";
			}
		}

		public string Itogo
		{ get { return CalcItogo(); } }
		
		/// <summary>
		/// Adds GetSum of every item in section 5.1 and section 5.2. For example, 5.1 sums of 100
		/// and 50 and a 5.2 sum of 25 give 175.
		/// </summary>
		private string CalcItogo()
		{
			decimal sum = 0;
			
			foreach (IS51ItemData data in Globals.ModelInstance.SecuritiesData.Items)
			{
				sum += data.GetSum();
			}
			
			foreach (IS52ItemData data in Globals.ModelInstance.OtherSecuritiesData.Items)
			{
				sum += data.GetSum();
			}
			
			return Const.FormatNumber(sum);
		}

		#region IPrint

        BaseDataObservableCollection<IS52ItemData> ItemList
		{
			get
			{
				return Globals.ModelInstance.OtherSecuritiesData.Items;
			}
		}
		
		/// <summary>
		/// One twentieth of the page width, the unit for GetColWidthByNum.
		/// </summary>
		int width;
		/// <summary>
		/// Position of the next item in ItemList to print; it moves independently of blockIndex.
		/// </summary>
		int index;
		/// <summary>
		/// Running column number passed to GetColWidthByNum while a row is built.
		/// </summary>
		int colnum;
		bool IsFirst;
		
		public void First(Print print)
		{
			// Column units are 1, 5, 6, 3, 3 and 3; with page_width 2000 the unit is 100 and the
			// columns are 100, 500, 600, 300, 300 and 300.
			width = print.page_width / 20;
			blockCount = 0;
			// One block per item, or a single block for the "нет" row when the list is empty.
			if (ItemList.Count > 0)
			{
				blockCount += ItemList.Count;
			}
			else
			{
				blockCount ++;
			}

			blockIndex = 0;
			index = 0;
			FIsTable = true;
			IsFirst = true;
			// Collects the items printed so far; it is returned with each block and from
			// GetPrintData.
			m_PrintData = new Part5_2Data();
		}
		
		public bool Eof()
		{
			return blockIndex >= blockCount;
		}
		
		public void Next()
		{
			blockIndex ++;
		}
		
		public PrintResult GetBlock(Print print)
		{
			PrintResult result = null;

			// Printing state is reset lazily when the first block is requested.
			if (blockIndex == 0)
			{
				First(print);
			}

			result = GetBlockN(print);
			
			// The last block closes the table and writes the section total. FIsTable is cleared so
			// GetFooter does not close the table again.
			if (blockIndex == blockCount - 1)
			{
				result.Html += print.table(false);
				result.Html += print.div(htmlAlignType.left, 10.0, "");
				result.Html += "Итого по разделу 5 \"Сведения о ценных бумагах\" суммарная декларированная стоимость ценных бумаг, включая доли участия в коммерческих организациях (руб.), " + Itogo + ".\n";
				result.Html += print.div();
				FIsTable = false;
			}

			return result;
		}
		
		private PrintResult GetBlockN(Print print)
		{
			string html = string.Empty;
			
			IS52ItemData curData = null;
			IS52ItemData printData = null;
		
			if (ItemList.Count > 0)
			{
				// Relies on each block consuming exactly one item in order, so index stays in step
				// with blockIndex.
				curData = ItemList[index];
				printData = curData;
				m_PrintData.Items.Add(printData);
				
				string number = (index + 1).ToString();
				
				colnum = 0;
				html += "<tr>\n";
				html += print.td(number, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print.td(printData.View, htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print.td(printData.GetOrgInfo(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print.td(Const.FormatNumber(printData.GetAOTO()), htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print.td(printData.Total, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print.td(Const.FormatNumber(printData.GetSum()), htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
				html += "</tr>\n";
				index ++;
			}
			else
			{
				html += "<tr>\n";
				// Item cells pass 0 and a column width here; this cell passes 6 and no width.
				html += print.td(no, htmlAlignType.left, 6);
				html += "</tr>\n";
			}
			
			// ClosingTag carries the markup that closes the table and its div.
			return new PrintResult { Html = html, PrintModel = new Model{ OtherSecuritiesData = m_PrintData }, ClosingTag = "</table></div>"};
		}
		
		private int GetColWidthByNum(int col)
		{
			int colWidth = 0;
			switch(col)
			{
				case 1: colWidth = width; break;
				case 2: colWidth = width * 5; break;
				case 3: colWidth = width * 6; break;
				case 4: colWidth = width * 3; break;
				case 5: colWidth = width * 3; break;
				case 6: colWidth = width * 3; break;

				// Any column number outside 1 to 6 gets width 0.
				default: break;
			}
			
			return colWidth;
		}
		
		public string GetHeader(Print print)
		{
			string html = string.Empty;
			
			html += "<!--header part5.2-->\n";
			html += print.div(htmlAlignType.center, print.PaddingPageHeader, print.ClassNameHeaderTable);
			
			html += @"<h3>Раздел 5. Сведения о ценных бумагах";
			// The top of the section heading may carry a continuation marker from
			// GetContinueSectionTop.
			html += print.GetContinueSectionTop(Section, print.SectionCount, "Countinue");
			html += "</h3>\n";
			html += "<h4>5.2. Иные ценные бумаги</h4>\n";
			html += print.div();
			html += print.table(true, true, "100%");
			
			colnum = 0;
			html += "<tr>\n";
			html += print.td("N<br>п/п", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("Вид ценной бумаги<sup>18</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("Лицо, выпустившее ценную<br>бумагу", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("Номинальная<br>величина<br>обязательства<br>(руб.)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("Общее<br>количество", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("Общая<br>стоимость<sup>19</sup><br>(руб.)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += "</tr>\n";
			
			colnum = 0;
			html += "<tr>\n";
			html += print.td("1", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("2", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("3", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("4", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("5", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print.td("6", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += "</tr>\n";
			
			if (!IsFirst)
			{
				IsFirst = true;
			}
			return html;
		}
		
		public string GetFooter(Print print)
		{
			string html = string.Empty;
			
			// The table is closed here only if the last block has not already closed it.
			if (FIsTable)
			{
				html += print.table(false);
			}
			html += print.div();
			html += "<!--footer part5.2-->\n";
			
			return html;
		}
		
		/// <summary>
		/// Steps back one block. First resets the state, then the saved checkpoint is restored and
		/// blocks are replayed up to blockIndex - 1, which rebuilds index and m_PrintData. For
		/// example, from checkpoint 0 with blockIndex 3, blocks 0 and 1 are replayed, ending at
		/// blockIndex 2 and index 2.
		/// </summary>
		public void Back(Print print)
		{
			int prev = blockIndex - 1;
			
			First(print);
			
			index = m_PrevIndex;
			blockIndex = m_PrevBlockIndex;

			while (blockIndex < prev)
			{
				GetBlock(print);
				blockIndex ++;
			}

			// The checkpoint is moved here so the next Back replays from this point rather than
			// from the start.
			m_PrevBlockIndex = blockIndex;
			m_PrevIndex = index;
			
			IsFirst = true;
		}
		
		public bool IsTable()
		{
			return FIsTable;
		}
		
		private bool FIsTable = true;
		
		int blockIndex;
		
		private int m_PrevBlockIndex;
		private int m_PrevIndex;
		
		int blockCount;
		
		private Part5_2Data m_PrintData = new Part5_2Data();
		
		/// <summary>
		/// Clears the checkpoint so that a later Back replays from the first block.
		/// </summary>
		public void ResetCounters()
		{
			m_PrevBlockIndex = 0;
			m_PrevIndex = 0;
		}
		
		public SectionType Section
		{
			get { return SectionType.Part5_2; }
		}
		
		public System.Collections.Generic.IEnumerable<BaseData> GetPrintData(Print print)
		{
			return new BaseData[] {new Model { OtherSecuritiesData = m_PrintData } };
		}

		public void ResetPrintData()
		{
			m_PrintData = new Part5_2Data();
		}
		
		public Note[] GetNotes()
		{
			// Notes 18 and 19 match the superscripts in the GetHeader column titles.
			return new Note[]{
				new Note{
					Number = 18, Message = "Указываются все ценные бумаги по видам (облигации, векселя и другие), за исключением акций, указанных в подразделе 5.1 \"Акции и иное участие в коммерческих организациях и фондах\"."},
				new Note{
					Number = 19, Message = "Указывается общая стоимость ценных бумаг данного вида исходя из стоимости их приобретения (если ее нельзя определить - исходя из рыночной стоимости или номинальной стоимости). Для обязательств, выраженных в иностранной валюте, стоимость указывается в рублях по курсу Банка России на отчетную дату."}
			};
		}

        public bool IsSignature
        {
            get
            {
                return false;
            }
        }
		#endregion

		#region Help

		private Part52MethodWindow HelpWindow
		{ get; set; }

		public override void OnOpenHelpCommand(object paremeter)
		{
			// Only one help window is open at a time; Help_Closed clears the reference so the next
			// call opens a new one.
			if (HelpWindow == null)
			{
				HelpWindow = new Part52MethodWindow();
				HelpWindow.Closed += Help_Closed;
				HelpWindow.Show();
			}
		}

		void Help_Closed(object sender, EventArgs e)
		{
			HelpWindow = null;
		}

		#endregion

        public override bool IsModifed
        {
            get
            {
                // True when the page or the row collection reports a change; setting the flag
                // pushes it to both.
                return base.IsModifed ||
                    (workViewModelCollectionItem != null && workViewModelCollectionItem.IsModifed);
            }
            set
            {
                base.IsModifed = value;

                if (workViewModelCollectionItem != null)
                    workViewModelCollectionItem.IsModifed = value;
            }
        }
	}
}

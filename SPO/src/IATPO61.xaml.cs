/*
 * Builds the page for section 6.1, real estate held in use, as a grid of row controls backed by
 * ItemList, and prints that list as an HTML table. Rows come from the Data setter, or from the add
 * dialog, and each row keeps a back-reference to its grid, title and list names so that edit and
 * delete can work on it later. Adding, editing and deleting rows marks the parent page as
 * modified. Printing is a cursor over ItemList: First resets the counters, GetBlock emits one
 * table row per item (or a single "нет" row when empty), Next and Eof step through, and Back
 * replays from the start. Each printed item is also collected into m_PrintData, which goes back as
 * the print model.
 */
using SPO.DataClass;
using SPO.Main;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SPO.Print;

namespace SPO
{
	public partial class IATPO61 : ISaveList, ILoad, IChecks, IPrint2
	{
		/// <summary>
		/// Printed in the single placeholder row when the section has no items.
		/// </summary>
		const string no = "нет";
		GlobalData gData;
		/// <summary>
		/// Position of this page in the parent page's navigation; passed to GoBack and GoNext.
		/// </summary>
		int PageIndex;

		SectionType section;
		public SectionType Section { get { return section; } }


		/// <summary>
		/// Fill is good unless the assembled section data fails its own Validate; an empty list
		/// passes exactly when Part6_1Data.Validate accepts it.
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

		public string caption()
		{
			return Caption;
		}

		/// <summary>
		/// Holds the rows in display and print order; the grid children are rebuilt from this list
		/// on delete, so it is the source of truth.
		/// </summary>
		List<IATPO61Item> ItemList = new List<IATPO61Item>();

        string Caption = "Объекты недвижимого имущества, находящегося в пользовании";
		public IATPO61(GlobalData AGlobalData, int AIndex)
		{
			InitializeComponent();

			gData = AGlobalData;
			PageIndex = AIndex;

			section = SectionType.ATPO61;
		}

		private void BtPrev_Click(object sender, RoutedEventArgs e)
		{
			gData.ParentPage.GoBack(PageIndex);
		}

		private void BtNext_Click(object sender, RoutedEventArgs e)
		{
			gData.ParentPage.GoNext(PageIndex);
		}




		public string GetFileNameTemplate()
		{
			return Const.TemplateFileName;
		}


        /// <summary>
        /// Adds one loaded row using the same list names as Add_Click; returns false and adds
        /// nothing for a null entry.
        /// </summary>
        private bool SetItem(SPO.DataClass.IATPO61ItemData ItemData)
		{
			if (ItemData != null)
			{
				var names = new List<string>();
                names.Add("ORE3");
                names.Add("BasisUse");
                LoadRowItem(GridP61List, names, Caption, ItemData);
			}
			else
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// A row is added and the page marked modified only when the dialog was confirmed.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {

            var names = new List<string>();
            names.Add("ORE3");
            names.Add("BasisUse");

            if (AddRowItem(GridP61List, names, Caption))
            {
                IsModifed = true;
            }
        }

		/// <summary>
		/// Creates the row control, wires its edit and delete buttons back to this page, and
		/// records its grid, title and list names in Info for later edit and delete handlers.
		/// </summary>
		private void LoadRowItem(System.Windows.Controls.Grid g,List<string> ListSprs, string ATitle, IATPO61ItemData AData)
		{
			IATPO61Item IATPO61Item = new IATPO61Item();
			IATPO61Item.OnButtonEditClick += new System.EventHandler<RoutedEventArgs>(OnButtonEditClick);
            IATPO61Item.OnButtonDeleteClick += new System.EventHandler<RoutedEventArgs>(OnButtonDeleteClick);

			IATPO61Item.Info = new ItemInfo
			{
				OwneredGrid = g,
				OwneredTitle = ATitle,
				OwneredSprs = ListSprs
			};

            // Validation state is attached before Data is assigned, so the row has it when its
            // data arrives.
            IATPO61Item.ValidateDate = Const.GetStateOnValidate(gData, IATPO61Item.OnChangedStateOnHandler);

			IATPO61Item.Data = AData;

			// The list and the grid must get the item together; printing and the Data getter read
			// ItemList only.
			ItemList.Add(IATPO61Item);
			Const.AddRowToGrid(g, IATPO61Item);
		}

        /// <summary>
        /// Opens a new-entry dialog (no existing item passed) with the info and question buttons
        /// wired to this page's help texts, and appends a row only on a true DialogResult.
        /// </summary>
        private bool AddRowItem(System.Windows.Controls.Grid g, List<string> ListSprs, string ATitle)
        {
            bool result = false;

            IATPO61Window wnd = new IATPO61Window(gData, ListSprs, null);
			wnd.Title = ATitle;
			wnd.SetChildFontSize = 13;


            wnd.BtInfo1.Click += new EventHandler<System.Windows.RoutedEventArgs>(MethodInfoClick1);
            wnd.BtInfo2.Click += new EventHandler<System.Windows.RoutedEventArgs>(MethodInfoClick2);
            wnd.BtInfo3.Click += new EventHandler<System.Windows.RoutedEventArgs>(MethodInfoClick3);

            wnd.BtQuestion4.Click += new EventHandler<System.Windows.RoutedEventArgs>(MethodQuestionClick1);
			wnd.ShowInfoBtn();
			wnd.ShowDialog();
            
            // DialogResult is a nullable bool; a closed or cancelled window gives false or null
            // and nothing is added.
            if (wnd.DialogResult == true)
            {
                LoadRowItem(g, ListSprs, ATitle, wnd.Data);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// After confirmation, removes the sender row and rebuilds the whole grid from ItemList, so
        /// the rows that remain stay contiguous and in order.
        /// </summary>
        void OnButtonDeleteClick(object sender, RoutedEventArgs e)
		{
			if (Const.AskDelRow())
			{
                var item = (IATPO61Item)sender;
				var g = item.Info.OwneredGrid;
                // The item must leave ItemList before the rebuild below, or it would be re-added
                // to the grid.
                ItemList.Remove(item);

				// Clearing both row definitions and children lets AddRowToGrid lay rows out again
				// from the top.
				g.RowDefinitions.Clear();
				g.Children.Clear();

				foreach (var i in ItemList)
				{
					Const.AddRowToGrid(g, i);
				}
				IsModifed = true;
			}
		}

		/// <summary>
		/// Reopens the dialog on the existing row with the title and list names saved in its Info;
		/// on confirmation the row gets the dialog's data and the page is marked modified.
		/// </summary>
		void OnButtonEditClick(object sender, RoutedEventArgs e)
		{
            var item = (IATPO61Item)sender;

			IATPO61Window wnd = new IATPO61Window(gData, item.Info.OwneredSprs, item);
			wnd.Title = item.Info.OwneredTitle;
			wnd.SetChildFontSize = 13;

            wnd.BtInfo1.Click += new EventHandler<System.Windows.RoutedEventArgs>(MethodInfoClick1);
            wnd.BtInfo2.Click += new EventHandler<System.Windows.RoutedEventArgs>(MethodInfoClick2);
            wnd.BtInfo3.Click += new EventHandler<System.Windows.RoutedEventArgs>(MethodInfoClick3);

            wnd.BtQuestion4.Click += new EventHandler<System.Windows.RoutedEventArgs>(MethodQuestionClick1);
			wnd.ShowInfoBtn();
            wnd.ShowDialog();
			

            if (wnd.DialogResult == true)
            {
				IsModifed = true;

                // Validation state is refreshed before the new data is assigned, the same order
                // used in LoadRowItem.
                item.ValidateDate = Const.GetStateOnValidate(gData, item.OnChangedStateOnHandler);

                item.Data = wnd.Data;
            }
        }

        private void MetodInfo_Click(object sender, RoutedEventArgs e)
		{
			gData.ParentPage.ShowMethodWin((int)MethodList.Part61);
		}

        private void MethodInfoClickHeader(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run("Указываются по состоянию на отчетную дату.")));
            gData.ParentPage.SetInfoWinCaption(BtInfoHeader.ButtonToolTip);
        }

        private void MethodInfoClick1(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run("Указывается вид недвижимого имущества (земельный участок, жилой дом, дача и другие).")));
            gData.ParentPage.SetInfoWinCaption(BtInfo1.ButtonToolTip);
        }


        private void MethodInfoClick2(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run("Указываются вид пользования (аренда, безвозмездное пользование и другие) и сроки пользования.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo2.ButtonToolTip);
        }


        private void MethodInfoClick3(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run("Указываются основание пользования (договор, фактическое предоставление и другие), а также реквизиты (дата, номер) соответствующего договора или акта.")));
            gData.ParentPage.SetInfoWinCaption(BtInfo3.ButtonToolTip);
        }


        private void MethodQuestionClick1(object sender, RoutedEventArgs e)
        {
            gData.ParentPage.ShowInfoWin(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run("Площадь необходимо указать согласно документам на имущество.")));
            gData.ParentPage.SetInfoWinCaption(BtQuestion1.ButtonToolTip);
        }



        /// <summary>
        /// Modified flag is not stored here; it reads and writes the parent page's shared flag.
        /// </summary>
        bool IsModifed
		{
			get
			{
				return gData.ParentPage.GetModifed();
			}
			set
			{
				gData.ParentPage.SetModifed(value);
			}
		}

		/// <summary>
		/// Collects the address of every row whose address text is non-empty, in list order.
		/// </summary>
		public List<AddressSystemData> PlaceOfRegs()
		{
			var list = new List<AddressSystemData>();
			foreach (var i in ItemList)
			{
				if (!string.IsNullOrEmpty(i.Data.Address.ToString()))
				{
					list.Add(i.Data.Address);
				}
			}
			return list;
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
            BtNext.IsEnabled = true;
            BtPrev.IsEnabled = true;
		}

		private void Page_LostFocus(object sender, RoutedEventArgs e)
		{

		}

		#region ---- Part map print ----
		#region ---- Print ----

		/// <summary>
		/// Footnotes 1 to 4 match the superscripts placed in the header captions and the texts
		/// shown by the info buttons.
		/// </summary>
		public Note[] GetNotes()
		{
			var notes = new Note[4];

            notes[0] = new Note()
            {
                Number = 1,
                Message = "Указываются по состоянию на отчетную дату."
            };

			notes[1] = new Note()
			{
				Number = 2,
                Message = "Указывается вид недвижимого имущества (земельный участок, жилой дом, дача и другие)."
			};

			notes[2] = new Note()
			{
				Number = 3,
                Message = "Указываются вид пользования (аренда, безвозмездное пользование и другие) и сроки пользования."
			};
            
            notes[3] = new Note()
			{
				Number = 4,
                Message = "Указываются основание пользования (договор, фактическое предоставление и другие), а также реквизиты (дата, номер) соответствующего договора или акта."
			};

			return notes;
		}


		/// <summary>
		/// width is one twentieth of the page width; blockCount is the number of print blocks for
		/// this run.
		/// </summary>
		int blockCount;
		int width;

		/// <summary>
		/// Starts a print pass: resets counters, clears collected print data, and sets one block
		/// per item, or one block for the "нет" row when the list is empty.
		/// </summary>
		public void First(Print2 print2)
		{
            // Column widths sum to 1+4+4+4+4+3 = 20 units, so with page_width 1000 width is 50 and
            // the columns are 50, 200, 200, 200, 200 and 150; integer division drops any remainder
            // (1010 also gives 50).
            width = print2.page_width / 20;
			blockCount = 0;
            if (m_PrintData.Items == null)
            {
                m_PrintData.Items = new List<IATPO61ItemData>();
            }

			m_PrintData.Items.Clear();

			if (ItemList.Count > 0)
			{
                blockCount += ItemList.Count;
			}
			else
			{
				blockCount += 1;
			}

			blockIndex = 0;
			index = 0;
            IsFirst = true;
		}

		int blockIndex;

		/// <summary>
		/// With an empty list blockCount is 1, so exactly one placeholder block is printed before
		/// Eof is true.
		/// </summary>
		public bool Eof()
		{
			return blockIndex >= blockCount;
		}

		public void Next()
		{
			blockIndex += 1;
		}

		int m_PrevBlockIndex = 0;
		int m_PrevIndex = 0;

		/// <summary>
		/// Steps back one block by resetting and replaying GetBlock from the saved position up to
		/// blockIndex - 1. Example: after three blocks, with saved counters 0, it replays items 0
		/// and 1, leaving index 2 so item 2 prints again next, and saves 2/2 as the new start.
		/// </summary>
		public void Back(Print2 print2)
		{
			int prev = blockIndex - 1;
			First(print2);
			index = m_PrevIndex;
			blockIndex = m_PrevBlockIndex;
			// Replay is needed because GetBlockN advances index and appends to m_PrintData; moving
			// only blockIndex would leave both out of step.
			while (blockIndex < prev)
			{
                GetBlock(print2);
				blockIndex += 1;
			}
			m_PrevBlockIndex = blockIndex;
			m_PrevIndex = index;
			IsFirst = true;
		}

		/// <summary>
		/// Clears the replay start used by Back, so the next Back replays from the first block.
		/// </summary>
		public void ResetCounters()
		{
			m_PrevBlockIndex = 0;
			m_PrevIndex = 0;
		}

		/// <summary>
		/// The first block, at blockIndex 0, starts a fresh pass through First, so a print can
		/// begin without an explicit First call.
		/// </summary>
		public PrintResult GetBlock(Print2 print2)
		{
			if (blockIndex == 0)
			{
                First(print2);
			}
            return GetBlockN(print2);
		}

		int index = 0;
		int colnum;
		bool IsFirst;

		/// <summary>
		/// Each call emits the row for ItemList[index] and advances index; with no items it emits
		/// the "нет" row. It relies on Eof, not on its own bounds check, to stop before index
		/// passes the end.
		/// </summary>
		private PrintResult GetBlockN(Print2 print2)
		{
			string html = string.Empty;

			IATPO61Item item = null;
            IATPO61ItemData data = null;
			if (ItemList.Count > 0)
			{
				item = ItemList[index];
                data = item.Data;

                if (m_PrintData.Items == null)
                {
                    m_PrintData.Items = new List<IATPO61ItemData>();
                }

				// Printed items accumulate in print order, so the print model matches the rows
				// already emitted.
				m_PrintData.Items.Add(data);

				string index_string = (index + 1).ToString();

				colnum = 0;
				html += "<tr>\n";
				html += print2.td(index_string, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(data.GetTitle(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(data.GetViewTerms(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(data.GetBase(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(data.Address.ToString(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
                html += print2.td(data.Area, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
				html += "</tr>\n";
				// index moves only here; blockIndex is advanced separately by Next or Back.
				index++;
			}
			else
			{
				html += "<tr>\n";
				// One cell spanning all six columns of the header.
				html += print2.td(no, htmlAlignType.left, 6) ;
				html += "</tr>\n";
			}

            // ClosingTag closes the table and div that GetHeader opened.
            return new PrintResult()
            {
                Html = html,
                PrintModel = new DataClass.Model() { ObligationsRealEstatesData = m_PrintData },
                ClosingTag = "</table></div>"
            };
		}

		/// <summary>
		/// Opens the section heading, a wrapping div and the table, then writes the caption row and
		/// the 1 to 6 column-number row, using the same widths as the data rows.
		/// </summary>
		public string GetHeader(Print2 print2)
		{


			string html = string.Empty;

			html += "<!--header part6.1-->\n";

			html += print2.div(htmlAlignType.center, print2.PaddingPageHeader, "LongNameHeaderTable");
			html += "<h3>Раздел 6. Сведения об обязательствах имущественного характера</h3>\n";
			html += "<h4><p>6.1. Объекты недвижимого имущества, находящиеся</p><p>в пользовании<sup>1</sup>";
			html += print2.GetContinueSectionTop(Section, print2.SectionCount, "ContinueLongName");
			html += "</p></h4>\n";

			html += print2.div();
			html += print2.table(true, true, "100%");

			colnum = 0;
			html += "<tr>\n";
            html += print2.td("N<br>п/п", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("Вид<sup>2</sup> имущества", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("Вид и сроки<sup>3</sup><br>пользования", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("Основание<sup>4</sup><br>пользования", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("Местонахождение (адрес)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
            html += print2.td("Площадь<br>(кв.м)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += "</tr>\n";

			colnum = 0;
			html += "<tr>\n";
			html += print2.td("1", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("2", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("3", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("4", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("5", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("6", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += "</tr>\n";

			// After a header, IsFirst is always true.
			if (!IsFirst)
			{
				IsFirst = true;
			}

			return html;
		}

		/// <summary>
		/// Returns widths in units of width for columns 1 to 6; any other number gives 0.
		/// </summary>
		private int GetColWidthByNum(int col)
		{
			int ret = 0;
			switch (col)
			{
				case 1:
					ret = width * 1;
					break;
				case 2:
					ret = (width * 4);
					break;
				case 3:
					ret = (width * 4);
					break;
				case 4:
					ret = (width * 4);
					break;
				case 5:
					ret = (width * 4);
					break;
				case 6:
					ret = (width * 3);
					break;
			}
			return ret;
		}


		/// <summary>
		/// Closes the table and the div opened by GetHeader, in reverse order.
		/// </summary>
		public string GetFooter(Print2 print2)
		{
			string html = string.Empty;
			html += print2.table(false);
			html += print2.div();
			html += "<!--footer part6.1-->\n";
			return html;
		}


		public bool IsTable()
		{
			return true;
		}

		/// <summary>
		/// Get builds a new snapshot from the rows' current data on each call.
		/// </summary>
		public Part6_1Data Data
		{
			get
			{
				return new Part6_1Data()
				{
					Items = ItemList.Select(i => i.Data).ToList()
				};
			}
			// Set appends rows and does not clear existing ones; a null Items is treated as empty,
			// and null entries are skipped by SetItem.
			set
			{
				var items = value.Items ?? Enumerable.Empty<IATPO61ItemData>();

				foreach (var i in items)
				{
					SetItem(i);
				}
			}
		}

		/// <summary>
		/// Filled during printing by First and GetBlockN, and exposed through GetPrintData and each
		/// PrintResult.
		/// </summary>
		Part6_1Data m_PrintData = new Part6_1Data();

		/// <summary>
		/// Returns the data collected so far in this print pass, wrapped as a single model.
		/// </summary>
		public System.Collections.Generic.IEnumerable<BaseData> GetPrintData(Print2 print2)
		{
			return new BaseData[] { new DataClass.Model() { ObligationsRealEstatesData = m_PrintData } };
		}

		/// <summary>
		/// Replaces the collected print data with a new empty object instead of clearing the old
		/// list.
		/// </summary>
		public void ResetPrintData()
		{
			m_PrintData = new Part6_1Data();
		}
		#endregion
		#endregion
	}
}

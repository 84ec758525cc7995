/*
 * Backs one WPF page that edits a list of participation rows, each an IS51Item control holding an
 * IS51ItemData, kept in ItemList and shown in GridIS51List in the same order. Rows come from the
 * Data setter, from the add dialog or from a copy event; adding, editing and deleting mark the
 * parent page modified and ask it to recompute the part-5 total, which GetSumAll can supply.
 * Printing is a cursor protocol: First resets counters, GetBlock returns one HTML table row per
 * item (or one placeholder row when the list is empty) while collecting the printed data into
 * m_PrintData, Next advances, and Eof ends the run. GetHeader opens the table that GetFooter
 * closes, and Back steps back one block by replaying blocks from a saved position.
 */
#region Using directives

using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Microsoft.Win32;
using SPO.Main;
using SPO.DataClass;
using System.Diagnostics;
using System.Windows;
using System.Linq;
using System.Collections.Generic;

#endregion

namespace SPO
{
	public partial class InformationSecurities_5 : System.Windows.Controls.Page, SPO.Main.ISaveList, SPO.Main.ILoad, SPO.Main.IChecks, SPO.Main.IPrint2
	{
		#region Implementation of ILoad
		/// <summary>
		/// Data builds a fresh Part5_1Data from the current rows on each read, so validation always
		/// sees the live list; the result is false only when that validation fails.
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
		#endregion

		#region ISaveList Members

		public string caption()
		{
			return Caption;
		}

		public SectionType Section
		{
			// Set once in the constructor to Part5, and also passed to GetContinueSectionTop when
			// printing the header.
			get { return section; }
		}
		#endregion

		#region local var

		/// <summary>
		/// Printed as the only cell of the table when there are no rows.
		/// </summary>
		private const string no = "нет";
		/// <summary>
		/// Passed back to the parent's GoBack/GoNext so it knows which page is navigating.
		/// </summary>
		int PageIndex = 0;
		GlobalData gData = null;
		/// <summary>
		/// Order here is the grid row order, the print order and the 1-based serial numbers printed
		/// in column 1.
		/// </summary>
		private List<IS51Item> ItemList = new List<IS51Item>();
		private SectionType section;
		string Caption = "Акции и иное участие в коммерческих организациях и фондах";
		#endregion

		#region Constructor
		public InformationSecurities_5(GlobalData AGlobalData, int AIndex)
		{
			InitializeComponent();
			gData = AGlobalData;
			PageIndex = AIndex;
			this.section = SectionType.Part5;
		}
		#endregion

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

		#region IS51
		#region LoadRowItem
		/// <summary>
		/// A null entry is skipped and reported as false; the Data setter ignores this result.
		/// </summary>
		private bool SetItem(IS51ItemData ItemData)
		{
			if (ItemData != null)
			{
				LoadRowItem(GridIS51List, new List<string>() { "org_legal_form", "Banks", "Currencies", "owner_ship", "TOD5" }, Caption, ItemData);
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The single place row controls are built. Info stores the grid, title and dictionary
		/// names so OnButtonEditClick can reopen the dialog with the same settings. The item goes
		/// into ItemList before the grid so both keep the same order. It neither sets IsModifed nor
		/// recalculates; callers that need that do it themselves.
		/// </summary>
		private void LoadRowItem(Grid g, List<string> ListSprs, string ATitle, IS51ItemData AData)
		{
			IS51Item item = new IS51Item();
			item.OnButtonEditClick += this.OnButtonEditClick;
			item.OnButtonDeleteClick += this.OnButtonDeleteClick;
			item.Info = new ItemInfo() { OwneredGrid = g, OwneredTitle = ATitle, OwneredSprs = ListSprs };
			// The validation state is fetched again on every edit in OnButtonEditClick, so an
			// edited row gets a fresh handler tied to its change event.
			item.ValidateDate = Const.GetStateOnValidate(gData, item.OnChangedStateOnHandler);
			item.Data = AData;

			ItemList.Add(item);

			Const.AddRowToGrid(g, item);
		}
		#endregion

		#region AddRowItem

		/// <summary>
		/// The row is added, the page is marked modified and the total is recomputed only when the
		/// dialog was confirmed.
		/// </summary>
		private void IS51_Add_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (AddRowItem(GridIS51List, new List<string>() { "org_legal_form", "Banks", "Currencies", "owner_ship", "TOD5" }, Caption))
			{
				IsModifed = true;
				Calc_Itogo();
			}
		}

		/// <summary>
		/// Passing null as the item makes the dialog start empty; its info buttons are wired to
		/// this page's handlers so their help text appears in the parent's info window.
		/// </summary>
		private bool AddRowItem(Grid g, List<string> ListSprs, string ATitle)
		{
			bool result = false;

			IS51Window w = new IS51Window(gData, ListSprs, null);
			w.Title = ATitle;
			w.SetChildFontSize = 13;
			w.BtInfo1.Click += this.MethodInfoClick1;
			w.BtInfo2.Click += this.MethodInfoClick2;
			w.BtQuestion2.Click += this.MethodQuestionClick1;
			w.BtInfo3.Click += this.MethodInfoClick3;
			w.BtInfo4.Click += this.MethodInfoClick4;
			w.ShowInfoBtn();
			w.ShowDialog();

			if (w.DialogResult == true)
			{
				LoadRowItem(g, ListSprs, ATitle, w.Data);
				result = true;
			}

			return result;
		}
		#endregion

		#region Copy/Paste
		public void CopySecuritiesInformationDataHandler(object sender, CopyEventSecuritiesInformationDataArg arg)
		{
			// Rows arriving by copy are added without marking the page modified or recomputing the
			// total.
			if (arg.IS51ItemData != null )
				LoadRowItem(GridIS51List, new List<string>() { "org_legal_form", "Banks", "Currencies", "owner_ship", "TOD5" }, Caption, arg.IS51ItemData);
		}
		#endregion
		#region OnButtonDeleteClick
		/// <summary>
		/// After removal the grid is emptied and refilled from ItemList, so rows are renumbered
		/// without gaps: deleting the second of three rows leaves the former third row in grid row
		/// 1.
		/// </summary>
		private void OnButtonDeleteClick(object sender, RoutedEventArgs e)
		{
			if (Const.AskDelRow())
			{
				IS51Item item = (IS51Item) sender;
				Grid grid = item.Info.OwneredGrid;
				ItemList.Remove(item);
				grid.RowDefinitions.Clear();
				grid.Children.Clear();
				foreach (IS51Item i in ItemList)
				{
					Const.AddRowToGrid(grid, i);
				}
				Calc_Itogo();
				IsModifed = true;
			}
		}
		#endregion

		#region OnButtonEditClick
		/// <summary>
		/// The dialog receives the existing item; on confirm the row's data is replaced in place,
		/// and on cancel the row is left as it was.
		/// </summary>
		private void OnButtonEditClick(object sender, RoutedEventArgs e)
		{
			IS51Item item = (IS51Item)sender;
			IS51Window w = new IS51Window(gData, item.Info.OwneredSprs, item);
			w.Title = item.Info.OwneredTitle;
			w.SetChildFontSize = 13;
			w.BtInfo1.Click += this.MethodInfoClick1;
			w.BtInfo2.Click += this.MethodInfoClick2;
			w.BtQuestion2.Click += this.MethodQuestionClick1;
			w.BtInfo3.Click += this.MethodInfoClick3;
			w.BtInfo4.Click += this.MethodInfoClick4;
			w.ShowInfoBtn();
			w.ShowDialog();
			if (w.DialogResult == true)
			{
				IsModifed = true;
				item.ValidateDate = Const.GetStateOnValidate(gData, item.OnChangedStateOnHandler);
				item.Data = w.Data;
				Calc_Itogo();
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Adds each row's GetSum; an empty list gives 0.0.
		/// </summary>
		public double GetSumAll()
		{
			double result = 0.0;

			foreach (IS51Item i in ItemList)
			{
				result += i.GetSum();
			}

			return result;
		}

		/// <summary>
		/// The total itself is computed by the parent page, not here.
		/// </summary>
		private void Calc_Itogo()
		{
			gData.ParentPage.CalcPart5Sum();
		}

		#region Info
		private void MetodInfo_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			gData.ParentPage.ShowMethodWin((int)MethodList.Part51);
		}
		/// <summary>
		/// Each info handler shows a fixed note and uses the matching page button's tooltip as the
		/// window caption.
		/// </summary>
		private void MethodInfoClick1(object sender, System.Windows.RoutedEventArgs e)
		{
			gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указываются полное или сокращенное официальное наименование организации и ее организационно-правовая форма (акционерное общество, общество с ограниченной ответственностью, товарищество, производственный кооператив, фонд и другие).")));
			gData.ParentPage.SetInfoWinCaption(BtInfo1.ButtonToolTip);
		}
		private void MethodInfoClick2(object sender, System.Windows.RoutedEventArgs e)
		{
			gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Уставный капитал указывается согласно учредительным документам организации по состоянию на отчетную дату. Для уставных капиталов, выраженных в иностранной валюте, уставный капитал указывается в рублях по курсу Банка России на отчетную дату.")));
			gData.ParentPage.SetInfoWinCaption(BtInfo2.ButtonToolTip);
		}
		private void MethodInfoClick3(object sender, System.Windows.RoutedEventArgs e)
		{
			gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Доля участия выражается в процентах от уставного капитала. Для акционерных обществ указываются также номинальная стоимость и количество акций.")));
			gData.ParentPage.SetInfoWinCaption(BtInfo3.ButtonToolTip);
		}
		private void MethodInfoClick4(object sender, System.Windows.RoutedEventArgs e)
		{
			gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указываются основание приобретения доли участия (учредительный договор, приватизация, покупка, мена, дарение, наследование и другие), а также реквизиты (дата, номер) соответствующего договора или акта.")));
			gData.ParentPage.SetInfoWinCaption(BtInfo4.ButtonToolTip);
		}
		/// <summary>
		/// Shows the note, then appends a paragraph built by Const.GetHyperlinkBank whose link is
		/// routed to OnHyperlinkClick; the caption comes from BtQuestion1's tooltip.
		/// </summary>
		private void MethodQuestionClick1(object sender, System.Windows.RoutedEventArgs e)
		{
			gData.ParentPage.ShowInfoWin(new Paragraph(new Run("а) Если уставный капитал в иностранной валюте, при заполнении требуемых параметров, будет произведен автоматический перерасчет суммы в рубли.")));
			HyperParagraph paragraph = Const.GetHyperlinkBank();
			paragraph.hl.Click += this.OnHyperlinkClick;
			gData.ParentPage.AppendToInfoWin(paragraph.p);
			gData.ParentPage.SetInfoWinCaption(BtQuestion1.ButtonToolTip);
		}
		private void OnHyperlinkClick(object sender, RoutedEventArgs e)
		{
			// Any exception from reading the link or starting the process is swallowed, so a
			// failed launch leaves the page untouched.
			try
			{
				Hyperlink h = (Hyperlink)sender;
				Process.Start(h.NavigateUri.ToString());
			}
			catch { }
		}
		
		#endregion

		/// <summary>
		/// The modified flag is stored on the parent page, so every section shares one flag.
		/// </summary>
		private bool IsModifed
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

		#region Checks
		/// <summary>
		/// True when at least one row's data validates; rows that fail validation are not counted.
		/// </summary>
		public bool IsHaveRecords()
		{
			int count = 0;
			foreach (IS51Item i in ItemList)
			{
				if (i.Data.Validate())
				{
					count++;
				}
			}
			return count > 0;
		}
		#endregion

		#region Page Methods
		private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			BtNext.IsEnabled = true;
			BtPrev.IsEnabled = true;
		}

		private void Page_LostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
		}
		#endregion

		#region Implementation of IPrint2

		#region GetNotes
		/// <summary>
		/// Numbers 1–4 match the superscripts in the GetHeader column titles and the four info
		/// texts.
		/// </summary>
		public SPO.Main.Note[] GetNotes()
		{
			List<SPO.Main.Note> Notes = new List<SPO.Main.Note>();
			Notes.Add(new SPO.Main.Note { Number = 1, Message = "Указываются полное или сокращенное официальное наименование организации и ее организационно-правовая форма (акционерное общество, общество с ограниченной ответственностью, товарищество, производственный кооператив, фонд и другие)." });
			Notes.Add(new SPO.Main.Note { Number = 2, Message = "Уставный капитал указывается согласно учредительным документам организации по состоянию на отчетную дату. Для уставных капиталов, выраженных в иностранной валюте, уставный капитал указывается в рублях по курсу Банка России на отчетную дату." });
			Notes.Add(new SPO.Main.Note { Number = 3, Message = "Доля участия выражается в процентах от уставного капитала. Для акционерных обществ указываются также номинальная стоимость и количество акций." });
			Notes.Add(new SPO.Main.Note { Number = 4, Message = "Указываются основание приобретения доли участия (учредительный договор, приватизация, покупка, мена, дарение, наследование и другие), а также реквизиты (дата, номер) соответствующего договора или акта." });
			return Notes.ToArray();
		}
		#endregion

		#region First
		/// <summary>
		/// Column widths in GetColWidthByNum add up to 1+5+4+3+3+4 = 20 units, so the unit is a
		/// twentieth of the page: for page_width 2000, width is 100 and the columns are 100, 500,
		/// 400, 300, 300 and 400. Integer division can leave a remainder.
		/// </summary>
		public void First(SPO.Print.Print2 print2)
		{
			width = print2.page_width / 20;

			blockCount = 0;

			if (m_PrintData.Items == null)
			{
				m_PrintData.Items = new List<SPO.DataClass.IS51ItemData>();
			}
			m_PrintData.Items.Clear();
			// One block per row, or a single block for the placeholder row: 3 items give
			// blockCount 3, none gives 1.
			if (ItemList.Count > 0)
			{
				blockCount += ItemList.Count;
			}
			else
				blockCount++;

			blockIndex = 0;
			index = 0;
			IsFirst = true;
		}
		#endregion
		#region Eof
		public bool Eof()
		{
			return blockIndex >= blockCount;
		}
		#endregion
		#region Next
		/// <summary>
		/// Only the block counter moves here; the row position index advances inside GetBlockN.
		/// </summary>
		public void Next()
		{
			blockIndex++;
		}
		#endregion
		#region Back
		/// <summary>
		/// Resets through First, restores the saved row and block position, then regenerates blocks
		/// up to one before the current block so index and m_PrintData match that point. Example:
		/// saved (0,0) and blockIndex 3 give target 2; blocks 0 and 1 are replayed, ending with
		/// blockIndex 2 and index 2, which become the new saved position.
		/// </summary>
		public void Back(SPO.Print.Print2 print2)
		{
			int TmpBlockIndex = blockIndex - 1;
			First(print2);
			index = m_PrevIndex;
			blockIndex = m_PrevBlockIndex;

			while (blockIndex < TmpBlockIndex)
			{
				GetBlock(print2);
				blockIndex++;
			}
			m_PrevBlockIndex = blockIndex;
			m_PrevIndex = index;
			IsFirst = true;
		}
		#endregion
		#region ResetCounters
		/// <summary>
		/// Clears the saved position so the next Back replays from the first block.
		/// </summary>
		public void ResetCounters()
		{
			m_PrevBlockIndex = 0;
			m_PrevIndex = 0;
		}
		#endregion
		#region GetBlock
		public SPO.Print.PrintResult GetBlock(SPO.Print.Print2 print2)
		{
			// A run that starts at block 0 resets its state even if First was not called
			// beforehand.
			if (blockIndex == 0)
			{
				First(print2);
			}

			return GetBlockN(print2);
		}

		/// <summary>
		/// Reads ItemList[index], so it relies on index staying below the row count, which the
		/// block count guarantees while Eof is respected. The returned model refers to m_PrintData,
		/// holding every row printed so far in this run.
		/// </summary>
		private SPO.Print.PrintResult GetBlockN(SPO.Print.Print2 print2)
		{
			string html = string.Empty;
			IS51Item item = null;
			IS51ItemData data = null;

			if (ItemList.Count > 0)
			{
				item = ItemList[index];
				data = item.Data;
				if (m_PrintData.Items == null)
				{
					m_PrintData.Items = new List<IS51ItemData>();
				}
				m_PrintData.Items.Add(data);

				string serial = (index + 1).ToString();
				// colnum restarts so the six ++colnum calls map to widths for columns 1 through 6.
				colnum = 0;

				#region Строка
				html += "<tr>\n";
				html += print2.td(serial, SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(data.GetOrgAndForm(), SPO.Print.htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(data.Organization.Address.ToString(), SPO.Print.htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(Const.FormatNumber(data.GetAuthorizedCapital()), SPO.Print.htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(data.GetShareOfThe(), SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(data.GetBasisParticipation(), SPO.Print.htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
				html += "</tr>\n";
				#endregion
				index++;
			}
			else
			{
				#region Строка
				html += "<tr>\n";
				// Uses one cell with the "no" text instead of the six data cells; index is not
				// advanced in this branch.
				html += print2.td(no, SPO.Print.htmlAlignType.left, 6);
				html += "</tr>\n";
				#endregion
			}
			SPO.Print.PrintResult pr = new SPO.Print.PrintResult();
			pr.Html = html;
			pr.PrintModel = new SPO.DataClass.Model() { SecuritiesData = m_PrintData };
			pr.ClosingTag = "</table></div>";

			return pr;
		}
		#endregion

		#region GetColWidthByNum
		/// <summary>
		/// Any column number outside 1–6 gets width 0.
		/// </summary>
		private int GetColWidthByNum(int col)
		{
			int result = 0;
			switch (col)
			{
				case 1:
					result = width;
					break;
				case 2:
					result = width * 5;
					break;
				case 3:
					result = width * 4;
					break;
				case 4:
					result = width * 3;
					break;
				case 5:
					result = width * 3;
					break;
				case 6:
					result = width * 4;
					break;
			}

			return result;
		}
		#endregion
		#region GetHeader
		/// <summary>
		/// Relies on width being set by First; before that, every column width is 0. The heading
		/// row and the column-number row each restart colnum so both use the same widths as the
		/// data rows.
		/// </summary>
		public string GetHeader(SPO.Print.Print2 print2)
		{
			string html = string.Empty;

			html += "<!--header part5.1-->\n";

			html += print2.div(SPO.Print.htmlAlignType.center, (double)print2.PaddingPageHeader, print2.ClassNameHeaderTable);

			html += "<h3>Раздел 5. Сведения о ценных бумагах";
			html += print2.GetContinueSectionTop(Section, print2.SectionCount, "Countinue");
			html += "</h3>\n";
			html += "<h4>5.1. Акции и иное участие в коммерческих организациях и фондах</h4>\n";

			html += print2.div();
			html += print2.table(true, true, "100%");

			colnum = 0;

			#region Заголовок
			html += "<tr>\n";
			html += print2.td("N<br>п/п", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("Наименование и<br>организационно-<br>правовая форма<br>организации<sup>1</sup>", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("Местонахождение<br>организации (адрес)", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("Уставный<sup>2</sup><br>капитал<br>(руб.)", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("Доля<sup>3</sup> участия", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("Основание<sup>4</sup> участия", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += "</tr>\n";

			#endregion

			colnum = 0;
			#region Графы
			html += "<tr>\n";
			html += print2.td("1", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("2", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("3", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("4", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("5", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += print2.td("6", SPO.Print.htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			html += "</tr>\n";
			#endregion

			if (!IsFirst)
			{
				IsFirst = true;
			}

			return html;
		}
		#endregion
		#region GetFooter
		/// <summary>
		/// Closes the table and div opened in GetHeader.
		/// </summary>
		public string GetFooter(SPO.Print.Print2 print2)
		{
			string html = string.Empty;

			html += print2.table(false);
			html += print2.div();

			html += "<!--footer part5.1-->\n";

			return html;
		}
		#endregion
		#region IsTable
		public bool IsTable()
		{
			return true;
		}
		#endregion

		#region Data members
		/// <summary>
		/// The getter shares the rows' data objects rather than copying them. The setter appends
		/// rows without clearing existing ones, treats null Items as empty, then recomputes the
		/// total without marking the page modified.
		/// </summary>
		public Part5_1Data Data
		{
			get
			{
				return new Part5_1Data()
				{
					Items = ItemList.Select(i => i.Data).ToList()
				};
			}
			set
			{
				foreach (IS51ItemData i in value.Items ?? System.Linq.Enumerable.Empty<IS51ItemData>())
				{
					SetItem(i);
				}
				Calc_Itogo();
			}
		}
		/// <summary>
		/// Counts blocks returned in the current print run; compared with blockCount by Eof.
		/// </summary>
		private int blockIndex = 0;
		private int blockCount;
		/// <summary>
		/// Position saved by Back and cleared by ResetCounters; Back replays from here.
		/// </summary>
		private int m_PrevBlockIndex = 0;
		private int m_PrevIndex = 0;
		/// <summary>
		/// Collects the data of each printed row; First empties its list at every reset.
		/// </summary>
		private Part5_1Data m_PrintData = new Part5_1Data();
		private int width = 0;
		/// <summary>
		/// Next ItemList position to print, distinct from blockIndex though they move together when
		/// rows exist.
		/// </summary>
		private int index;
		private int colnum;
		private bool IsFirst = false;
		#endregion

		#region GetPrintData
		/// <summary>
		/// Returns the rows gathered by the blocks printed so far.
		/// </summary>
		public IEnumerable<SPO.DataClass.BaseData> GetPrintData(SPO.Print.Print2 print2)
		{
			return new BaseData[] { new SPO.DataClass.Model() { SecuritiesData = m_PrintData } };
		}
		#endregion

		#region ResetPrintData
		public void ResetPrintData()
		{
			// A new object is created rather than cleared, so models already handed out in earlier
			// PrintResult objects are not emptied by later runs.
			m_PrintData = new Part5_1Data();
		}
		#endregion
		#endregion

	}
}

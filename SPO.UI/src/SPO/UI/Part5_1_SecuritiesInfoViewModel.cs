/*
 * View model for section 5.1: it lists IS51ItemData entries through a WorkViewModelCollection that
 * pairs each item with an editor view model and a row view model. It also supplies the add command
 * and the list's visibility flags. Through IPrint it produces an HTML table: GetHeader writes the
 * title and two header rows, each GetBlock writes one row for the next item, and GetFooter closes
 * the table. A print pass starts with First, called directly or by the first GetBlock, then runs
 * GetBlock and Next until Eof; Back rebuilds the state for stepping back one block. Printed items
 * are gathered into m_PrintData and handed out as the print model.
 */
namespace SPO.UI {
	#region usings
	using SPO.ControlLibraryGreen;
	using SPO.DataClass;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	#endregion usings
	public class Part5_1_SecuritiesInfoViewModel: ViewModelBasePart<Part5_1Data>, IPrint {
		#region constants
		const string no = "нет";
		#endregion constants
		#region fields

		#region HeaderContent
		CommonHeaderViewModel sharedHeaderViewModel;
		#endregion HeaderContent

		/// <summary>
		/// Binds Item.Items to editor and row view models; Initialize rebuilds it.
		/// </summary>
		WorkViewModelCollection<IS51ItemData, IS51ItemDataViewModel, ItemIS51ItemDataViewModel> workViewModelCollectionItem;
		SPO.ControlLibraryGreen.RelayCommand addItemCommand;
		#endregion fields
		#region fields print
		/// <summary>
		/// Print cursor: blockIndex counts emitted blocks against blockCount, index points into
		/// ItemList, and the m_Prev fields hold the position Back restarts from. width is one
		/// twentieth of the page width.
		/// </summary>
		private int blockIndex, blockCount, m_PrevBlockIndex, m_PrevIndex, width, index;
		private bool IsFirst;
		int colnum;
		/// <summary>
		/// Collects the items printed so far in the current pass.
		/// </summary>
		private Part5_1Data m_PrintData = new Part5_1Data();
		#endregion fields print
		#region constructor
		public Part5_1_SecuritiesInfoViewModel(string title, System.Action<bool> goback, System.Action<bool> goforward)
			: base(title, goback, goforward) {
			if (goforward == null) throw new ArgumentNullException(nameof(Part5_1_SecuritiesInfoViewModel) + "." + nameof(goforward));
			if (goback == null) throw new ArgumentNullException(nameof(Part5_1_SecuritiesInfoViewModel) + "." + nameof(goback));

			sharedHeaderViewModel = new CommonHeaderViewModel(@"Раздел 5.1 Акции и иное участие в коммерческих организациях и фондах");
			sharedHeaderViewModel.IsVisibleHelpButton = false;
			HeaderContent = sharedHeaderViewModel;

			Initialize();

		}

		/// <summary>
		/// Creates the collection from the current Item.Items and wires the add command and the
		/// refresh event to it. It is called again after a copy, so the bindings see the new data.
		/// </summary>
		void Initialize() {
			workViewModelCollectionItem = new WorkViewModelCollection<IS51ItemData, IS51ItemDataViewModel, ItemIS51ItemDataViewModel>(
			  Item.Items as IEnumerable<IS51ItemData>, // sourceItems
			  null,
			  null
			   );
			addItemCommand = new SPO.ControlLibraryGreen.RelayCommand(workViewModelCollectionItem.OnAdd);
			workViewModelCollectionItem.OnRefresh += OnRefreshWorkViewModelCollectionItem;
		}

		/// <summary>
		/// After data is copied in, rebuilds the collection from the new items, re-announces every
		/// property bound to it and then revalidates the section.
		/// </summary>
		public void CopySecuritiesInformationDataHandler(object sender, CopyEventSecuritiesInformationDataArg args) {
			Initialize();
			NotifyPropertyChanged("AddItemCommand");
			NotifyPropertyChanged("SourceViewItemCollectionItem");
			NotifyPropertyChanged("IsShowViewItemCollectionItem");
			NotifyPropertyChanged("IsOddViewItemsItem");

			Validate();
		}

		#endregion constructor
		public override Part5_1Data CreateFactoryDataItem() {
			return Globals.ModelInstance.SecuritiesData;
		}
		#region ReadOnlyProperties
		public string HeaderColumn1 {
			get {
				return "Наименование и организационно - правовая форма организации";
			}
		}
		public string HeaderColumn2 {
			get {
				return "Местонахождение организации (адрес)";
			}
		}
		public string HeaderColumn3 {
			get {
				return "Уставный капитал";
			}
		}
		public string HeaderColumn4 {
			get {
				return "Доля участия";
			}
		}
		public string HeaderColumn5 {
			get {
				return "Основание участия";
			}
		}
		public string HeaderButtonAdd {
			get { return "Добавить"; }
		}
		public ICommand AddItemCommand {
			get { return addItemCommand; }
		}

		public IEnumerable<ItemIS51ItemDataViewModel> SourceViewItemCollectionItem {
			get {
				return workViewModelCollectionItem.RowsViewModelCollection;
			}
		}
		public bool IsShowViewItemCollectionItem {
			get { return SourceViewItemCollectionItem.Count() > 0; }
		}
		/// <summary>
		/// True only for a non-empty list with an odd count: 3 rows give true, while 0 or 4 give
		/// false.
		/// </summary>
		public bool IsOddViewItemsItem {
			get {
				return IsShowViewItemCollectionItem &&
					SourceViewItemCollectionItem.Count() % 2 != 0;
			}
		}
		/// <summary>
		/// A change in row count affects these two flags, so both are re-announced.
		/// </summary>
		void OnRefreshWorkViewModelCollectionItem(object sender, EventArgs e) {
			NotifyPropertyChanged("IsShowViewItemCollectionItem");
			NotifyPropertyChanged("IsOddViewItemsItem");
		}
		#endregion

		/// <summary>
		/// Reads the items from Globals.ModelInstance.SecuritiesData, the same object
		/// CreateFactoryDataItem returns.
		/// </summary>
		BaseDataObservableCollection<IS51ItemData> ItemList {
			get { return Globals.ModelInstance.SecuritiesData.Items; }
		}

		#region IPrint members
		/// <summary>
		/// Starts a print pass with one block per item, or a single block for an empty list, which
		/// prints the "нет" row. Resets the cursor and the collected print data.
		/// </summary>
		public void First(Print print2) {
			width = print2.page_width / 20;
			blockCount = 0;
			if (ItemList.Count > 0)
				blockCount += ItemList.Count;
			else
				blockCount++;
			blockIndex = 0;
			index = 0;
			IsFirst = true;
			m_PrintData = new Part5_1Data();
		}

		public bool Eof() {
			return blockIndex >= blockCount;
		}

		public void Next() {
			blockIndex += 1;
		}

		/// <summary>
		/// The first block of a pass resets the state through First, so callers need not call it
		/// themselves.
		/// </summary>
		public PrintResult GetBlock(Print print2) {
			if (blockIndex == 0) {
				First(print2);
			}
			return GetBlockN(print2);
		}


		/// <summary>
		/// Emits one row for ItemList[index] and advances index; with an empty list it emits a
		/// single row holding the "нет" text. The returned model carries every item printed so far,
		/// and ClosingTag holds the markup that ends the table.
		/// </summary>
		PrintResult GetBlockN(Print print2) {
			string html = string.Empty;
			IS51ItemData r = null;
			IS51ItemData r2 = null;
			if (ItemList.Count > 0) {
				r = ItemList[index];
				r2 = r;
				m_PrintData.Items.Add(r2);
				string rn = (index + 1).ToString();
				// colnum is reset for each row so that GetColWidthByNum receives columns 1 to 6 in
				// order.
				colnum = 0;
				html += "<tr>\n";
				html += print2.td(rn, htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(r2.GetOrgAndForm(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(r2.Organization.Address.ToString(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(Const.FormatNumber(r2.GetAuthorizedCapital()), htmlAlignType.right, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(r2.GetShareOfThe(), htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
				html += print2.td(r2.GetBasisParticipation(), htmlAlignType.left, 0, GetColWidthByNum(++colnum)) + "\n";
				html += "</tr>\n";
				index++;
			} else {
				html += "<tr>\n";
				// Passes 6, the number of table columns, where the data cells pass 0.
				html += print2.td(no, htmlAlignType.left, 6);
				html += "</tr>\n";
			}

			return new PrintResult {
				Html = html,
				PrintModel = new Model {
					SecuritiesData = m_PrintData
				},
				ClosingTag = @"</table></div>"
			};
		}

		/// <summary>
		/// Column widths in units of width (page width ÷ 20) are 1, 5, 4, 3, 3 and 4, which add up
		/// to 20. For example, a page width of 1000 gives 50, 250, 200, 150, 150 and 200, together
		/// 1000. Any other column number gives 0.
		/// </summary>
		int GetColWidthByNum(int col) {
			int rez = 0;
			switch (col) {
			case 1:
				rez = width;
				break;
			case 2:
				rez = width * 5;
				break;
			case 3:
				rez = width * 4;
				break;
			case 4:
				rez = width * 3;
				break;
			case 5:
				rez = width * 3;
				break;
			case 6:
				rez = width * 4;
				break;
			}
			return rez;
		}
		/// <summary>
		/// Builds the section title and opens the table with two header rows: the column titles
		/// with note marks 14–17, which match GetNotes, and a row numbering the columns 1 to 6. The
		/// widths come from the width value set in First.
		/// </summary>
		public string GetHeader(Print print2) {
			string header = string.Empty;
			header += "<!--header part5.1-->\n";
			header += print2.div(htmlAlignType.center, print2.PaddingPageHeader, print2.ClassNameHeaderTable);
			header += "<h3>Раздел 5. Сведения о ценных бумагах";
			header += print2.GetContinueSectionTop(Section, print2.SectionCount, "Countinue");
			header += "</h3>\n";
			header += "<h4>5.1. Акции и иное участие в коммерческих организациях и фондах</h4>\n";
			header += print2.div();
			header += print2.table(true, true, width: "100%");
			//===Header row 1	
			colnum = 0;
			header += "<tr>\n";
			header += print2.td("N<br>п/п", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("Наименование и<br>организационно-<br>правовая форма<br>организации<sup>14</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("Местонахождение<br>организации (адрес)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("Уставный<br>капитал<sup>15</sup><br>(руб.)", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("Доля участия<sup>16</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("Основание участия<sup>17</sup>", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += "</tr>\n";
			//===Header row 2

			colnum = 0;
			header += "<tr>\n";
			header += print2.td("1", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("2", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("3", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("4", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("5", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += print2.td("6", htmlAlignType.center, 0, GetColWidthByNum(++colnum)) + "\n";
			header += "</tr>\n";

			if (!IsFirst) IsFirst = true;
			return header;
		}
		/// <summary>
		/// Closes the table opened in GetHeader and marks the end of the section with an HTML
		/// comment.
		/// </summary>
		public string GetFooter(Print print2) {
			string footer = string.Empty;
			footer += print2.table(false);
			footer += print2.div();

			footer += "<!--footer part5.1-->\n";
			return footer;
		}
		/// <summary>
		/// Steps back one block. It resets through First, restores index and blockIndex saved by
		/// the previous Back or zeroed by ResetCounters, then replays GetBlock up to one before the
		/// current block, which rebuilds index and m_PrintData. The position it reaches is saved
		/// for the next call.
		/// </summary>
		public void Back(Print print2) {
			int tmp = blockIndex - 1;
			First(print2);
			index = m_PrevIndex;
			blockIndex = m_PrevBlockIndex;
			while (blockIndex < tmp) {
				GetBlock(print2);
				blockIndex++;
			}
			m_PrevBlockIndex = blockIndex;
			m_PrevIndex = index;
			IsFirst = true;
		}

		public bool IsTable() {
			return true;
		}
		/// <summary>
		/// Clears the positions Back restarts from, so the next Back replays from the start.
		/// </summary>
		public void ResetCounters() {
			m_PrevBlockIndex = 0; m_PrevIndex = 0;
		}
		public SectionType Section {
			get { return SectionType.Part5_1; }
		}

		/// <summary>
		/// Returns the same accumulated data that each block carries as its print model.
		/// </summary>
		public IEnumerable<BaseData> GetPrintData(Print print2) {
			return new BaseData[] { new Model {
				SecuritiesData = m_PrintData
				}
			};
		}

		public void ResetPrintData() {
			m_PrintData = new Part5_1Data();
		}
		#endregion IPrint members

		/// <summary>
		/// Footnotes 14–17, referenced by the superscripts in the first header row.
		/// </summary>
		public Note[] GetNotes() {
			return new Note[] {
				new Note { Number = 14, Message = "Указываются полное или сокращенное официальное наименование организации и ее организационно-правовая форма (акционерное общество, общество с ограниченной ответственностью, товарищество, производственный кооператив, фонд и другие)." },
				new Note { Number = 15, Message = "Уставный капитал указывается согласно учредительным документам организации по состоянию на отчетную дату. Для уставных капиталов, выраженных в иностранной валюте, уставный капитал указывается в рублях по курсу Банка России на отчетную дату."},
				new Note { Number = 16, Message = "Доля участия выражается в процентах от уставного капитала. Для акционерных обществ указываются также номинальная стоимость и количество акций."},
				new Note { Number = 17, Message = "Указываются основание приобретение доли участия (учредительный договор, приватизация, покупка, мена, дарение, наследование и другие), а также реквизиты (дата, номер) соответствующего договора или акта."},
			};
		}

		public bool IsSignature {
			get {
				return false;
			}
		}
		#region help
		MethodsWindows.Part51MethodWindow HelpWindow { get; set; }
		/// <summary>
		/// Keeps at most one help window open: a new one opens only when none is held, and
		/// Help_Closed drops the reference so the next command opens a fresh window.
		/// </summary>
		public override void OnOpenHelpCommand(object paremeter) {
			if (HelpWindow == null) {
				HelpWindow = new MethodsWindows.Part51MethodWindow();
				HelpWindow.Closed += Help_Closed;
				HelpWindow.Show();
			}
		}

		void Help_Closed(object sender, EventArgs e) {
			HelpWindow = null;
		}
		#endregion help

		#region interface

		/// <summary>
		/// Modified if the section itself or the item collection reports a change; setting the flag
		/// pushes the value to the collection.
		/// </summary>
		public override bool IsModifed {
			get {
				return base.IsModifed ||
				(workViewModelCollectionItem != null && workViewModelCollectionItem.IsModifed);
			}
			set {
				base.IsModifed = value;
				if (workViewModelCollectionItem != null) workViewModelCollectionItem.IsModifed = value;
			}
		}
		#endregion interface
	}
}

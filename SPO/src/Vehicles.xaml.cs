/*
 * Manages the vehicle part of the property section: seven category grids of CarItem rows, each
 * added through a CarWindow dialog, loaded from saved data or copied in from an event. Every row
 * is also kept in ItemList, which saving, validation and printing all read. The Data property
 * converts between ItemList and a Part3_2Data split by vehicle class. Printing follows the IPrint2
 * cursor: First sorts ItemList into list1–list7, each GetBlock renders the block at blockIndex as
 * HTML rows, Next advances, Eof stops, and Back rewinds and replays blocks after a page break.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SPO.DataClass;
using SPO.Main;
using SPO.Print;
using SPO.Validation;

namespace SPO
{
	/// <summary>
	///   Логика взаимодействия для vehicles.xaml
	/// </summary>
	public partial class Vehicles : Page, ISaveList, ILoad, IChecks, IPrint2
	{
		private const string no = "нет";

		private DataSets.Sprs DataSetSprs;
		private GlobalData gData;
		private int PageIndex;
		/// <summary>
		/// Every row across all seven grids, in the order added; deleting a row rebuilds its grid
		/// from this list.
		/// </summary>
		private List<CarItem> ItemList = new List<CarItem>();
		/// <summary>
		/// Vehicle data collected block by block while printing; GetBlockN appends to it and
		/// GetPrintData returns it, so it holds only the blocks rendered since First or
		/// ResetPrintData.
		/// </summary>
		private Part3_2Data m_PrintData = new Part3_2Data();
		/// <summary>
		/// Print buckets filled by First: list1 cars, list2 trucks, list3 motorbikes, list4
		/// agricultural, list5 water, list6 air, list7 other; GetGroup numbers groups in this
		/// order.
		/// </summary>
		private List<CarItem> list1 = new List<CarItem>();
		private List<CarItem> list2 = new List<CarItem>();
		private List<CarItem> list3 = new List<CarItem>();
		private List<CarItem> list4 = new List<CarItem>();
		private List<CarItem> list5 = new List<CarItem>();
		private List<CarItem> list6 = new List<CarItem>();
		private List<CarItem> list7 = new List<CarItem>();
		private SectionType section;
		/// <summary>
		/// Flat print cursor over all blocks: a non-empty category gives one block per item, and an
		/// empty one gives a single "none" block.
		/// </summary>
		private int blockIndex;
		/// <summary>
		/// Position saved by Back so that the next Back replays from here instead of from the
		/// start; ResetCounters sets both to zero.
		/// </summary>
		private int m_PrevBlockIndex, m_PrevIndex;
		/// <summary>
		/// Total number of blocks, computed in First; Eof compares blockIndex against it.
		/// </summary>
		private int blockCount;
		private int blockIdx;
		/// <summary>
		/// One twentieth of the printable page width; the four columns use 1, 7, 6 and 6 of these
		/// units.
		/// </summary>
		private int width;
		/// <summary>
		/// Position of the next item within the current category's bucket.
		/// </summary>
		private int index;
		/// <summary>
		/// Counter for the row-span ids; each GetRowSpanId call uses it and then increments it.
		/// </summary>
		private int rowspan_count = 1;
		private string LastRowSpanId = string.Empty;
		/// <summary>
		/// Set after a group-number cell with a rowspan is emitted, cleared by CheckRowSpan.
		/// </summary>
		private bool NeedSetRowSpan;
		/// <summary>
		/// When true, the next non-empty block opens with the group-number cell and the category
		/// caption, even in the middle of a category.
		/// </summary>
		private bool IsFirst;
		/// <summary>
		/// Counts item rows rendered since First or Back; CheckRowSpan decrements it when called
		/// from GetHeader.
		/// </summary>
		private int count_row_span = 1;

		#region ISaveList Members

		public bool IsGoodFill()
		{
			// The fill check is delegated to Const.IsGoodFill over the rows of every category.
			return Const.IsGoodFill(ItemList);
		}

		#endregion

		/// <summary>
		///   Конструктор страницы.
		/// </summary>
		/// <param name="AGlobalData">Глобальный данные формы.</param>
		/// <param name="AIndex">Индекс страницы.</param>
		/// <param name="ADataSetSprs">Набор справочников.</param>
		public Vehicles(GlobalData AGlobalData, int AIndex, DataSets.Sprs ADataSetSprs)
		{
			InitializeComponent();
			gData = AGlobalData;
			PageIndex = AIndex;
			DataSetSprs = ADataSetSprs;
			// Fixed section tag reported through the Section property.
			section = SectionType.VehiclesData;
		}

		private void BtPrev_Click(object sender, RoutedEventArgs e)
		{
			// Navigation is handled by the parent page, which receives this page's index.
			gData.ParentPage.GoBack(PageIndex);
		}

		private void BtNext_Click(object sender, RoutedEventArgs e)
		{
			gData.ParentPage.GoNext(PageIndex);
		}

		#region ILoad Members

		public string GetFileNameTemplate()
		{
			return Const.TemplateFileName;
		}

		#endregion

		/// <summary>
		///   Добавление имущества.
		/// </summary>
		/// <param name="g">Grid.</param>
		private void LoadRowItem(Grid g, List<string> ListSprs, string ATitle, CarItemCls ACls, CarItemData AData)
		{
			// Builds the row control and stores its grid, title and lookup names in Info, so that
			// edit and delete later know where the row lives and how to reopen its dialog. No
			// dialog is shown here, so this path serves loading and copying as well as new
			// entries. The row goes into ItemList before it is placed on the grid.
			CarItem itmDescr = new CarItem();
			itmDescr.OnButtonEditClick += OnButtonEditClick;
			itmDescr.OnButtonDeleteClick += OnButtonDeleteClick;
			itmDescr.Info = new ItemInfo {OwneredGrid = g, OwneredTitle = ATitle, OwneredSprs = ListSprs};
			// The year limit comes from the form's reporting period via Const.GetYearPeriodTo.
			itmDescr.YearValidate = Const.GetYearPeriodTo(gData);
			itmDescr.Data = AData;
			itmDescr.Cls = ACls;
			ItemList.Add(itmDescr);
			Const.AddRowToGrid(g, itmDescr);
		}

		/// <summary>
		///   Добавление транспортного средства.
		/// </summary>
		/// <param name="g">Grid</param>
		private bool AddRowItem(Grid g, List<string> ListSprs, string ATitle, CarItemCls ACls)
		{
			bool DialogResult = false;
			// A null item tells CarWindow this is a new entry; its info and question buttons are
			// wired to this page's explanation handlers.
			var carWindow = new CarWindow(gData, DataSetSprs, ListSprs, null, ACls) {Title = ATitle, SetChildFontSize = 13};
			carWindow.tp.BtInfo.Click += MethodInfoClick1;
			carWindow.tp.ShowInfoBtn();
			carWindow.BtQuestion.Click += MethodQuestionClick;
			carWindow.ShowInfoBtn();
			carWindow.ShowDialog();
			// DialogResult is a nullable bool, so only an explicit confirmation adds the row;
			// cancelling or closing the window leaves everything unchanged and returns false.
			if(carWindow.DialogResult == true)
			{
				DialogResult = true;
				LoadRowItem(g, ListSprs, ATitle, ACls, carWindow.Data);
			}
			return DialogResult;
		}

		public void CopyVechicleDataHandler(object sender, CopyEventVehiclesDataArg arg)
		{
			// Rows arrive here already filled, so no dialog opens; the target grid is chosen by
			// the data's own Class.
			CarItemData vehicleData = arg.CarItemData;
			switch(vehicleData.Class)
			{
				case CarItemCls.Truck:
					LoadRowItem(
						GridTrucksList, new List<string> {"CarBrands", "TypeOfProperty"}, TrucksTitle.Text, CarItemCls.Truck,
						vehicleData);
					break;
				case CarItemCls.Car:
					LoadRowItem(
						GridCarsList, new List<string> {"CarBrands", "TypeOfProperty"}, CarsTitle.Text, CarItemCls.Car, vehicleData);
					break;
				case CarItemCls.Motorbike:
					LoadRowItem(
						GridmotortoolsList, new List<string> {"CarBrands", "TypeOfProperty"}, motortoolsTitle.Text, CarItemCls.Motorbike,
						vehicleData);
					break;
				// The agricultural, water and air categories pass an empty first lookup name where
				// the road categories pass CarBrands.
				case CarItemCls.Agricultural:
					LoadRowItem(
						GridAgriculturalMachineryList, new List<string> {"", "TypeOfProperty"}, AgriculturalMachineryTitle.Text,
						CarItemCls.Agricultural, vehicleData);
					break;
				case CarItemCls.WaterTransport:
					LoadRowItem(
						GridWaterTransportList, new List<string> {"", "TypeOfProperty"}, WaterTransportTitle.Text, CarItemCls.WaterTransport,
						vehicleData);
					break;
				case CarItemCls.AirTransport:
					LoadRowItem(
						GridAirTransportList, new List<string> {"", "TypeOfProperty"}, AirTransportTitle.Text, CarItemCls.AirTransport,
						vehicleData);
					break;
				// Any other class, including Unknown, goes to the Other grid; the row's Cls
				// becomes Other while its data keeps its own Class. SetItem, by contrast, adds no
				// row for such data.
				default:
					LoadRowItem(
						GridOtherVehiclesList, new List<string> {"CarBrands", "TypeOfProperty"}, OtherVehiclesTitle.Text, CarItemCls.Other,
						vehicleData);
					break;
			}
		}

		/// <summary>
		///   Добавление нового легкового автомобиля.
		/// </summary>
		/// <param name="sender">Кнопка.</param>
		/// <param name="e">Параметры события.</param>
		private void Cars_Add_Click(object sender, RoutedEventArgs e)
		{
			// The modified flag is raised only when the dialog was confirmed and a row was added.
			if(AddRowItem(GridCarsList, new List<string> {"CarBrands", "TypeOfProperty"}, CarsTitle.Text, CarItemCls.Car) == true)
			{
				IsModifed = true;
			}
		}

		/// <summary>
		///   Добавление нового грузового автомобиля, автобуса.
		/// </summary>
		/// <param name="sender">Кнопка.</param>
		/// <param name="e">Параметры события.</param>
		private void Trucks_Add_Click(object sender, RoutedEventArgs e)
		{
			if(AddRowItem(GridTrucksList, new List<string> {"CarBrands", "TypeOfProperty"}, TrucksTitle.Text, CarItemCls.Truck) ==
			   true)
			{
				IsModifed = true;
			}
		}

		/// <summary>
		///   Добавление нового мототранспортного оборудования.
		/// </summary>
		private void motortools_Add_Click(object sender, RoutedEventArgs e)
		{
			if(
				AddRowItem(GridmotortoolsList, new List<string> {"CarBrands", "TypeOfProperty"}, motortoolsTitle.Text, CarItemCls.Motorbike) ==
				true)
			{
				IsModifed = true;
			}
		}

		/// <summary>
		///   Добавление нового с/х оборудования.
		/// </summary>
		private void AgriculturalMachinery_Add_Click(object sender, RoutedEventArgs e)
		{
			if(
				AddRowItem(
					GridAgriculturalMachineryList, new List<string> {"", "TypeOfProperty"}, AgriculturalMachineryTitle.Text,
					CarItemCls.Agricultural) == true)
			{
				IsModifed = true;
			}
		}

		/// <summary>
		///   Добавление нового водного оборудования.
		/// </summary>
		private void WaterTransport_Add_Click(object sender, RoutedEventArgs e)
		{
			if(
				AddRowItem(
					GridWaterTransportList, new List<string> {"", "TypeOfProperty"}, WaterTransportTitle.Text, CarItemCls.WaterTransport) ==
				true)
			{
				IsModifed = true;
			}
		}

		/// <summary>
		///   Добавление нового воздушного оборудования.
		/// </summary>
		private void AirTransport_Add_Click(object sender, RoutedEventArgs e)
		{
			if(
				AddRowItem(GridAirTransportList, new List<string> {"", "TypeOfProperty"}, AirTransportTitle.Text, CarItemCls.AirTransport) ==
				true)
			{
				IsModifed = true;
			}
		}

		/// <summary>
		///   Добавление нового прочего транспортного оборудования.
		/// </summary>
		private void OtherVehicles_Add_Click(object sender, RoutedEventArgs e)
		{
			if(AddRowItem(GridOtherVehiclesList, new List<string> {"CarBrands", "TypeOfProperty"}, OtherVehiclesTitle.Text, CarItemCls.Other) ==
			   true)
			{
				IsModifed = true;
			}
		}

		/// <summary>
		///   Удаление транспортного средства.
		/// </summary>
		/// <param name="sender">CarItem</param>
		private void OnButtonDeleteClick(object sender, RoutedEventArgs e)
		{
			// Nothing changes unless the user confirms the deletion.
			if(Const.AskDelRow() == true)
			{
				CarItem carItem = (CarItem) sender;
				Grid g = carItem.Info.OwneredGrid;
				ItemList.Remove(carItem);
				// The grid is cleared and refilled from ItemList with the remaining rows of the
				// deleted row's class, so they are laid out again in ItemList order without the
				// removed one.
				g.RowDefinitions.Clear();
				g.Children.Clear();
				foreach(CarItem item in ItemList)
				{
					if(carItem.Cls == item.Cls)
					{
						Const.AddRowToGrid(g, item);
					}
				}
				IsModifed = true;
			}
		}

		private void OnButtonEditClick(object sender, RoutedEventArgs e)
		{
			CarItem carItem = (CarItem) sender;
			// The row itself is passed to CarWindow, together with the lookup names and title
			// saved in Info by LoadRowItem; the class comes from the row's data.
			var carWindow = new CarWindow(gData, DataSetSprs, carItem.Info.OwneredSprs, carItem, carItem.Data.Class)
			                {Title = carItem.Info.OwneredTitle, SetChildFontSize = 13};
			carWindow.tp.BtInfo.Click += MethodInfoClick1;
			carWindow.tp.ShowInfoBtn();
			carWindow.BtQuestion.Click += MethodQuestionClick;
			carWindow.ShowInfoBtn();
			carWindow.ShowDialog();
			// On confirmation only the data is replaced; the row stays in the same grid and keeps
			// its Cls.
			if(carWindow.DialogResult == true)
			{
				IsModifed = true;
				carItem.Data = carWindow.Data;
			}
		}

		private bool SetItem(CarItemData ItemData)
		{
			// Returns false only for null data; a class that matches none of the seven cases, such
			// as Unknown, adds no row yet still returns true.
			if(ItemData != null)
			{
				CarItemCls ItemCls = ItemData.Class;
				switch(ItemCls)
				{
					case CarItemCls.Car:
						LoadRowItem(
							GridCarsList, new List<string> {"CarBrands", "TypeOfProperty"}, CarsTitle.Text, ItemCls, ItemData);
						break;
					case CarItemCls.Truck:
						LoadRowItem(
							GridTrucksList, new List<string> {"CarBrands", "TypeOfProperty"}, TrucksTitle.Text, ItemCls, ItemData);
						break;
					case CarItemCls.Motorbike:
						LoadRowItem(
							GridmotortoolsList, new List<string> {"CarBrands", "TypeOfProperty"}, motortoolsTitle.Text, ItemCls, ItemData);
						break;
					case CarItemCls.Agricultural:
						LoadRowItem(
							GridAgriculturalMachineryList, new List<string> {"", "TypeOfProperty"}, AgriculturalMachineryTitle.Text, ItemCls,
							ItemData);
						break;
					case CarItemCls.WaterTransport:
						LoadRowItem(
							GridWaterTransportList, new List<string> {"", "TypeOfProperty"}, WaterTransportTitle.Text, ItemCls, ItemData);
						break;
					case CarItemCls.AirTransport:
						LoadRowItem(
							GridAirTransportList, new List<string> {"", "TypeOfProperty"}, AirTransportTitle.Text, ItemCls, ItemData);
						break;
					case CarItemCls.Other:
						LoadRowItem(
							GridOtherVehiclesList, new List<string> {"CarBrands", "TypeOfProperty"}, OtherVehiclesTitle.Text, ItemCls, ItemData);
						break;
					default:
						break;
				}
				return true;
			}
			return false;
		}

		private void MetodInfo_Click(object sender, RoutedEventArgs e)
		{
			// Opens the method guidance for part 3.2 through the parent page.
			gData.ParentPage.ShowMethodWin((int)MethodList.Part32);
		}

		// Пояснения.
		private void MethodInfoClick1(object sender, RoutedEventArgs e)
		{
			// Explanation of how the ownership type is filled in, shown from the dialog's info
			// button; the caption comes from this page's own info button tooltip.
			gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указывается вид собственности (индивидуальная, общая); для совместной собственности указываются иные лица (Ф.И.О. или наименование), в собственности которых находится имущество; для долевой собственности указывается доля лица, сведения об имуществе которого представляются.")));
			gData.ParentPage.SetInfoWinCaption(BtInfo1.ButtonToolTip);
		}

		// Пояснения.
		private void MethodQuestionClick(object sender, RoutedEventArgs e)
		{
			// Explanation for the registration field, captioned with this page's question button
			// tooltip.
			gData.ParentPage.ShowInfoWin(new Paragraph(new Run("Указывается в соответствии с документом о регистрации транспортного средства.")));
			gData.ParentPage.SetInfoWinCaption(BtQuestion.ButtonToolTip);
		}

		/// <summary>
		/// There is no local flag: reads and writes go straight to the parent page, so the modified
		/// state lives there.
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

		public int IsHaveVehicles(CarItemCls ACls)
		{
			// Returns how many rows of the given class have data that passes Validate, so 0 means
			// none. For example, two valid cars and one invalid car give 2 for Car.
			int Result = 0;
			foreach(CarItem item in ItemList)
			{
				if(item.Cls == ACls && item.Data.Validate())
				{
					Result += 1;
				}
			}
			return Result;
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			BtNext.IsEnabled = true;
			BtPrev.IsEnabled = true;
		}

		private void Page_LostFocus(object sender, RoutedEventArgs e)
		{
		}

		public string caption()
		{
			// Section title used for this page.
			return "Раздел 3. Сведения об имуществе";
		}

		#region IChecks Members

		public SectionType Section
		{
			get
			{
				return section;
			}
		}

		#endregion

		#region ISaveList Members

		#endregion

		public Note[] GetNotes()
		{
			// Note 1 matches the superscript 1 on the ownership-type column heading in GetHeader.
			return new[]
			       {new Note {Number = 1, Message = "Указывается вид собственности (индивидуальная, общая); для совместной собственности указываются иные лица (Ф.И.О. или наименование), в собственности которых находится имущество; для долевой собственности указывается доля лица, сведения об имуществе которого представляются."}};
		}

		#region IPrint2 Members

		public void First(Print2 print2)
		{
			// Example: a page width of 1000 gives width 50, so the columns are 50, 350, 300 and
			// 300.
			width = print2.page_width / 20;
			// The buckets are cleared and refilled from ItemList on every call, so printing
			// reflects the current rows.
			List<List<CarItem>> list = new List<List<CarItem>> {list1, list2, list3, list4, list5, list6, list7};
			foreach(List<CarItem> carItemses in list)
			{
				carItemses.Clear();
			}
			foreach(CarItem item in ItemList)
			{
				switch(item.Cls)
				{
					case CarItemCls.Car:
						list1.Add(item);
						break;
					case CarItemCls.Truck:
						list2.Add(item);
						break;
					case CarItemCls.Motorbike:
						list3.Add(item);
						break;
					case CarItemCls.Agricultural:
						list4.Add(item);
						break;
					case CarItemCls.WaterTransport:
						list5.Add(item);
						break;
					case CarItemCls.AirTransport:
						list6.Add(item);
						break;
					case CarItemCls.Other:
						list7.Add(item);
						break;
				}
			}
			// Each category costs max(count, 1) blocks. For example, 2 cars, no trucks and 3
			// motorbikes, with the other four empty, give 2 + 1 + 3 + 4 = 10.
			blockCount = 0;
			m_PrintData = new Part3_2Data();
			foreach(List<CarItem> carItemses in list)
			{
				if(carItemses.Count > 0)
				{
					blockCount += carItemses.Count;
				}
				else
				{
					blockCount++;
				}
			}
			// Cursor and header state start over; m_PrevBlockIndex and m_PrevIndex are left for
			// Back.
			blockIndex = 0;
			blockIdx = 0;
			index = 0;
			IsFirst = true;
			rowspan_count = 1;
			count_row_span = 1;
		}

		public bool Eof()
		{
			// Printing ends once the cursor passes the last block counted by First.
			return blockIndex >= blockCount;
		}

		public void Next()
		{
			blockIndex++;
		}

		public void Back(Print2 print2)
		{
			// Back rebuilds state by replaying blocks, so the pending row-span flag is saved and
			// cleared to keep CheckRowSpan idle during the replay, then restored at the end.
			bool before = NeedSetRowSpan;
			NeedSetRowSpan = false;
			int MyRowSpanCount = rowspan_count;
			// The target is the block before the current one. When the saved position is not past
			// it, the replay stops there, and the next GetBlock renders that block again.
			int MyBlockIndex = blockIndex - 1;
			// First rebuilds the buckets and a fresh m_PrintData; rowspan_count is restored
			// afterwards so row-span ids keep increasing instead of repeating.
			First(print2);
			rowspan_count = MyRowSpanCount;
			// The replay starts from the position saved by the previous Back (0 after
			// ResetCounters), not from the beginning.
			index = m_PrevIndex;
			blockIndex = m_PrevBlockIndex;

			// Each replayed GetBlock discards its HTML but re-adds its data to m_PrintData and
			// advances index, keeping both in step with the cursor.
			while(blockIndex < MyBlockIndex)
			{
				// Прогонка всех полей
				GetBlock(print2);
				blockIndex++;
			}
			// The position reached becomes the starting point for the next Back.
			m_PrevBlockIndex = blockIndex;
			m_PrevIndex = index;
			// IsFirst makes the next block reopen its category with a group cell and caption.
			IsFirst = true;
			count_row_span = 1;
			NeedSetRowSpan = before;
		}

		public void ResetCounters()
		{
			m_PrevBlockIndex = 0;
			m_PrevIndex = 0;
		}

		public PrintResult GetBlock(Print2 print2)
		{
			PrintResult pr = null;
			// Block 0 triggers First, so starting a print run, or replaying from the start,
			// rebuilds the buckets.
			if(blockIndex == 0)
			{
				First(print2);
			}
			// A block past the last group matches no case and yields null.
			switch(GetGroup(blockIndex))
			{
				case 0:
					pr = GetBlockN(print2, list1, "Автомобили легковые");
					break;
				case 1:
					pr = GetBlockN(print2, list2, "Автомобили грузовые");
					break;
				case 2:
					pr = GetBlockN(print2, list3, "Мототранспортные средства");
					break;
				case 3:
					pr = GetBlockN(print2, list4, "Сельскохозяйственная техника");
					break;
				case 4:
					pr = GetBlockN(print2, list5, "Водный транспорт");
					break;
				case 5:
					pr = GetBlockN(print2, list6, "Воздушный транспорт");
					break;
				case 6:
					pr = GetBlockN(print2, list7, "Иные транспортные средства");
					break;
			}
			return pr;
		}

		private int GetGroup(int block)
		{
			// Maps a flat block number to its category by subtracting each category's block count
			// in turn. With counts 2, 0 and 3, blocks 0–1 give 0, block 2 gives 1 and blocks 3–5
			// give 2. A block beyond all categories gives 7.
			List<List<CarItem>> list = new List<List<CarItem>> {list1, list2, list3, list4, list5, list6, list7};
			int i = 0;
			for(; i < list.Count; i++)
			{
				block -= Math.Max(list[i].Count, 1);
				if(block < 0)
				{
					return i;
				}
			}
			return i;
		}

		private int GetIndexInGroup(int block)
		{
			// Same walk as GetGroup, but returns the offset left inside the category. With counts
			// 2, 0 and 3, block 4 gives 4 − 2 − 1 = 1, the second motorbike.
			List<List<CarItem>> list = new List<List<CarItem>> {list1, list2, list3, list4, list5, list6, list7};
			int i = 0;
			while(i < list.Count)
			{
				if(block - Math.Max(list[i].Count, 1) < 0)
				{
					return block;
				}
				block -= Math.Max(list[i++].Count, 1);
			}
			return block;
		}

		private PrintResult GetBlockN(Print2 print2, List<CarItem> list, string s)
		{
			string html = string.Empty;
			string srow = s;
			CarItem obj = null;
			CarItemData objData = null;
			// An empty bucket takes the else branch and prints one "none" row for the category.
			if(list.Count > 0)
			{
				// The item is taken at the running index left by the previous block, before index
				// is recomputed from blockIndex below.
				obj = list[index];
				objData = obj.Data;
				// The item's data is collected for the print model under its own class, with
				// Unknown grouped into Other.
				switch(objData.Class)
				{
					case CarItemCls.Car:
						if(m_PrintData.Cars == null)
						{
							m_PrintData.Cars = new List<CarItemData>();
						}
						m_PrintData.Cars.Add(objData);
						break;
					case CarItemCls.Truck:
						if(m_PrintData.Trucks == null)
						{
							m_PrintData.Trucks = new List<CarItemData>();
						}
						m_PrintData.Trucks.Add(objData);
						break;
					case CarItemCls.Motorbike:
						if(m_PrintData.Bikes == null)
						{
							m_PrintData.Bikes = new List<CarItemData>();
						}
						m_PrintData.Bikes.Add(objData);
						break;
					case CarItemCls.Agricultural:
						if(m_PrintData.Agricultural == null)
						{
							m_PrintData.Agricultural = new List<CarItemData>();
						}
						m_PrintData.Agricultural.Add(objData);
						break;
					case CarItemCls.WaterTransport:
						if(m_PrintData.WaterTransport == null)
						{
							m_PrintData.WaterTransport = new List<CarItemData>();
						}
						m_PrintData.WaterTransport.Add(objData);
						break;
					case CarItemCls.AirTransport:
						if(m_PrintData.AirTransport == null)
						{
							m_PrintData.AirTransport = new List<CarItemData>();
						}
						m_PrintData.AirTransport.Add(objData);
						break;
					case CarItemCls.Other:
					case CarItemCls.Unknown:
						if(m_PrintData.Other == null)
						{
							m_PrintData.Other = new List<CarItemData>();
						}
						m_PrintData.Other.Add(objData);
						break;
				}

				index = GetIndexInGroup(blockIndex);
				// Items are numbered from 1 within their category.
				string s1 = (index + 1) + ") ";
				// A category's first item, or the first block after a page header or Back, opens
				// the category with the group-number cell.
				if(IsFirst || index == 0)
				{
					IsFirst = false;

					html += CheckRowSpan(false);
					html += "<tr>\n";
					// The rowspan covers the caption row plus the items still to print. For a
					// category of 3 starting at index 0 it is 4; resuming at index 2 after a page
					// break, it is 2.
					html += "<td" + GetRowSpanId() + " rowspan=\"" + (list.Count + 1 - index) + "\" align=\"center\" style=\"" +
					        htmlConst.CellBorderBlack() + "\">" + (GetGroup(blockIndex) + 1) + "</td>\n";
					html += string.Format("<td colspan=\"3\" align=\"left\">{0}:</td>\n", s);
					NeedSetRowSpan = true;
				}

				html += "<tr>\n";
				// Three cells follow the spanned group column: description, ownership type and
				// registration place, sized 7, 6 and 6 width units.
				srow = s1 + objData.GetCarDesc();
				html += print2.td(srow, htmlAlignType.left, 0, width * 7) + "\n";
				html += print2.td(objData.GetTOP(), htmlAlignType.left, 0, width * 6) + "\n";
				html += print2.td(objData.Vehicle.Registration, htmlAlignType.left, 0, width * 6) + "\n";
				html += "</tr>\n";

				index++;
				count_row_span++;
				// After the last item of a category, the running index wraps to 0 for the next
				// category.
				if(index == list.Count)
				{
					blockIdx++;
					index = 0;
				}
			}
			else
			{
				html += "<tr>\n";
				html += print2.td((GetGroup(blockIndex) + 1).ToString(), htmlAlignType.center, 0, width) + "\n";
				// The empty-category row spans the three data columns with 19 width units.
				html += print2.td(string.Format("{0}: нет", s), htmlAlignType.left, 3, width * 19) + "\n";
				html += "</tr>\n";
				blockIdx++;
			}

			// The model carries everything collected so far, not only this block; ClosingTag
			// closes the table and its wrapping div.
			return new PrintResult {Html = html, PrintModel = new Model {VehiclesData = m_PrintData}, ClosingTag = "</table></div>"};
		}

		public string GetHeader(Print2 print2)
		{
			string html = string.Empty;
			html += "<!--header part3.2-->\n";
			// Blocks have already been printed, so a pending row span is settled with flag true,
			// which first decrements count_row_span.
			if(!IsFirst)
			{
				html += CheckRowSpan(true);
			}
			html += print2.div(htmlAlignType.center, print2.PaddingPageHeader, print2.ClassNameHeaderTable);
			html += "<h3>Раздел 3. Сведения об имуществе";
			html += print2.GetContinueSectionTop(Section, print2.SectionCount, "Countinue");
			html += "</h3>\n";
			html += "<h4>3.2. Транспортные средства</h4>\n";
			html += print2.div();
			// Column widths match the item rows: 1, 7, 6 and 6 units of width, 20 in all.
			html += print2.table(true, true, "100%");
			html += "<tr>\n";
			html += print2.td("N<br>п/п", htmlAlignType.center, 0, width) + "\n";
			html += print2.td("Вид, марка, модель транспортного<br>средства, год изготовления", htmlAlignType.center, 0, width * 7) +
			        "\n";
			html += print2.td("Вид собственности<sup>1</sup>", htmlAlignType.center, 0, width * 6) + "\n";
			html += print2.td("Место регистрации", htmlAlignType.center, 0, width * 6) + "\n";
			html += "</tr>\n";
			html += "<tr>\n";
			html += print2.td("1", htmlAlignType.center, 0, width) + "\n";
			html += print2.td("2", htmlAlignType.center, 0, width * 7) + "\n";
			html += print2.td("3", htmlAlignType.center, 0, width * 6) + "\n";
			html += print2.td("4", htmlAlignType.center, 0, width * 6) + "\n";
			html += "</tr>\n";
			// A header printed in the middle of a run sets IsFirst, so the first block below it
			// reopens its category with a group cell.
			if(!IsFirst)
			{
				IsFirst = true;
			}
			return html;
		}

		private string CheckRowSpan(bool flag)
		{
			string result = string.Empty;
			// Acts only while a span is pending. SetRowSpan returns an empty string, so the result
			// is empty; the call's effect is on count_row_span and on clearing NeedSetRowSpan.
			if(NeedSetRowSpan)
			{
				if(flag)
				{
					count_row_span--;
				}
				result += SetRowSpan(result, LastRowSpanId, count_row_span);
				NeedSetRowSpan = false;
			}
			return result;
		}

		public string GetFooter(Print2 print2)
		{
			string html = string.Empty;
			// Closes the table and div opened in GetHeader.
			html += print2.table(false);
			html += print2.div();
			html += "<!--footer part3.2-->\n";
			return html;
		}
		private string GetRowSpanId()
		{
			string result = string.Empty;
			// Example: with rowspan_count 1 the cell gets id="rsid3.2.1" and the counter moves to
			// 2; the quoted id is kept in LastRowSpanId for CheckRowSpan.
			LastRowSpanId = "\"rsid3.2." + rowspan_count.ToString() + "\"";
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

		#endregion

		#region ILoad Members

		public Part3_2Data Data
		{
			get
			{
				// Rows are split by their data's Class into seven lists, each non-null even when
				// empty; data whose Class is none of these seven, such as Unknown, is left out.
				IEnumerable<CarItemData> data = ItemList.Select(i => i.Data);
				return new Part3_2Data
				       {
				       	Cars = data.Where(d => d.Class == CarItemCls.Car).ToList(),
				       	Trucks = data.Where(d => d.Class == CarItemCls.Truck).ToList(),
				       	Bikes = data.Where(d => d.Class == CarItemCls.Motorbike).ToList(),
				       	Agricultural = data.Where(d => d.Class == CarItemCls.Agricultural).ToList(),
				       	AirTransport = data.Where(d => d.Class == CarItemCls.AirTransport).ToList(),
				       	WaterTransport = data.Where(d => d.Class == CarItemCls.WaterTransport).ToList(),
				       	Other = data.Where(d => d.Class == CarItemCls.Other).ToList(),
				       };
			}

			set
			{
				// Null lists are treated as empty.
				IEnumerable<CarItemData> cars = value.Cars ?? Enumerable.Empty<CarItemData>();
				IEnumerable<CarItemData> trucks = value.Trucks ?? Enumerable.Empty<CarItemData>();
				IEnumerable<CarItemData> bikes = value.Bikes ?? Enumerable.Empty<CarItemData>();
				IEnumerable<CarItemData> agricultural = value.Agricultural ?? Enumerable.Empty<CarItemData>();
				IEnumerable<CarItemData> air = value.AirTransport ?? Enumerable.Empty<CarItemData>();
				IEnumerable<CarItemData> water = value.WaterTransport ?? Enumerable.Empty<CarItemData>();
				IEnumerable<CarItemData> other = value.Other ?? Enumerable.Empty<CarItemData>();
				// Rows are added to those already present rather than replacing them; each item is
				// placed by its own Class through SetItem, whichever list it came in.
				foreach(CarItemData itemdata in cars.Concat(trucks).Concat(bikes).Concat(agricultural).Concat(air).Concat(water).Concat(other))
				{
					SetItem(itemdata);
				}
			}
		}

		public IEnumerable<BaseData> GetPrintData(Print2 print2)
		{
			// Returns the data collected during the current print run, wrapped in one Model.
			return new[] {new Model {VehiclesData = m_PrintData}};
		}

		public void ResetPrintData()
		{
			// Starts the collection over; First does the same.
			m_PrintData = new Part3_2Data();
		}

		#endregion
	}
}

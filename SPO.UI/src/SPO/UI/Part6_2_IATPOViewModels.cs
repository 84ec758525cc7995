/*
 * View models for section 6.2, the list of financial obligations. IATPO62ItemDataViewModel edits
 * one obligation and composes child view models for creditor, address, creation reason, amount and
 * conditions. ItemIATPO62ItemDataViewModel shows one obligation as a read-only table row.
 * Part6_2_IATPOInfoViewModel lists the items through a WorkViewModelCollection, provides the add
 * command and implements the IPrint paging protocol that renders the section as HTML blocks.
 * Modification state is aggregated upward, from the children to the editor and from the collection
 * to the section. Printing steps through blocks counted by First: one per item, or a single "none"
 * row, plus a signature block.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using SPO.Core;
using SPO.DataClass;
using SPO.ControlLibraryGreen;
using SPO.UI.MethodsWindows;

namespace SPO.UI
{
  /// <summary>
  /// The constructor builds all five child view models before calling InitializeCheckErrors, so
  /// that call can wire each child's error checks as well as this item's own.
  /// </summary>
  public class IATPO62ItemDataViewModel : ViewModelBaseChildEditor<IATPO62ItemData>
  {

    private ObligationCreditorViewModel obligationCreditorViewModel;
    private AddressSystemDataViewModel addressSystemDataViewModel;
    private ReasonViewModel reasonViewModel;
    private ObligationAmountViewModel obligationAmountViewModel;
    private ObligationConditionsViewModel obligationConditionsViewModel;

    /// <summary>
    /// Choice list for the obligation-content combo box, taken once from
    /// Globals.DataSetSprs.ContentsOf when the editor is constructed.
    /// </summary>
    private IEnumerable<Item2Prop> sourceObligationsMaintenance;


    public IATPO62ItemDataViewModel(IATPO62ItemData iATPO62ItemData, object parameter)
      : base(iATPO62ItemData, parameter)
    {
      if (iATPO62ItemData == null)
        throw new ArgumentNullException("IATPO62ItemDataViewModel.IATPO62ItemData not to bu null");

      sourceObligationsMaintenance = Globals.DataSetSprs.ContentsOf;

      obligationCreditorViewModel = new ObligationCreditorViewModel(Item.Creditor);

      // Address layout for this section: house number is shown and editable, building number is
      // shown, apartment is shown but not editable, and area and object numbers are hidden.
      addressSystemDataViewModel = new AddressSystemDataViewModel(Item.Address);
      addressSystemDataViewModel.IsHouseNumberVisible = true;
      addressSystemDataViewModel.IsHouseNumberEnabled = true;
      addressSystemDataViewModel.IsBuildingNumberVisible = true;
      addressSystemDataViewModel.IsApartmentVisible = true;
      addressSystemDataViewModel.IsApartmentEnabled = false;
      addressSystemDataViewModel.IsAreaNumberVisible = false;
      addressSystemDataViewModel.IsAreaNumberEnabled = false;
      addressSystemDataViewModel.IsObjectNumberVisible = false;
      addressSystemDataViewModel.IsObjectNumberEnabled = false;

      // The reason editor hides the registration number and selected-purchase fields and shows the
      // base-purchase field.
      reasonViewModel = new ReasonViewModel(Item.CreationReason, IOEItemCls.Liability);
      reasonViewModel.SourceDocumentType = Globals.DataSetSprs.ReasonForThe;
      reasonViewModel.IsShowRegNum = false;
      reasonViewModel.IsShowSelectedBasePurchase = false;
      reasonViewModel.IsShowBasePurchase = true;
      // Subscribing here means any change reported by the reason editor re-runs this item's
      // validation.
      reasonViewModel.OnChanged += reasonViewModelOnChanged;

      obligationAmountViewModel = new ObligationAmountViewModel(Item.Amount);

      obligationConditionsViewModel = new ObligationConditionsViewModel(Item.Conditions);

      InitializeCheckErrors();
    }


    void reasonViewModelOnChanged(object sender, EventArgs e)
    {
      Validate();
    }

    public override void InitializeCheckErrors()
    {
      // Each child is null-checked, so the method can also be called while a child has not yet
      // been created.
      if (obligationCreditorViewModel != null)
        obligationCreditorViewModel.InitializeCheckErrors();
      if (addressSystemDataViewModel != null)
        addressSystemDataViewModel.InitializeCheckErrors();
      if (reasonViewModel != null)
        reasonViewModel.InitializeCheckErrors();
      if (obligationAmountViewModel != null)
        obligationAmountViewModel.InitializeCheckErrors();
      if (obligationConditionsViewModel != null)
        obligationConditionsViewModel.InitializeCheckErrors();


      Item.NotifiedView = this;
      Item.DataVSViewProps.Clear();
      // Maps the data field Content to the view property ObligationsMaintenance, so errors on
      // Content surface through the ObligationsMaintenance error properties.
      Item.DataVSViewProps.Add("Content@ObligationsMaintenance");

    }

    #region ObligationsMaintenance


    public string ObligationsMaintenance
    {
      get
      {
        // A null Content is shown as an empty string.
        return Item.Content ?? string.Empty;
      }
      set
      {
        if (Item.Content != value)
        {
          Item.Content = value;
          NotifyPropertyChanged("ObligationsMaintenance");
          Validate();
          // This sets base.IsModifed rather than the overridden setter, so the children's flags
          // are left unchanged.
          base.IsModifed = true;
        }
      }
    }

    public bool IsShowErrorUnfilledObligationsMaintenance
    {
      get
      {
        return Item.Content_errorType == ErrorType.Unfilled;
      }
    }

    public string ErrorMessageObligationsMaintenance
    {
      get
      {
        return Item.Content_errorMessage;
      }
    }

    public string HeaderObligationsMaintenance
    {
      get { return "Содержание обязательства"; }
    }

    #endregion

    #region ObligationsMaintenanceIndex


    /// <summary>
    /// Takes the combo box's selected index. A null value is stored as -1, and any other value must
    /// be a boxed int or the cast throws. Unlike ObligationsMaintenance, this setter does not call
    /// Validate. Example: with null and ContentIndex already -1, nothing changes and no
    /// notification is raised.
    /// </summary>
    public object ObligationsMaintenanceIndex
    {
      get
      {
        return Item.ContentIndex;
      }
      set
      {
        int comboSelectedIndex = -1;
        if (value != null)
        {
          comboSelectedIndex = (int)value;
        }

        if (Item.ContentIndex != comboSelectedIndex)
        {
          Item.ContentIndex = comboSelectedIndex;
          NotifyPropertyChanged("ObligationsMaintenanceIndex");
          base.IsModifed = true;
        }
      }
    }

    #endregion

    #region SourceObligationsMaintenance


    public IEnumerable<Item2Prop> SourceObligationsMaintenance
    {
      get { return sourceObligationsMaintenance; }
    }

    #endregion

    #region ContentCreditor


    /// <summary>
    /// Exposed as object so the view can present the child view model through a data template.
    /// </summary>
    public Object ContentCreditor
    {
      get
      {
        return obligationCreditorViewModel;
      }
    }

    public string HeaderContentCreditor
    {
      get { return "Кредитор (должник)"; }
    }

    /// <summary>
    /// Always true, so the creditor block starts expanded; the same holds for the other IsExpanded
    /// properties below.
    /// </summary>
    public bool IsExpandedContentCreditor
    {
      get
      {
        return true;
      }
    }

    #endregion


    #region ContentAddress


    public Object ContentAddress
    {
      get
      {
        return addressSystemDataViewModel;
      }
    }

    public string HeaderContentAddress
    {
      get { return "Место регистрации кредитора (должника)"; }
    }

    public bool IsExpandedContentAddress
    {
      get
      {
        return true;
      }
    }

    #endregion

    #region ContentCreationReason


    public Object ContentCreationReason
    {
      get
      {
        return reasonViewModel;
      }
    }

    public string HeaderContentCreationReason
    {
      get { return "Основание возникновения"; }
    }

    public bool IsExpandedCreationReason
    {
      get
      {
        return true;
      }
    }

    #endregion


    #region ContentAmount


    public Object ContentAmount
    {
      get
      {
        return obligationAmountViewModel;
      }
    }

    public string HeaderContentAmount
    {
      get { return "Сумма обязательства / размер обязательства по состоянию на отчетную дату"; }
    }

    public bool IsExpandedContentAmount
    {
      get
      {
        return true;
      }
    }

    #endregion

    #region ContentConditions


    public Object ContentConditions
    {
      get
      {
        return obligationConditionsViewModel;
      }
    }

    public string HeaderContentConditions
    {
      get { return "Условия обязательства"; }
    }

    public bool IsExpandedContentConditions
    {
      get
      {
        return true;
      }
    }

    #endregion

    /// <summary>
    /// The getter reports a change if this editor or any child is modified; the setter pushes the
    /// same value to all of them. Example: if only the amount child changed, the getter returns
    /// true, and assigning false clears this editor and all five children.
    /// </summary>
    public override bool IsModifed
    {
      get
      {
        return base.IsModifed ||
                (obligationCreditorViewModel != null && obligationCreditorViewModel.IsModifed) ||
                (addressSystemDataViewModel != null && addressSystemDataViewModel.IsModifed) ||
                 (reasonViewModel != null && reasonViewModel.IsModifed) ||
                 (obligationAmountViewModel != null && obligationAmountViewModel.IsModifed) ||
                 (obligationConditionsViewModel != null && obligationConditionsViewModel.IsModifed);
      }
      set
      {
        base.IsModifed = value;

        if (obligationCreditorViewModel != null)
          obligationCreditorViewModel.IsModifed = value;

        if (addressSystemDataViewModel != null)
          addressSystemDataViewModel.IsModifed = value;

        if (reasonViewModel != null)
          reasonViewModel.IsModifed = value;

        if (obligationAmountViewModel != null)
          obligationAmountViewModel.IsModifed = value;

        if (obligationConditionsViewModel != null)
          obligationConditionsViewModel.IsModifed = value;
      }
    }

  }

  /// <summary>
  /// Read-only row for the list; every property reads straight from Item. InitializeCheckErrors is
  /// empty, so no field-to-property mapping is registered.
  /// </summary>
  public class ItemIATPO62ItemDataViewModel : ViewModelBaseChildVisualizer<IATPO62ItemData>
  {
    public ItemIATPO62ItemDataViewModel(IATPO62ItemData iATPO62ItemData, object parameter)
      : base(iATPO62ItemData, parameter)
    {
      if (iATPO62ItemData == null)
        throw new ArgumentNullException("ItemIATPO62ItemDataViewModel.IATPO62ItemData not to be null");

    }

    public string HeaderContent1
    {
      get
      {
        return Item.Content ?? String.Empty;
      }
    }

    public string GetCreditorDebtor
    {
      get
      {
        return Item.GetCreditorDebtor();
      }
    }

    public string GetBase
    {
      get
      {
        return Item.GetBase();
      }
    }

    /// <summary>
    /// Formats the two amounts from Get_AOTO and Get_TLOTBSD as "first / second", each through
    /// Const.FormatNumber. The print code builds the same text for any item with its own overload.
    /// </summary>
    private string Get_AOTO_and_TLOTBSD_Str()
    {
      return string.Format("{0} / {1}", Const.FormatNumber(Item.Get_AOTO()), Const.FormatNumber(Item.Get_TLOTBSD()));
    }

    public string Get_AOTO_and_TLOTBSD
    {
      get
      {
        return Get_AOTO_and_TLOTBSD_Str();
      }
    }

    public string GetAnnualRate
    {
      get
      {
        return Item.GetAnnualRate();
      }
    }
    
    public bool IsShowErrorAOTO
    {
      get { return Item.IsAOTOless500000; }
    }
    
    public object GetToolTipCol4
    {
      get { return Item.GetToolTipCol4(); }
    }

    /// <summary>
    /// Both error flags read the item-level errorType, so at most one of them is true at a time.
    /// </summary>
    public bool IsShowErrorUnfilledIATPO62ItemData
    {
      get
      {
        return Item.errorType == ErrorType.Unfilled;
      }
    }

    public bool IsShowErrorDateValidIATPO62ItemData
    {
      get
      {
        return Item.errorType == ErrorType.DateValidNotCorrect;
      }
    }

    public string ErrorMessageHeaderIATPO62ItemData
    {
      get
      {
        return Item.errorMessage;
      }
    }
    
    public override void InitializeCheckErrors()
    {
    }
    
  }

  /// <summary>
  /// Section-level view model. It lists the items and implements IPrint: First, GetBlock, Next and
  /// Eof walk through the blocks, GetHeader and GetFooter wrap them, and Back replays from a saved
  /// checkpoint.
  /// </summary>
  public class Part6_2_IATPOInfoViewModel : ViewModelBasePart<Part6_2Data>, IPrint
  {
    /// <summary>
    /// Text of the single row printed when the list is empty.
    /// </summary>
    const string no = "нет";
    
    private readonly CommonHeaderViewModel sharedHeaderViewModel;

    private WorkViewModelCollection<IATPO62ItemData, IATPO62ItemDataViewModel, ItemIATPO62ItemDataViewModel>
      workViewModelCollectionItem;

    private RelayCommand addItemCommand;

    public Part6_2_IATPOInfoViewModel(string title, Action<bool> goback)
      : base(title, goback, null)
    {
      // The check runs after the base constructor has already received goback.
      if (goback == null)
        throw new ArgumentNullException("Part6_2_IATPOInfoViewModel.goback");

      sharedHeaderViewModel = new CommonHeaderViewModel("Раздел 6.2 Срочные обязательства финансового характера");

      sharedHeaderViewModel.IsVisibleHelpButton = true;
      HeaderContent = sharedHeaderViewModel;
      Initialize();
    }

    /// <summary>
    /// Builds the row collection over Item.Items, so Item must be available when this runs. The add
    /// command delegates to the collection's OnAdd, and OnRefresh re-raises the properties derived
    /// from the row count.
    /// </summary>
    private void Initialize()
    {
      workViewModelCollectionItem = 
        new WorkViewModelCollection<IATPO62ItemData, IATPO62ItemDataViewModel, ItemIATPO62ItemDataViewModel>(Item.Items, null, null);

      addItemCommand = new RelayCommand(workViewModelCollectionItem.OnAdd);
      
      workViewModelCollectionItem.OnRefresh += OnRefreshWorkViewModelCollectionItem;

    }

    public override Part6_2Data CreateFactoryDataItem()
    {
      // Returns the ObligationsFinance object held by Globals.ModelInstance; the print code reads
      // items from the same place.
      return Globals.ModelInstance.ObligationsFinance;
    }

    #region HeaderColumn1


    public string HeaderColumn1
    {
      get
      {
        return "Содержание обязательства";
      }
    }

    #endregion

    #region HeaderColumn2

    public string HeaderColumn2
    {
      get
      {
        return "Кредитор (должник)";
      }
    }

    #endregion

    #region HeaderColumn3

    public string HeaderColumn3
    {
      get
      {
        return "Основание возникновения";
      }
    }

    #endregion

    #region HeaderColumn4

    public string HeaderColumn4
    {
      get
      {
        return "Сумма обязательства / Размер обязательства по состоянию на отчетную дату, руб.";
      }
    }

    #endregion

    #region HeaderColumn5

    public string HeaderColumn5
    {
      get
      {
        return "Условия обязательства";
      }
    }

    #endregion


    #region HeaderButtonAdd


    public string HeaderButtonAdd
    {
      get
      {
        return "Добавить";
      }
    }

    #endregion

    #region AddItemCommand


    public ICommand AddItemCommand
    {
      get
      {
        return addItemCommand;
      }
    }

    #endregion
    
    #region SourceViewItemCollectionItem

    public IEnumerable<ItemIATPO62ItemDataViewModel> SourceViewItemCollectionItem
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
        // Count() enumerates the rows on each call; IsOddViewItemsItem below calls it twice.
        return SourceViewItemCollectionItem.Count() > 0;
      }
    }

    /// <summary>
    /// Examples: 3 rows gives odd true and even false; 0 rows gives odd false and even true.
    /// </summary>
    public bool IsOddViewItemsItem
    {
      get
      {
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

    /// <summary>
    /// These three values are computed, not stored, so they must be re-announced whenever the
    /// collection refreshes.
    /// </summary>
    private void OnRefreshWorkViewModelCollectionItem(object sender, EventArgs e)
    {
      NotifyPropertyChanged("IsShowViewItemCollectionItem");
      NotifyPropertyChanged("IsOddViewItemsItem");
      NotifyPropertyChanged("IsEvenViewItemsItem");
    }
    #endregion

    #region IPrint members

    /// <summary>
    /// Print state: width is the column unit set by First, index is the next item to print, and
    /// IsFirst is reset during paging.
    /// </summary>
    int width;
    int index;
    bool IsFirst;
    /// <summary>
    /// Reads the global model's items directly, independent of Item.
    /// </summary>
    BaseDataObservableCollection<IATPO62ItemData> ItemList
    {
      get
      {
        return Globals.ModelInstance.ObligationsFinance.Items;
      }
    }

    /// <summary>
    /// Resets the print pass. width is one twentieth of the page width. blockCount is the item
    /// count, or 1 for the "none" row, plus 1 for the signature. Example: 3 items give 4 blocks,
    /// with rows at 0–2 and the signature at 3; 0 items give 2 blocks.
    /// </summary>
    public void First(Print print)
    {
      width = print.page_width / 20;

      blockCount = 0;
      //Если есть данные
      if (ItemList.Count > 0)
      {
        blockCount += ItemList.Count;
      }
      else
      {
        blockCount++; //нет
      }
      blockCount++; //подпись

      blockIndex = 0;
      index = 0;
      IsFirst = true;
      m_PrintData = new Part6_2Data();
    }

    public bool Eof()
    {
      // True once Next has moved past the last block, which is the signature block.
      return blockIndex >= blockCount;
    }

    public void Next()
    {
      blockIndex++;
    }

    public PrintResult GetBlock(Print print)
    {
      // Any request at block 0 re-runs First, so each pass restarts with fresh counters and an
      // empty m_PrintData. The caller must call Next to advance.
      if (blockIndex == 0)
      {
        First(print);
      }

      return GetBlockN(print);
    }

    /// <summary>
    /// The block is chosen by blockIndex: the last block is the signature; otherwise the next item
    /// row is printed when items exist, or the single "none" row when they do not. Printed items
    /// are added to m_PrintData, which is returned as the block's PrintModel.
    /// </summary>
    PrintResult GetBlockN(Print print)
    {
      string s = String.Empty;
      IATPO62ItemData item = null;
      IATPO62ItemData item_print = null;
      // The signature block first closes the data table, then places a borderless table of
      // confirmation text, date and signature lines inside a right-aligned cell.
      if (blockIndex == blockCount - 1)
      {
        //подпись
        string signature = string.Empty;

        DateTime d = DateTime.Now;
        // "D" is the long date pattern, formatted here for the ru-RU culture.
        string d_now = d.ToString("D", CultureInfo.CreateSpecificCulture("ru-RU"));


        string p_start = "<div style=\"width:500px;height:70px;border:1px solid #000;\">";
        string p_end = "</div>";
        string p_tmp = p_start + p_end;
        signature += "<br><br>";
        signature += "<table border=\"0\">";


        signature += print.tr(true);
        signature += print.td("Достоверность и полноту настоящих сведений подтверждаю.", htmlAlignType.none, 2);
        signature += print.tr();
        signature += "<tr><td>" + d_now + "</td><td>" + p_tmp + "</td></tr>";
        signature += "<tr><td></td><td align=\"center\">(подпись лица, представляющего сведения)</td></tr>";
        signature += "<tr><td colspan=\"2\" align=\"center\">&nbsp;</tr>";
        signature += print.tr(true);
        signature += print.td("&nbsp", htmlAlignType.none, 2, 600, htmlConst.CellBorderBottomBlack());
        signature += print.tr();
        signature += "<tr><td colspan=\"2\" align=\"center\">(Ф.И.О. и подпись лица, принявшего справку)</td></tr>";
        signature += "</table>";

        s += print.table(false);
        s += "<table border=\"0\" width=\"" + print.page_width + "\">";
        s += print.tr(true);
        s += print.td(signature, htmlAlignType.right);
        s += print.tr();

      }
      else
      if (ItemList.Count > 0)
      {
        // Items are taken by index, not blockIndex. index advances only when a row is printed, and
        // the printed row number is index + 1.
        item = ItemList[index];
        item_print = item;
        m_PrintData.Items.Add(item_print);

        string i_post_nom;

        i_post_nom = (index + 1).ToString();

        // colnum is 0 here, so the cells request widths for columns 1 to 6.
        colnum = 0;
        s += "<tr>\n";

        s += print.td(i_post_nom, htmlAlignType.center, 0, GetColWidthByNum(colnum + 1)) + "\n";

        s += print.td(item.Content, htmlAlignType.left, 0, GetColWidthByNum(colnum + 2)) + "\n";

        s += print.td(item.GetCreditorDebtor(), htmlAlignType.left, 0, GetColWidthByNum(colnum + 3)) + "\n";
        s += print.td(item.GetBase(), htmlAlignType.left, 0, GetColWidthByNum(colnum + 4)) + "\n";
        // The amount text uses the same "first / second" format as the list row.
        s += print.td(Get_AOTO_and_TLOTBSD_Str(item), htmlAlignType.center, 0, GetColWidthByNum(colnum + 5)) + "\n";
        s += print.td(item.GetAnnualRate(), htmlAlignType.center, 0, GetColWidthByNum(colnum + 6)) + "\n";

        s += "</tr>\n";

        index++;
      }
      else
      {
        s += "<tr>\n";
        //нет
        s += print.td(no, htmlAlignType.left, 6);
        s += "</tr>\n";
      }

      return new PrintResult()
      {
        Html = s,
        PrintModel = new Model() { ObligationsFinance = m_PrintData },
        ClosingTag = "</table></div>"
      };
    }

    private string Get_AOTO_and_TLOTBSD_Str(IATPO62ItemData data)
    {
      return string.Format("{0} / {1}", Const.FormatNumber(data.Get_AOTO()),
                          Const.FormatNumber(data.Get_TLOTBSD()));
    }

    /// <summary>
    /// Widths are multiples of the unit: column 1 is 1x, column 3 is 5.4x and the others are 3.4x,
    /// 20 units in total. Example: page_width 1000 gives width 50, so columns are 50, 170, 270,
    /// 170, 170 and 170, summing to 1000. Any other column number gives 0.
    /// </summary>
    private int GetColWidthByNum(int col)
    {
      int w = 0;

      switch (col)
      {
        case 1:
          w = width;
          break;
        case 2:
          w = (int) (width*3.4);
          break;
        case 3:
          w = (int)(width*5.4);
          break;
        case 4:
          w = (int)(width*3.4);
          break;
        case 5:
          w = (int)(width*3.4);
          break;
        case 6:
          w = (int)(width*3.4);
          break;
      }
      return w;
    }

    private bool isShowHeader;
    int colnum;
    public string GetHeader(Print print)
    {
      string s = string.Empty;
      s += "<!--header part6.2-->\n";

      // The header is skipped on the signature block. The result is also kept for GetNotes.
      isShowHeader = blockIndex != blockCount - 1;

      if (isShowHeader)
      {
        // Prints the section titles with a continuation mark from print.GetContinueSectionTop,
        // opens the full-width table, and adds the caption row and the column-number row 1–6. The
        // superscripts 24–29 match the notes returned by GetNotes.
        s += print.div(htmlAlignType.center, print.PaddingPageHeader, "LongNameHeaderTable");
        s += "<h3>Раздел 6. Сведения об обязательствах имущественного характера</h3>\n";
        s += "<h4>6.2. Срочные обязательства финансового характера<sup>24</sup>";
        s += print.GetContinueSectionTop(Section, print.SectionCount,"ContinueLongName");
        s += "</h4>\n";
        s += print.div();


        s += print.table(true, true, "100%");

        colnum = 0;
        s += "<tr>\n";

        s += print.td("N<br>п/п", htmlAlignType.center, 0, GetColWidthByNum(colnum + 1)) + "\n";

        s += print.td("Содержание<br>обязательства<sup>25</sup>", htmlAlignType.center, 0, GetColWidthByNum(colnum + 2)) + "\n";
        
        s += print.td("Кредитор (должник)<sup>26</sup>", htmlAlignType.center, 0, GetColWidthByNum(colnum + 3)) + "\n";

        s += print.td("Основание<br>возникновения<sup>27</sup>", htmlAlignType.center, 0, GetColWidthByNum(colnum + 4)) + "\n";
        
        s += print.td("Сумма обязательства/ размер обязательства по состоянию на отчетную дату<sup>28</sup> (руб.)", htmlAlignType.center, 0, GetColWidthByNum(colnum + 5)) + "\n";
        
        s += print.td("Условия обязательства<sup>29</sup>", htmlAlignType.center, 0, GetColWidthByNum(colnum + 6)) + "\n";

        s += "</tr>\n";

        colnum = 0;
        s += "<tr>\n";

        s += print.td("1", htmlAlignType.center, 0, GetColWidthByNum(colnum + 1)) + "\n";

        s += print.td("2", htmlAlignType.center, 0, GetColWidthByNum(colnum + 2)) + "\n";

        s += print.td("3", htmlAlignType.center, 0, GetColWidthByNum(colnum + 3)) + "\n";

        s += print.td("4", htmlAlignType.center, 0, GetColWidthByNum(colnum + 4)) + "\n";

        s += print.td("5", htmlAlignType.center, 0, GetColWidthByNum(colnum + 5)) + "\n";
        
        s += print.td("6", htmlAlignType.center, 0, GetColWidthByNum(colnum + 6)) + "\n";
        
        s += "</tr>\n";

      }
      else
      {
        if (!IsFirst)
          IsFirst = true;
      }
      return s;
    }

    public bool IsSignature
    {
      get
      {
        // Same test as in GetHeader: true only on the last block.
        return blockIndex == blockCount - 1;
      }
    }
    public string GetFooter(Print print)
    {
      string s = string.Empty;

      // Closes the table and div opened by GetHeader and GetBlockN.
      s += print.table(false);
      s += print.div();

      s += "<!--footer part6.2-->\n";

      return s;
    }

    /// <summary>
    /// Rebuilds state up to the block before the current one. First resets everything, the saved
    /// checkpoint is restored, and GetBlock is replayed for each block to advance index and refill
    /// m_PrintData. Example: at blockIndex 5 with checkpoint 2, blocks 2 and 3 are replayed, ending
    /// at 4, which becomes the new checkpoint.
    /// </summary>
    public void Back(Print print)
    {
      int prevBlockIndex = blockIndex - 1;
      First(print);

      index = m_PrevIndex;
      blockIndex = m_PrevBlockIndex;
      while (blockIndex < prevBlockIndex)
      {
        GetBlock(print);
        blockIndex++;
      }
      m_PrevBlockIndex = blockIndex;
      m_PrevIndex = index;
      IsFirst = true;
    }

    public bool IsTable()
    {
      return true;
    }

    /// <summary>
    /// Checkpoint used by Back and cleared by ResetCounters.
    /// </summary>
    int m_PrevBlockIndex = 0;
    int m_PrevIndex = 0;
    int blockIndex = 0;
    Part6_2Data m_PrintData = new Part6_2Data();
    int blockCount = 0;

    public void ResetCounters()
    {
      m_PrevBlockIndex = 0;
      m_PrevIndex = 0;
    }
    #endregion IPrint members

    #region IPrintPart members
    public SectionType Section
    {
      get { return SectionType.SubSection_6_2; }
    }

    public IEnumerable<BaseData> GetPrintData(Print print)
    {
      // Wraps the items gathered during printing in a Model, as GetBlockN does.
      return new BaseData[] { new Model() { ObligationsFinance = m_PrintData } };
    }

    public void ResetPrintData()
    {
      m_PrintData = new Part6_2Data();
    }
    #endregion IPrintPart members

    public Note[] GetNotes()
    {
      // The footnotes are returned only if the last GetHeader call printed the header; otherwise
      // the array is empty.
      if (isShowHeader)
      {
        return new Note[]
                      {
                        new Note()
                          {
                            Number = 24,
                            Message =
                              "Указываются имеющиеся на отчетную дату срочные обязательства финансового характера на сумму, равную или превышающую 500 000 руб., кредитором или должником по которым является лицо, сведения об обязательствах которого представляются."
                          },
                        new Note()
                          {
                            Number = 25,
                            Message = "Указывается существо обязательства (заем, кредит и другие)."
                          },
                        new Note()
                          {
                            Number = 26,
                            Message =
                              "Указывается вторая сторона обязательства: кредитор или должник, его фамилия, имя и отчество (наименование юридического лица), адрес."
                          },
                        new Note()
                          {
                            Number = 27,
                            Message =
                              "Указываются основание возникновения обязательства, а также реквизиты (дата, номер) соответствующего договора или акта."
                          },
                        new Note()
                          {
                            Number = 28,
                            Message =
                              "Указываются сумма основного обязательства (без суммы процентов) и размер обязательства по состоянию на отчетную дату. Для обязательств, выраженных в иностранной валюте, сумма указывается в рублях по курсу Банка России на отчетную дату."
                          },
                        new Note()
                          {
                            Number = 29,
                            Message =
                              "Указываются годовая процентная ставка обязательства, заложенное в обеспечение обязательства имущество, выданные в обеспечение обязательства гарантии и поручительства."
                          }
                      };
      }
      else
        return new Note[] { };
    }

    private Part62MethodWindow HelpWindow { get; set; }

    public override void OnOpenHelpCommand(object paremeter)
    {
      // At most one help window is open at a time. Closing it clears the reference, so the next
      // command opens a new window.
      if (HelpWindow == null)
      {
        HelpWindow = new Part62MethodWindow();
        HelpWindow.Closed += Help_Closed;
        HelpWindow.Show();
      }
    }

    private void Help_Closed(object sender, EventArgs e)
    {
      HelpWindow = null;
    }
    
    public override bool IsModifed
    {
      get
      {
        // Combines this section's flag with the row collection's. Setting the property pushes the
        // value down to the collection.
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

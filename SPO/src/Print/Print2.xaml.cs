/*
 * Builds a paged HTML print preview in the WebBrowser control wb from form pages that implement
 * Main.IPrint2, and stamps each page with QR codes that carry its data. Window_Loaded deletes old
 * page_*.png images and starts a layout loop. Each OnPageLoaded pass measures the page div just
 * rendered, appends one block from the current form page, and navigates wb again with the whole
 * html plus the pending footer. When a page grows past page_height, or needs more than
 * maxCountQRcode codes, the last block is undone through Back and savehtml, and Break closes the
 * page with a footer and opens the next one. Per-section page counts and the data of each closed
 * page collect in dicTypeSectionCount; SaveDataToFile turns them into gzip/Base64 QR images named
 * by page number, and the script from GenJs loads these into the footer img tags. When no form
 * page is left, the logical-control report and the scripts are added, continuation labels are
 * written, and the window is shown with printing enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.IO;
using System.IO.Compression;
using System.Globalization;
using SPO.Controls;
using System.Windows.Threading;
using WINFORMS = System.Windows.Forms;
using SPO.Logic;
using Microsoft.Win32;
using SPO.Main;
using System.Threading;
using SPO.DataClass;

namespace SPO.Print
{
    /// <summary>
    /// Логика взаимодействия для Print2.xaml
    /// </summary>
    public partial class Print2 : Window
    {
        #region data class
        /// <summary>
        /// Per-section record kept in dicTypeSectionCount: SectionPagesCount is the number of
        /// printed pages the section spans, and QrCodeListData gets one entry for each page of that
        /// section that Break closes, in the order the pages were closed.
        /// </summary>
        class DataSection
        {
            /// <summary>
            ///  Количество страниц в разделе
            /// </summary>
            public int SectionPagesCount { get; set; }

            /// <summary>
            /// Список данных для вычисления кол-ва QR кодов в разделе 
            /// </summary>
            public List<DataSectionList> QrCodeListData { get; set; }

            public DataSection()
            {
                // A new section starts as one page with no recorded page data; OnPageLoaded
                // creates records through the one-argument constructor.
                SectionPagesCount = 1;
                QrCodeListData = new List<DataSectionList>();
            }

            public DataSection(int sectionCount)
                : this()
            {
                SectionPagesCount = sectionCount;
            }

            public DataSection(int sectionCount, List<DataSectionList> qrCodeListData)
                : this(sectionCount)
            {
                QrCodeListData = qrCodeListData;
            }
        }

        /// <summary>
        /// Data of one closed page: the number of QR codes its data is split into and the print
        /// data to encode, read back by SaveDataToFile.
        /// </summary>
        class DataSectionList
        {
            /// <summary>
            /// Количество QR кодов
            /// </summary>
            public int QRCodeCount { get; set; }

            /// <summary>
            /// Данные кодирования в QR код
            /// </summary>
            public IEnumerable<BaseData> QrCodeData { get; set; }

            public DataSectionList()
            {
                QRCodeCount = 1;
                // An entry that keeps this empty default would make First throw in SaveDataToFile,
                // which GenerateQR turns into a false result.
                QrCodeData = new BaseData[0];
            }

            public DataSectionList(int qrCodeCount)
                : this()
            {
                QRCodeCount = qrCodeCount;
            }

            public DataSectionList(int qrCodeCount, IEnumerable<BaseData> qrCodeData)
                : this(qrCodeCount)
            {
                QrCodeData = qrCodeData;
            }
        }
        #endregion

        public DataClass.FormCode code { get; set; }

        /// <summary>
        /// Document identifier, printed in the info footer without hyphens and written into every
        /// Model encoded by SetModelGuid.
        /// </summary>
        public Guid docGuid { get; set; }

        /// <summary>
        /// Name taken from the first page of the constructor's list, prefixed with "от " for form4;
        /// printed in the info footer.
        /// </summary>
        public string FIO { get; set; }

        public string Dolgnost { get; set; }

        public string SpravkaTitle { get; set; }

        /// <summary>
        /// Label printed first in each info footer; set to "Уточненная" only for a corrective
        /// reference and left null otherwise.
        /// </summary>
        public string RefType { get; set; }

        /// <summary>
        /// Logical-control warnings grouped by rule block; GetLogicalControl prints them ahead of
        /// the pages when at least one list has entries.
        /// </summary>
        public IDictionary<RuleBlock, List<String>> lcControl { get; set; }

        public DataClass.Sex? FamilyMemberSex { get; set; }

        /// <summary>
        /// Full model the section hashes are computed from: SetModelCalcHash hashes the parts of
        /// this model, not the parts of the per-page data being encoded.
        /// </summary>
        private DataClass.Model modelPage;
        /// <summary>
        /// Form pages walked in order through pageIndex; for forms other than form1 and form4 the
        /// first page of the constructor's list is left out.
        /// </summary>
        private List<System.Windows.Controls.Page> FPageList;

        /// <summary>
        /// Exposes pages_count, the number of the page being built, which becomes the total page
        /// count once SaveDataToFile has run.
        /// </summary>
        public int PageIndex
        {
            get { return pages_count; }
        }

        /// <summary>
        /// Cleared once the user agrees to spread the title over several sheets, so
        /// CanPageBreackTitleList asks that question only once.
        /// </summary>
        private bool isContinuetitle = true;
        /// <summary>
        /// Markup of all pages built so far; the pending footer and the current block's closing tag
        /// are added only to the navigated document, never stored here.
        /// </summary>
        private string html = string.Empty;
        public readonly int page_width = 680;
        /// <summary>
        /// Height limit in pixels for one printed page: OnPageLoaded compares the measured content
        /// plus footer with it, AddFooter grows wb by it, and the GenJs script sizes the content
        /// divs from it.
        /// </summary>
        public readonly int page_height = 1060;
        private bool debug = false;
        /// <summary>
        /// Print date, program version and GUID texts printed in every info footer; all three are
        /// set once in the constructor.
        /// </summary>
        private string str_dt_print = string.Empty;
        private string str_version = string.Empty;
        private string str_guid = string.Empty;
        private Controls.Progrss progrss;
        /// <summary>
        /// Form page currently being laid out; refreshed from pageIndex at the start of each
        /// OnPageLoaded pass.
        /// </summary>
        private Main.IPrint2 iprint2 = null;
        private Main.IPrint2 iprint2last = null;

        public string Str_dt_print { get { return str_dt_print; } }
        public string Str_version { get { return str_version; } }
        public string Str_guid { get { return str_guid; } }

        public readonly int page_padding = 30;
        /// <summary>
        /// Font and size IsTextTrimmed uses to measure text.
        /// </summary>
        public readonly string fontName = "Calibri";
        public readonly double fontSize = 12;
        /// <summary>
        /// Snapshot of html taken before the last block was appended; restored when that block made
        /// the page overflow.
        /// </summary>
        private string savehtml = string.Empty;

        /// <summary>
        /// Number of the page being built, starting at 1 and raised by AddFooter; SaveDataToFile
        /// overwrites it with the total page count.
        /// </summary>
        private int pages_count = 1;
        /// <summary>
        /// Number of the current page within its section, reset to 1 when a section appears for the
        /// first time.
        /// </summary>
        private int section_count = 1;

        /// <summary>
        /// Index into FPageList of the form page being laid out; only GetPageNext advances it.
        /// </summary>
        private int pageIndex = 0;

        private int paddingPageHeader = 10;

        private string classNameHeaderTable = "HeaderTable";
        public SectionType SectionType
        {
            get
            {
                return sectionType;
            }
        }
        public int SectionCount
        {
            get
            {
                return section_count;
            }
        }
        public int PaddingPageHeader
        {
            get
            {
                return paddingPageHeader;
            }
        }
        public string ClassNameHeaderTable
        {
            get
            {
                return classNameHeaderTable;
            }
        }

        public int footer_height_half;
        public int footer_height;

        #region QR
        /// <summary>
        /// Footer HTML for the page being built, regenerated after every block so its QR slot count
        /// follows the data; AddFooter emits it once and clears it.
        /// </summary>
        private string m_CurrentFooter;
        /// <summary>
        /// Number of QR codes the current page's data needs, as found by GetQRCount.
        /// </summary>
        private int qrCount = 1;
        /// <summary>
        /// Section bookkeeping keyed by section type; OnPageLoaded adds the key when a section
        /// first appears.
        /// </summary>
        private Dictionary<SectionType, DataSection> dicTypeSectionCount = new Dictionary<SectionType, DataSection>();
        /// <summary>
        /// Title and family-member identification captured while encoding the self section and
        /// copied into the data of later sections by SetModelPersonalInfo.
        /// </summary>
        private SPO.DataClass.SelfTitleListData selftitlelist;
        private SPO.DataClass.FamilyTitleListData familytitlelist;
        /// <summary>
        /// Print data of the page most recently closed, as stored by AddListQRData.
        /// </summary>
        private IEnumerable<BaseData> currentBaseData;
        #endregion

        private bool IsFirst = true;
        /// <summary>
        /// One entry per page whose QR images SaveDataToFile wrote, holding the page number, image
        /// count and folder.
        /// </summary>
        private List<PageImage> pageImgs = new List<PageImage>();

        /// <summary>
        /// Stores the inputs, takes the reference label, name and position for the info footer from
        /// the first pages, and fixes the print timestamp. The window starts minimized and off the
        /// taskbar, so the layout runs before the window is shown.
        /// </summary>
        public Print2(IDictionary<RuleBlock, List<String>> AlcControl, Guid AdocGuid, DataClass.FormCode Acode, List<System.Windows.Controls.Page> APageList, DataClass.Sex? familyMemberSex, DataClass.Model m)
        {

            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.WindowState = System.Windows.WindowState.Minimized;

            this.ShowInTaskbar = false;

            modelPage = m;

            this.FamilyMemberSex = familyMemberSex;
            this.code = Acode;

            this.docGuid = AdocGuid;
            this.lcControl = AlcControl;

            System.Windows.Controls.Page p1 = null;
            List<System.Windows.Controls.Page> FPageList = null;

            //код формы 1: [1]Cправка об установлении факта отсутствия у гражданина, претендующего на замещение должности федеральной государственной службы, гражданина, замещающего должность федеральной государственной службы, и членов их семей счетов (вкладов), хранящихся в иностранных банках, расположенных за пределами Российской Федерации, и (или) иностранных финансовых инструментов
            if (code == FormCode.form1 || code == FormCode.form4)
            {
                // form1 and form4 print every page, including the first.
                p1 = APageList.First();
                FPageList = APageList;
            }
            else
            {
                // For other forms the first page only supplies the name and position read below
                // and is not printed.
                p1 = APageList.First();
                FPageList = new List<System.Windows.Controls.Page>();
                foreach (System.Windows.Controls.Page p in APageList)
                {
                    if (p != p1)
                    {
                        FPageList.Add(p);
                    }
                }
            }
            this.FPageList = FPageList;

            //Извлечь тип справки
            DataClass.ReferenceType rt = DataClass.ReferenceType.None;
            // The reference type comes from the first printed page and is not read for form4.
            if (this.FPageList.First() is IFIO && code != FormCode.form4)
            {
                rt = (this.FPageList.First() as IFIO).RefType;
            }

            if (rt == DataClass.ReferenceType.CorrectiveRefernce)
            {
                this.RefType = "Уточненная";
            }
            

            //извлечь ФИО
            if (p1 is IFIO)
            {
                this.FIO = (p1 as IFIO).GetFIO();
                // For form4 a non-empty name is printed as "от <name>".
                if (code == FormCode.form4 && !String.IsNullOrEmpty(this.FIO))
                {
                    this.FIO = String.Format("от {0}", this.FIO);
                }
                this.Dolgnost = (p1 as IFIO).GetDolgnost();
            }

            this.SpravkaTitle = string.Empty;

            SetWindowSize();

            // dt is taken once, so the printed date and the PrintDate that SetModelGuid stamps
            // into each Model agree.
            dt = DateTime.Now;
            str_dt_print = "Дата печати: " + dt.ToString();
            str_version = "версия " + Const.MainWindowTitle + " " + Const.Version();
            // The GUID is printed as one run of 32 hex digits, with the group hyphens removed.
            str_guid = this.docGuid.ToString().Replace("-", string.Empty);
        }

        /// <summary>
        /// Prepares the first pass: a progress window stepped once per form page, a disabled print
        /// button, wb sized to one page, and html opened with the first page div.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            progrss = new Controls.Progrss();
            if (this.FPageList != null)
            {
                progrss.SetMax(this.FPageList.Count);
            }

            this.ShowActivated = false;

            progrss.Owner = this;
            progrss.Show();

            BtPrint.IsEnabled = false;

            wb.Width = page_width + 50;
            wb.Height = page_height;

            html = GetPageBegin();

            // QR images of an earlier run use the same page_<n>_<k>.png names, so they are deleted
            // before new ones are written.
            string[] files = Directory.GetFiles(Const.GetDirApplicationData(), "page_*.png");
            foreach (string file in files)
            {
                File.Delete(file);
            }

            // First positions the first form page at its first block before any block is read.
            iprint2 = GetPageCurrent();
            if (iprint2 != null)
            {
                iprint2.First(this);
            }

            // Navigating to an empty document starts the loop; the first OnPageLoaded finds
            // neither the content nor the footer element and measures zero.
            this.wb.NavigateToString("<Html><body></body></Html>");
        }

        /// <summary>
        /// Number of the page div opened last, raised by GetPageBegin; also the Page value put into
        /// QR data by GetQRCount.
        /// </summary>
        int content_count = 0;

        DateTime dt;



        /// <summary>
        /// One step of the layout loop: measure the page just rendered, break it if it overflowed,
        /// then append the next block or move on to the next form page, and navigate wb with the
        /// result. Each pass appends at most one block.
        /// </summary>
        private void OnPageLoaded(object sender, NavigationEventArgs e)
        {
           
            iprint2 = GetPageCurrent();

            // With no form page left the document is complete: continuation labels are written
            // into the loaded document and the window is shown.
            if (iprint2 == null)
            {
               GeneratePageSection();
               EndGenHtml();
               return;
            }


            #region QR

            // The QR count is found before the size check, so a page whose data needs too many
            // codes is broken just like one that is too tall.
            this.qrCount = this.GetQRCount(iprint2.GetPrintData(this));

            // A section met for the first time starts on its first page with a one-page record.
            if (!this.dicTypeSectionCount.ContainsKey(iprint2.Section))
            {
                this.section_count = 1;
                this.dicTypeSectionCount.Add(iprint2.Section, new DataSection(this.section_count));
            }

            #endregion

            object doc = wb.Document;
            // The ids use the same counter GetPageBegin uses, so the div measured is the one
            // opened last, with its own footer. A missing element counts as zero height.
            dynamic content_element = ((dynamic)doc).getElementById(string.Format("{0}_{1}", "content_id", content_count));
            dynamic footer_element = ((dynamic)doc).getElementById(string.Format("{0}_{1}", "footer_id", content_count));

            int height_content = 0;
            int height_footer = 0;

            if (content_element != null)
            {
                height_content = content_element.offsetHeight;
            }

            if (footer_element != null)
            {
                height_footer = footer_element.offsetHeight;
            }

            int height_sum = height_content + height_footer;

            // Example: content of 900 px plus a footer of 200 px is 1100, over 1060, so the page
            // breaks; so does a page whose data needs 3 QR codes, over the limit of 2.
            if (height_sum > page_height || this.qrCount > this.maxCountQRcode)
            {
                // CanPageBreak is false for title data that may not move to another sheet at this
                // block, and generation then ends with an error.
                if (!CanPageBreak())
                {
                    ShowFail("Введенные Вами данные на титульном листе превышают установленный лимит. Используйте, пожалуйста, общепринятые сокращения.");
                    return;
                }

                // Back undoes the block appended in the previous pass; the QR count and footer are
                // then recomputed for the page without it.
                iprint2.Back(this);
                this.qrCount = this.GetQRCount(iprint2.GetPrintData(this));
                this.m_CurrentFooter = GenerateFooter(iprint2.GetNotes(), qrCount, iprint2.Section, this.section_count);
                
                if (this.dicTypeSectionCount.ContainsKey(iprint2.Section))
                {
                    // The section now spans one more page; its record keeps the total for the
                    // continuation labels and for SectionIndexCount in the QR data.
                    this.section_count++;
                    this.dicTypeSectionCount[iprint2.Section].SectionPagesCount = this.section_count;
                }

                // Going back to the snapshot removes the overflowing block's markup before the
                // page is closed.
                html = savehtml;
                // Closes the page and opens a new one with the same form page's header; GetBlock
                // below then reads from where Back left the form page.
                if (!Break(iprint2))
                {
                    ShowFail("При генерации QR-кодов произошла ошибка.");
                    return;
                }
            }
            // The snapshot is taken before this pass appends its block.
            savehtml = html;

            PrintResult data1 = null;
            if (!iprint2.Eof())
            {
                // GetBlock returns the next block's markup; its ClosingTag is kept out of html and
                // added only to the navigated document.
                data1 = iprint2.GetBlock(this);

                #region QR
                this.qrCount = this.GetQRCount(iprint2.GetPrintData(this));
                // The footer is rebuilt with the QR count that includes the new block, so the
                // rendered footer has one slot per code.
                this.m_CurrentFooter = this.GenerateFooter(iprint2.GetNotes(), this.qrCount, iprint2.Section, this.section_count);
                #endregion

                if (data1 != null)
                {
                    html += data1.Html;
                }
                iprint2.Next();
            }
            else
            {
                // The current form page is exhausted: its page is closed, and the next form page,
                // if any, is opened with its header.
                Main.IPrint2 nextPage = GetPageNext();

                if (!Break(nextPage))
                {
                    ShowFail("При генерации QR-кодов произошла ошибка.");
                    return;
                    
                }

                // With no next form page, the logical-control report and the scripts are added;
                // the next pass then ends generation.
                if (nextPage == null)
                {
                    Finish();
                }
                data1 = new PrintResult() { ClosingTag = string.Empty };
            }

            
            string html_next = string.Empty;

            // The closing tag is not stored in html, so each pass adds it afresh after all blocks
            // appended so far.
            if (data1 != null && !String.IsNullOrEmpty(data1.ClosingTag))
            {
                html_next = data1.ClosingTag;
            }

             

            #region QR
                
            // QR images are written when the fail section's page is exhausted, or on any pass in
            // the obligationsFinance section; each run rewrites the images of every recorded page.
            if (iprint2.Section == SectionType.fail && iprint2.Eof() || iprint2.Section == SectionType.obligationsFinance)
            {
                if (!GenerateQR())
                {
                    ShowFail("При генерации QR-кодов произошла ошибка.");
                    return;
                }
                // Continuation labels go into the document currently loaded in wb, not into html.
                this.GeneratePageSection();
            }

            #endregion       

            // The footer is passed on its own and placed after the open block's closing tag.
            wb.NavigateToString(GetHtml(html + html_next, m_CurrentFooter));
        }
        
        /// <summary>
        /// Calls ResetCounters on every form page that implements IPrint2, then sets the owner's
        /// Topmost on and off, which brings the owner to the front without leaving it always on
        /// top.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            foreach (System.Windows.Controls.Page p in FPageList)
            {
                Main.IPrint2 p1 = p as Main.IPrint2;
                if (p1 != null)
                {
                    p1.ResetCounters();
                }
            }

            if (Owner != null)
            {
                Owner.Topmost = true;
            }

            if (Owner != null)
            {
                Owner.Topmost = false;
            }
        }

        /// <summary>
        /// Fits the window to the work area: full work-area height, and a width clamped to the work
        /// area, with the window maximized when it was wider.
        /// </summary>
        private void SetWindowSize()
        {
            this.Height = SystemParameters.WorkArea.Height;

            if (this.Width > SystemParameters.WorkArea.Width)
            {
                this.Width = SystemParameters.WorkArea.Width;
                this.WindowState = System.Windows.WindowState.Maximized;
            }
        }

        private void ShowThisWindow()
        {
            // NaN sizes let wb follow the window layout again after it was held at page size
            // during the layout loop.
            this.wb.Width = double.NaN;
            this.wb.Height = double.NaN;
            this.WindowState = System.Windows.WindowState.Normal;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            SetWindowSize();
            ShowActivated = true;

            Top = 0;
            // Centers the window horizontally; for example a 1920 px work area and an 800 px
            // window give Left = 960 − 400 = 560.
            Left = (SystemParameters.WorkArea.Width / 2) - (this.Width / 2);

            this.ShowInTaskbar = true;
            SetWindowTop();
        }

        /// <summary>
        /// Turning Topmost on and off brings the owner and then this window to the front without
        /// leaving either always on top.
        /// </summary>
        private void SetWindowTop()
        {
            if (this.Owner != null)
            {
                this.Owner.Topmost = true;
            }
            this.Topmost = true;
            if (this.Owner != null)
            {
                this.Owner.Topmost = false;
            }
            this.Topmost = false;
        }

        #region QR

        private SectionType sectionType;

        /// <summary>
        /// Records the closing page's data and QR count under its section, in the order pages
        /// close, then calls ResetPrintData on the form page; SaveDataToFile later encodes the
        /// entries in this order.
        /// </summary>
        private void AddListQRData()
        {
            this.currentBaseData = iprint2.GetPrintData(this);
            if (this.dicTypeSectionCount.ContainsKey(iprint2.Section))
            {
                this.dicTypeSectionCount[iprint2.Section].QrCodeListData.Add(new DataSectionList(this.qrCount, this.currentBaseData));
            }
            iprint2.ResetPrintData();
        }

        /// <summary>
        /// Any exception thrown while writing the images, including the size error that
        /// SaveDataToFile rethrows after showing its message, becomes false.
        /// </summary>
        private bool GenerateQR()
        {
            try
            {
                this.SaveDataToFile();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// QR image size in pixels, used for the img tags, the footer cell heights and the script
        /// that shows the loaded images.
        /// </summary>
        private int m_QRWidth = 270;
        private int m_QRHeight = 270;
        /// <summary>
        /// A page whose data needs more QR codes than this is broken in OnPageLoaded.
        /// </summary>
        private readonly int maxCountQRcode = 2;
        /// <summary>
        /// Version number written into every QRData.
        /// </summary>
        private readonly int versionQRData = 1;

        /// <summary>
        /// Finds the smallest number of parts the page's data must be split into so that each part,
        /// serialized and passed through Zip, passes the encoder's size test. The first element of
        /// massdata is stamped and hashed first, and null data needs 0 codes. Example: data that
        /// fits one code gives 1; data too large for one code but fitting when split in two gives
        /// 2.
        /// </summary>
        public int GetQRCount(System.Collections.Generic.IEnumerable<BaseData> massdata)
        {
            // massdata must hold at least one element, because First throws on an empty sequence.
            BaseData data = massdata.First();

            SetModelGuid(ref data);
            SetModelPersonalInfo(this.iprint2.Section, ref data);
            SetModelCalcHash(this.iprint2.Section, ref data);
            
            if (data == null)
                return 0;

            int iCount = 1;
            SPO.QREncoder.QREncoder encoder = new SPO.QREncoder.QREncoder();

            data.Save();

            // Both section fields get the running section_count because the section's final page
            // count is not known yet; SaveDataToFile later puts the final total into
            // SectionIndexCount.
            int page = this.content_count;
            int pages_count = this.pages_count;
            int section_count = this.section_count; 

            SPO.Main.QRData qrdata = new SPO.Main.QRData() { Page = page, PagesCount = pages_count, Section = this.iprint2.Section, SectionIndex = section_count,
                SectionIndexCount = section_count, Version=this.versionQRData, Value = data };

            // The loop ends only when a split passes the size test, trying 1, 2, 3 and so on
            // parts.
            while (true)
            {
                IEnumerable<SPO.Main.QRData> data_forall = qrdata.Split(iCount);

                if (iCount > 1)
                {
                    // Splits into more than one part are size-tested in parallel.
                    data_forall = data_forall.AsParallel<QRData>();
                }

                if (data_forall.All(s => encoder.TestSize(this.Zip(s.Save()))))
                {
                    return iCount;
                }

                iCount++;
            }
        }

        /// <summary>
        /// Stamps a Model with the document GUID, form code, program version and the print time dt;
        /// other data types pass through unchanged.
        /// </summary>
        private void SetModelGuid(ref BaseData data)
        {
            SPO.DataClass.Model d = data as SPO.DataClass.Model;
            if (d != null)
            {
                d.Guid = this.docGuid;
                d.Form = this.code;
                d.Version = Const.VersionMain;
                d.PrintDate = dt;
            }
        }

        /// <summary>
        /// Carries the declarant's identification across sections: encoding the self section
        /// captures the personal and passport data of the title and the family member, and each
        /// later section except fail receives the captured values. A section encoded before self
        /// gets null, the initial value of both fields.
        /// </summary>
        private void SetModelPersonalInfo(SectionType sectiontype, ref BaseData data)
        {
            SPO.DataClass.Model d = data as SPO.DataClass.Model;
            if (d != null)
            {
                if (sectiontype == SectionType.self)
                {
                    if (d.SelfTitleData != null)
                    {
                        selftitlelist = new SPO.DataClass.SelfTitleListData()
                        {
                            Type = d.SelfTitleData.Type,
                            PersonalInfo = d.SelfTitleData.PersonalInfo,
                            PassportInfo = d.SelfTitleData.PassportInfo
                        };
                    }

                    if (d.FamilyMemberData != null)
                    {
                        familytitlelist = new SPO.DataClass.FamilyTitleListData()
                        {
                            Type = d.FamilyMemberData.Type,
                            PersonalInfo = d.FamilyMemberData.PersonalInfo,
                            PassportInfo = d.FamilyMemberData.PassportInfo
                        };
                    }
                }
                else if (sectiontype != SectionType.fail)
                {
                    d.SelfTitleData = selftitlelist;
                    d.FamilyMemberData = familytitlelist; 
                }
            }
        }

        /// <summary>
        /// Puts into the data a hash of the matching part of modelPage for the section being
        /// encoded, only where both the data and modelPage hold that part; self hashes the title
        /// and family data, fail hashes the title and fail data. Example: for income, with
        /// IncomeData present in both, IncomeDataHash = CalcHach(modelPage.IncomeData).
        /// </summary>
        private void SetModelCalcHash(SectionType sectiontype, ref BaseData data)
        {
            SPO.DataClass.Model d = data as SPO.DataClass.Model;
            if (d != null)
            {
                // HashSections is created on first use so that the hashes of any section can be
                // set on it.
                if (d.HashSections == null)
                {
                    d.HashSections = new DataClass.HashSectionData();
                }

                if (sectiontype == SectionType.self)
                {
                    if (d.SelfTitleData != null && this.modelPage.SelfTitleData != null)
                    {
                        d.HashSections.SelfTitleDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.SelfTitleData);
                    }

                    if (d.FamilyMemberData != null && this.modelPage.FamilyMemberData != null)
                    {
                        d.HashSections.FamilyMemberDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.FamilyMemberData);
                    }
                }
                if (sectiontype == SectionType.income && d.IncomeData != null && this.modelPage.IncomeData != null)
                {
                    d.HashSections.IncomeDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.IncomeData);
                }

                if (sectiontype == SectionType.expencess && d.ExpencesData != null && this.modelPage.ExpencesData != null)
                {
                    d.HashSections.ExpencesDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.ExpencesData);
                }

                if (sectiontype == SectionType.realty && d.RealEstate != null && this.modelPage.RealEstate != null)
                {
                    d.HashSections.RealEstateHash = DataClass.HashSectionData.CalcHach(this.modelPage.RealEstate);
                }

                if (sectiontype == SectionType.vehicles && d.VehiclesData != null && this.modelPage.VehiclesData != null)
                {
                    d.HashSections.VehiclesDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.VehiclesData);
                }

                if (sectiontype == SectionType.accountList && d.BankAccountsData != null && this.modelPage.BankAccountsData != null)
                {
                    d.HashSections.BankAccountsDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.BankAccountsData);
                }

                if (sectiontype == SectionType.securities && d.SecuritiesData != null && this.modelPage.SecuritiesData != null)
                {
                    d.HashSections.SecuritiesDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.SecuritiesData);
                }

                if (sectiontype == SectionType.securitiesOther && d.OtherSecuritiesData != null && this.modelPage.OtherSecuritiesData != null)
                {
                    d.HashSections.OtherSecuritiesDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.OtherSecuritiesData);
                }

                if (sectiontype == SectionType.obligationsRealEstates && d.ObligationsRealEstatesData != null && this.modelPage.ObligationsRealEstatesData != null)
                {
                    d.HashSections.ObligationsRealEstatesDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.ObligationsRealEstatesData);
                }

                if (sectiontype == SectionType.obligationsFinance && d.ObligationsFinance != null && this.modelPage.ObligationsFinance != null)
                {
                    d.HashSections.ObligationsFinanceHash = DataClass.HashSectionData.CalcHach(this.modelPage.ObligationsFinance);
                }

                if (sectiontype == SectionType.fail)
                {
                    if (d.SelfTitleData != null && this.modelPage.SelfTitleData != null)
                    {
                        d.HashSections.SelfTitleDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.SelfTitleData);
                    }

                    if (d.FailData != null && this.modelPage.FailData != null)
                    {
                        d.HashSections.FailDataHash = DataClass.HashSectionData.CalcHach(this.modelPage.FailData);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the QR images of every recorded page: page numbers restart at 1 and run across
        /// sections, the page count is the number of opened page divs, and each section's pages are
        /// numbered from 1 to its SectionPagesCount. Images are named
        /// page_&lt;page&gt;_&lt;part&gt;.png, which the GenJs script matches to img ids
        /// qr_&lt;page&gt;_&lt;part&gt;. Example: two sections with two pages and one page give
        /// pages 1, 2 and 3, with SectionIndex 1, 2 and 1.
        /// </summary>
        private void SaveDataToFile()
        {
            // content_count is the number of the last opened page div, so it becomes the total
            // before being reused as a running page number.
            this.pages_count = this.content_count;
            this.content_count = 1;
            foreach (var item_sections in this.dicTypeSectionCount)
            {
                this.section_count = 1;
                foreach (var item_section in item_sections.Value.QrCodeListData)
                {
                    // Identification and hashes are applied again, now with the section key stored
                    // in the dictionary.
                    BaseData data = item_section.QrCodeData.First();
                     SetModelGuid(ref data);
                     SetModelPersonalInfo(item_sections.Key, ref data);
                     SetModelCalcHash(item_sections.Key, ref data);

                    SPO.QREncoder.QREncoder encoder = new SPO.QREncoder.QREncoder();
                    
                    SPO.Main.QRData qrdata = new SPO.Main.QRData() { Page = this.content_count, PagesCount = this.pages_count,
                        Section = item_sections.Key, SectionIndex = this.section_count, SectionIndexCount = item_sections.Value.SectionPagesCount,
                        Version=this.versionQRData, Value = data };
                    // The data is split into the count found while the page was laid out, so the
                    // footer has one img slot per image.
                    SPO.Main.QRData[] arr_data = qrdata.Split(item_section.QRCodeCount);

                    try
                    {
                        int i = 1;
                        foreach (SPO.Main.QRData data_save in arr_data)
                        {
                            string zip = this.Zip(data_save.Save());
                            System.Drawing.Bitmap bm = encoder.Encode(zip);

                            string file_dest = Const.GetDirApplicationData() + "\\page_" + this.content_count + string.Format("_{0}.png", i++);
                            if (File.Exists(file_dest))
                            {
                                File.Delete(file_dest);
                            }
                            bm.Save(file_dest, System.Drawing.Imaging.ImageFormat.Png);
                        }

                        this.pageImgs.Add(new PageImage()
                            {
                                page_num = this.content_count,
                                qr_code_count = arr_data.Count(),
                                dir_path = Const.GetDirApplicationData(),
                            });
                    }
                    catch (SPO.QREncoder.QREncoderBigDataException ex)
                    {
                        // The user is told which page's data is too large before the exception is
                        // rethrown to GenerateQR.
                        System.Windows.MessageBox.Show("Не удалось сформировать QR-коды для страницы №" + this.content_count +
                            " (" +  ex.Message +") попробуйте уменьшить количество введенных данных.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        throw;
                    }
                    this.section_count++;
                    this.content_count++;
                }
            }
        }

        #endregion

        /// <summary>
        /// Ends generation: the print button stays disabled after a failure, the progress window
        /// closes, the window is shown and the browser page setup is written.
        /// </summary>
        private void EndGenHtml(bool withFail = false)
        {
            if (!withFail)
            {
                this.BtPrint.IsEnabled = true;
            }
            progrss.Close();
            ShowThisWindow();
            IePageSetup();
        }

        /// <summary>
        /// Closes the current page and, when next is not null, opens a new one. The page's data is
        /// recorded, the form page's footer and the pending QR footer with the queued scripts are
        /// appended, and then a new page div with next's header follows. The section counter is
        /// reset only when next belongs to a section not yet recorded, so a break inside one
        /// section keeps the value OnPageLoaded raised. The result is true on every path that
        /// returns.
        /// </summary>
        private bool Break(Main.IPrint2 next)
        {
            this.AddListQRData(); 

            html += iprint2.GetFooter(this);

            html += AddFooter();

            if (next != null)
            {
                if (!this.dicTypeSectionCount.ContainsKey(next.Section))
                {
                    this.section_count = 1;
                }
                html += GetPageBegin();

                html += next.GetHeader(this);
            }

            return true;
        }

        /// <summary>
        /// Returns the form page at pageIndex as IPrint2; the result is null past the end, with no
        /// list, or for a page that does not implement the interface.
        /// </summary>
        private Main.IPrint2 GetPageCurrent()
        {
            Main.IPrint2 iprint2 = null;
            if (FPageList == null)
                return iprint2;
            if (pageIndex >= FPageList.Count)
                return iprint2;

            iprint2 = FPageList[pageIndex] as Main.IPrint2;

            return iprint2;
        }

        /// <summary>
        /// Moves to the next form page, steps the progress window and positions the new page at its
        /// first block; the field iprint2 stays unchanged until the next OnPageLoaded pass.
        /// </summary>
        private Main.IPrint2 GetPageNext()
        {
            Main.IPrint2 iprint2 = null;
            pageIndex++;
            progrss.DoStep();

            iprint2 = GetPageCurrent();
            if (iprint2 != null)
            {
                iprint2.First(this);
            }

            return iprint2;
        }

        /// <summary>
        /// The image script is queued first; the logical-control report is placed before all pages
        /// and its script goes ahead of the queue, and every queued script then goes into one
        /// script tag at the end of html.
        /// </summary>
        private void Finish()
        {
            GenJs();

            string str_lc = GetLogicalControl();
            if (!string.IsNullOrEmpty(str_lc))
            {
                html = str_lc + html;
            }

            html += GetJavaScripts();
        }

        /// <summary>
        /// For an onFailTitleList page on its second or later sheet, reports whether the current
        /// block is one at which the fail title may not continue, in which case CanPageBreak
        /// refuses the break. Example: on page 2 only block 3 gives true, on page 3 only block 4,
        /// and from page 4 on every block.
        /// </summary>
        private bool CanPageBreackFailList()
        {
            bool value = false;

            onFailTitleList val = this.iprint2 as onFailTitleList;
            if (val != null && pages_count > 1)
            {
                value = val.BlockIndex == 1 || val.BlockIndex == 2;
                if (pages_count == 2)
                {
                    value = val.BlockIndex == 3;
                }
                else if (pages_count == 3)
                {
                    value = val.BlockIndex == 4;
                }
                else if (pages_count > 3)
                {
                    value = true;
                }
            }
            return value;
        }

        /// <summary>
        /// For an onSelfTitleList page, first asks once whether the title may go onto extra sheets
        /// and closes the window on cancel. It then reports whether the current block is one at
        /// which the title may not continue: block 2 on page 2 and block 1 on any other page.
        /// CanPageBreak refuses the break when this is true.
        /// </summary>
        private bool CanPageBreackTitleList()
        {
            bool value = false;

            onSelfTitleList val = this.iprint2 as onSelfTitleList;
            if (val != null && pages_count >= 1)
            {
                if (this.iprint2.Section == SectionType.self && this.isContinuetitle)
                {
                    bool res = MessageBoxExContinue.Show("Введенная Вами информация не помещается на один титульный лист. Будет сформирован дополнительный лист печати.\n" +
                        "Если Вы хотите поместить информацию на одном листе, пожалуйста, используйте общепринятые сокращения.\n" +
                        "Для отмены печати и возврата к редактированию информации, нажмите кнопку \"Отмена\".\n" +
                        "Для печати титульного листа на нескольких страницах, нажмите кнопку \"Продолжить\"", "Предупреждение", "Продолжить", "Отмена");
                    if (!res)
                    {
                        this.Close();
                    }
                    else
                    {
                        isContinuetitle = false;
                    }
                }
                value = val.BlockIndex == 1;
                if (pages_count == 2)
                {
                    value = val.BlockIndex == 2;
                }
            }

            return value;
        }

        /// <summary>
        /// нумерация страниц (продолжение)
        /// </summary>
        /// <returns></returns>
        private void GeneratePageSection()
        {
            // Writes continuation labels into the placeholders with id <section>_<page> of the
            // document loaded in wb, for sections that span more than one page. Example: a
            // three-page section gets "Продолжение на следующей странице", "Продолжение 1" and
            // "Продолжение 2"; a two-page section gets the first label and "Продолжение".
            object doc = this.wb.Document;

            foreach (var iDic in this.dicTypeSectionCount)
            {
                if (iDic.Value.SectionPagesCount > 1)
                {
                    for (int i = 1; i <= iDic.Value.SectionPagesCount; i++)
                    {
                        dynamic val = ((dynamic)doc).getElementById(string.Format("{0}_{1}", iDic.Key.ToString(), i.ToString()));

                        // Pages without a placeholder are skipped.
                        if (val != null)
                        {
                            if (i == 1)
                            {
                                val.innerText = "Продолжение на следующей странице";
                            }
                            else if (iDic.Value.SectionPagesCount == 2 && i == 2)
                            {
                                val.innerText = "Продолжение";
                            }
                            else
                            {
                                val.innerText = string.Format("Продолжение {0}", (i - 1).ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A break is allowed for data that is not a Model; otherwise it is allowed unless title
        /// data or fail data is present and its check reports the current block as one that may not
        /// move to another sheet.
        /// </summary>
        private bool CanPageBreak()
        {
            Model data = this.iprint2.GetPrintData(this).First() as Model;

            return (data == null)
                || ((data.SelfTitleData == null || !this.CanPageBreackTitleList()) && (data.FailData == null || !this.CanPageBreackFailList()));
        }

        /// <summary>
        /// Ends generation with printing disabled, shows the message and closes the window.
        /// </summary>
        private void ShowFail(string text)
        {
            EndGenHtml(true);
            System.Windows.MessageBox.Show(text, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            Close();
        }

        /// <summary>
        /// Builds the footer placed under a page: up to three QR img slots per row, an info cell in
        /// the third column of the last row, a notes row for every section but self, and a row with
        /// the page number. The info cell is left out on the first page of the self section. The
        /// img ids carry footer_count and the slot number, which match the image files that the
        /// GenJs script loads.
        /// </summary>
        private string GenerateFooter(Note[] notes, int qrCodesCount, SectionType typeSection, int indexSection)
        {
            var builder = new TagBuilder();

            // The footer id shares its number with the page's content div, so OnPageLoaded can
            // measure the pair; the GenJs script lifts the forced page break on the last footer.
            builder.Root.Attribute("id", string.Format("footer_id_{0}", footer_count)).Style("page-break-after", "always");

            var table = (HtmlTable)builder.CreateTable(builder.Root).Class("FooterQRTable").Attribute("border", "0").Attribute("bordercolor", "#ffffff").Attribute("cellpadding", "0px").Attribute("cellspacing", "0px");

            const int maxCodesPerPage = 3;

            // Example: 4 codes give 2 rows, with 3 slots on the first and 1 on the second.
            int rows = (int)Math.Ceiling((double)qrCodesCount / (double)maxCodesPerPage);

            bool isFooterAdded = false; //храним признак, что поля ФИО/расшифровка и номера страниц уже напечатаны
            for (int row = 0; row < rows; row++)
            {
                table.Row(delegate(HtmlTableRow r)
                {
                int col;
                for (col = 0; col < Math.Min(qrCodesCount - row * maxCodesPerPage, maxCodesPerPage); col++)
                {
                    r.Column(delegate(HtmlTableCol c)
                        {
                            // Slots start with an empty src; the script from GenJs sets the image
                            // file once the images are written.
                            builder.Create("img", c).Attribute("id", string.Format("qr_{0}_{1}", footer_count, (row * maxCodesPerPage + col + 1)))
                            .Attribute("src", string.Empty).Attribute("align", "left").Style("height", string.Format("{0}px", m_QRHeight))
                            .Style("width", string.Format("{0}px", m_QRWidth)).Style("text-align", "left");
                        }).Attribute("width", string.Format("{0}px", m_QRWidth));
                }

                // On the last row, spare columns get empty cells and the third column holds the
                // info cell. Example: with 2 codes column 3 holds the info; with 3 codes the row
                // is full, so the info goes into an extra row below.
                if ((iprint2.Section != SectionType.self || this.pages_count != 1))
                {
                    if (row == rows - 1 && col < maxCodesPerPage)
                    {
                        for (; col < maxCodesPerPage; col++)
                        {
                            if (col != maxCodesPerPage - 1)
                            {
                                r.Column(delegate(HtmlTableCol c)
                                {
                                });
                            }
                            else
                            {
                                r.Column(delegate(HtmlTableCol c)
                                {
                                    HtmlTable tableT = builder.CreateTable(c);
                                    tableT.Attribute("width", "100%").Attribute("height", "100%");

                                    tableT.Row(delegate(HtmlTableRow r1)
                                    {
                                        r1.Column(delegate(HtmlTableCol c1)
                                        {
                                        }).Attribute("height", string.Format("{0}px", m_QRHeight / 2)).Style("vertical-align", "top");
                                    });

                                    tableT.Row(delegate(HtmlTableRow r2)
                                    {
                                        r2.Column(delegate(HtmlTableCol c2)
                                        {
                                            // The info text is also left out on the first page
                                            // when the section is fail or obligationsFinance.
                                            if ((iprint2.Section != SectionType.fail || pages_count != 1))
                                            {
                                                if ((iprint2.Section != SectionType.obligationsFinance || pages_count != 1))
                                                {
                                                    GetInfoFooter(builder, c2);
                                                }
                                            }
                                        }).Attribute("height", string.Format("{0}px", m_QRHeight / 2)).Style("vertical-align", "bottom");
                                    });
                                }).Attribute("width", "100%"); ;
                            }
                        }
                        isFooterAdded = true;
                    }
                }
            });
            }
            // When the last QR row had no spare column, or there are no codes at all, the info
            // cell gets a row of its own with two empty cells before it.
            if (!(((iprint2.Section == SectionType.self) && (pages_count == 1))))
            {
                if (!isFooterAdded)
                {
                    table.Row(delegate(HtmlTableRow r)
                    {
                        for (int col = 0; col < maxCodesPerPage; col++)
                        {
                            if (col != maxCodesPerPage - 1)
                            {
                                r.Column(delegate(HtmlTableCol c)
                                {
                                });
                            }
                            else
                            {
                                r.Column(delegate(HtmlTableCol c)
                                {
                                    HtmlTable tableT = builder.CreateTable(c);
                                    tableT.Attribute("width", "100%").Attribute("height", "100%");

                                    tableT.Row(delegate(HtmlTableRow r1)
                                    {
                                        r1.Column(delegate(HtmlTableCol c1)
                                        {
                                        }).Attribute("height", string.Format("{0}px", m_QRHeight / 2)).Style("vertical-align", "top");
                                    });

                                    tableT.Row(delegate(HtmlTableRow r2)
                                    {
                                        r2.Column(delegate(HtmlTableCol c2)
                                        {
                                            // In this row the info text is left out on the first
                                            // page of the fail section.
                                            if ((iprint2.Section != SectionType.self || pages_count != 1))
                                            {
                                                if ((iprint2.Section != SectionType.fail || pages_count != 1))
                                                {
                                                    GetInfoFooter(builder, c2);
                                                }
                                            }
                                        }).Attribute("height", string.Format("{0}px", m_QRHeight / 2)).Style("vertical-align", "bottom");
                                    });
                                }).Attribute("width", "100%");
                            }
                        }
                        });
                }
            }

            #region Таблица с notes
            table.ReverseRows();

            // Notes are printed for every section but self; an empty note list gives a zero-height
            // cell.
            if (iprint2.Section != SectionType.self)
            {
                table.Row(delegate(HtmlTableRow r)
                {
                    r.Column(delegate(HtmlTableCol c)
                        {
                            c.ColSpan(maxCodesPerPage);
                            if (notes.Length == 0)
                            {
                                c.Style("height", "0px");
                                return;
                            }
                            HtmlTable table1 = (HtmlTable)builder.CreateTable(c).Class("Note");
                            table1.Row(delegate(HtmlTableRow rr)
                           {
                               rr.Column(delegate(HtmlTableCol cc)
                               {
                                   cc.Style("border-bottom", "1px")
                                        .Style("border-bottom-color", "gray")
                                        .Style("border-bottom-style", "solid")
                                        .Style("width", "20%").InnerText("&nbsp;");
                               }).Column(delegate(HtmlTableCol cc)
                               {
                                   cc.InnerText("&nbsp;").Style("width", "80%");
                               });
                           });

                            // Notes are listed by ascending Number as "<number>. <message>".
                            foreach (Note note in notes.OrderBy(n => n.Number))
                            {
                                table1.Row(delegate(HtmlTableRow rr)
                               {
                                   rr.Column(delegate(HtmlTableCol cc)
                                   {
                                       cc.ColSpan(2).InnerText(string.Format("{0}. {1}", note.Number, note.Message));
                                   });
                               });
                            }
                        });

                    });
            }
            #endregion

            // The page number printed is pages_count, which AddFooter raises only after this
            // footer has been taken.
            table.Row(delegate(HtmlTableRow r)
            {
                r.Column(delegate(HtmlTableCol c)
                        {
                            c.ColSpan(maxCodesPerPage);
                            HtmlTable table1 = (HtmlTable)builder.CreateTable(c).Class("PageNum");

                            table1.Row(delegate(HtmlTableRow rr)
                            {
                                rr.Column(delegate(HtmlTableCol cc)
                                {
                                    cc.Attribute("width", "100%").InnerText(string.Format("{0}", pages_count));
                                });
                            });
                        });
            });

                return builder.Render();
        }

        /// <summary>
        /// Creates inside a table cell the empty right-aligned placeholder that GeneratePageSection
        /// fills for page indexSection of the section.
        /// </summary>
        private void GetContinueSection(SectionType typeSection, int indexSection, TagBuilder builder, HtmlTableCol c1)
        {
            c1.Style("vertical-align", "top");

            builder.Create("div", c1).Attribute("id", string.Format("{0}_{1}", typeSection.ToString(), indexSection.ToString()))
            .Attribute("align", "right").Style("vertical-align", "top");
        }

        /// <summary>
        /// Returns the same placeholder as raw markup, wrapped in a div of class classelement.
        /// </summary>
        public string GetContinueSectionTop(SectionType typeSection, int indexSection,  string classelement= "Countinue")
        {
            return "<div class=\"" + classelement + "\">" + 
                "<div id=\"" + string.Format("{0}_{1}", typeSection.ToString(), indexSection.ToString()) + "\" style=\"vertical-align:bottom;\">" +
                "</div></div>";
        }

        /// <summary>
        /// Appends to the cell a Footer-class table of six centered rows: reference type, title,
        /// name, print date, version and the GUID without hyphens.
        /// </summary>
        private void GetInfoFooter(TagBuilder builder, HtmlTableCol c2)
        {
            c2.Style("vertical-align", "bottom");

            var tag1 = builder.Create("div", c2).Style("vertical-align", "bottom");

            builder.CreateTable(tag1).Row(delegate(HtmlTableRow rr)
           {
               rr.Column(delegate(HtmlTableCol cc)
               {
                   cc.InnerText(this.RefType).Attribute("align", "center");
               });
           }).Row(delegate(HtmlTableRow rr)
           {
               rr.Column(delegate(HtmlTableCol cc)
               {
                   cc.InnerText(this.SpravkaTitle).Attribute("align", "center");
               });
           }).Row(delegate(HtmlTableRow rr)
           {
               rr.Column(delegate(HtmlTableCol cc)
               {
                   cc.InnerText(this.FIO).Attribute("align", "center");
               });
           }).Row(delegate(HtmlTableRow rr)
           {
               rr.Column(delegate(HtmlTableCol cc)
               {
                   cc.InnerText(this.str_dt_print).Attribute("align", "center");
               });
           }).Row(delegate(HtmlTableRow rr)
           {
               rr.Column(delegate(HtmlTableCol cc)
               {
                   cc.InnerText(this.str_version).Attribute("align", "center");
               });
           }).Row(delegate(HtmlTableRow rr)
           {
               rr.Column(delegate(HtmlTableCol cc)
               {
                   cc.InnerText(this.str_guid).Attribute("align", "center");
               });
           }).Class("Footer");
        }

        /// <summary>
        /// The counter is incremented before use, so starting from 0 the first page is
        /// content_id_1, the number of its footer_id_1 and of its QR images.
        /// </summary>
        private string GetPageBegin()
        {
            content_count++;
            return
                "\n<div id=\"content_id_" + content_count + "\" style=\"position: relative; height: auto; padding: 0px;\">\n";
        }

        /// <summary>
        /// Script text queued for the next GetJavaScripts call, which empties it.
        /// </summary>
        string js_data = string.Empty;
        public void AddJavaScript(string js_str)
        {
            js_data += js_str;
        }
        /// <summary>
        /// Puts the script in front of everything already queued, while AddJavaScript appends at
        /// the end.
        /// </summary>
        public void InsertJavaScript(string js_str)
        {
            js_data = js_str + js_data;
        }

        /// <summary>
        /// Number of the next footer, starting at 1 and kept equal to content_count by Break; GenJs
        /// uses it as the script's loop bound.
        /// </summary>
        private int footer_count = 1;

        /// <summary>
        /// Queues a script that, for every closed page, fits the content div above its footer and
        /// loads the page's QR images into the footer slots, making each image visible only once it
        /// has loaded. The {n} markers are filled by string.Format, and doubled braces stay literal
        /// braces.
        /// </summary>
        private void GenJs()
        {
            string js = String.Empty;

            string js_tmpl = @"
                    var setSrc = function(img, src) 
                    {{
                        img.onload = function() 
                        {{ 
							this.onload = null; 
							this.style.visibility = 'visible';
                            this.style.height = {3} + 'px';
						}};

                        img.src = src;
                    }};

                    var content_element, footer_element;
                    for (var i = 1; i < {0}; i++)
                    {{
                        content_element = document.getElementById('content_id_' + i);
                        footer_element = document.getElementById('footer_id_' + i);
                        if (content_element && footer_element && content_element !== null && footer_element !== null)
                            if (content_element.style && footer_element.offsetHeight)
                                if (content_element.style.height && content_element.style.height !== null)
								    content_element.style.height = {1} - footer_element.offsetHeight - 10;
                        
                        var qr = document.getElementById('qr_' + i + '_1');
                        if (qr)
                            setSrc(qr, '{2}' + '\\page_' + i + '_1.png');
                        qr = document.getElementById('qr_' + i + '_2');
                        if (qr)
                            setSrc(qr, '{2}' + '\\page_' + i + '_2.png');
                        qr = document.getElementById('qr_' + i + '_3');
                        if (qr)
                            setSrc(qr, '{2}' + '\\page_' + i + '_3.png');
                        qr = document.getElementById('qr_' + i + '_4');
                        if (qr)
                            setSrc(qr, '{2}' + '\\page_' + i + '_4.png');
                        qr = document.getElementById('qr_' + i + '_5');
                        if (qr)
                            setSrc(qr, '{2}' + '\\page_' + i + '_5.png');
                        qr = document.getElementById('qr_' + i + '_6');
                        if (qr)
                            setSrc(qr, '{2}' + '\\page_' + i + '_6.png');

                        if (i == {0} - 1 && footer_element)
							footer_element.style['page-break-after'] = 'auto';
                    }}";
            // Backslashes in the folder path are doubled because the path lands inside a
            // JavaScript string. Example: with three closed pages footer_count is 4, so the script
            // covers pages 1 to 3, checks up to six slots on each, and where a content div already
            // has a height sets it to 1060 minus the footer height minus 10.
            js = string.Format(js_tmpl, footer_count, page_height, Const.GetDirApplicationData().Replace("\\", "\\\\"), this.m_QRHeight);
            this.AddJavaScript(js);
        }

        /// <summary>
        /// Emits the current footer and the queued scripts once, advances the footer and page
        /// counters, and grows wb by one page height per closed page. Example: after two footers wb
        /// is 1060 + 2 × 1060 = 3180 px tall.
        /// </summary>
        private string AddFooter()
        {
            string value = string.Empty;
            value += this.m_CurrentFooter;
            this.m_CurrentFooter = string.Empty;
            value += GetJavaScripts();
            footer_count++;
            pages_count++;
            BorderWb.BeginInit();
            wb.Height += page_height;
            BorderWb.EndInit();
            return value;
        }

        /// <summary>
        /// Builds the logical-control report placed before the pages: a bordered table with a bold
        /// heading row for each rule block and numbered warnings that restart at 1 in each block,
        /// followed by an acknowledgement with today's date and a signature line. It returns an
        /// empty string when there are no warnings at all.
        /// </summary>
        private string GetLogicalControl()
        {
            string s = string.Empty;

            if (lcControl != null && lcControl.Count > 0 && GetCountAllBlocks(lcControl) > 0)
            {
                s += div(htmlAlignType.center, 10, "");

                s += "<h3>Результаты логического контроля данных</h3>\n";

                s += table(true, true);

                s += "<tr>\n";
                s += td("№", htmlAlignType.center);
                s += td("Перечень предупреждений логического контроля", htmlAlignType.center);
                s += "</tr>\n";

                int n = 0;
                int num = 0;
                foreach (var item in lcControl)
                {
                    if (item.Value != null && item.Value.Count > 0)
                    {
                        s += "<tr>\n";
                        s += td(GetNameRuleBlock(item.Key), htmlAlignType.left, 2);
                        s += "</tr>\n";
                        num = 0;
                    }
                    foreach (string r_item in item.Value)
                    {
                        n++;
                        num++;
                        // The page break is forced after the 11th warning overall, counted across
                        // blocks.
                        if (n == 11)
                        {
                            s += "<tr style=\"page-break-after: always;\">\n";
                        }
                        else
                        {
                            s += "<tr>\n";
                        }
                        s += td(num.ToString(), htmlAlignType.center);
                        s += td(r_item, htmlAlignType.left);
                        s += "</tr>\n";
                    }
                }

                s += table(false);

                s += div();

                s += div(htmlAlignType.left, 10, "");

                s += table(true, false, "100%");

                s += "<tr>\n";
                s += td("С перечнем предупреждений ознакомлен.", htmlAlignType.left, 2, 0, htmlConst.CellBorderBottomWhite(), false);
                s += "</tr>\n";

                s += "<tr>\n";

                // The date is taken now and formatted in the Russian long form; it does not come
                // from dt.
                string str_dt = DateTime.Now.ToString("D", CultureInfo.CreateSpecificCulture("ru-RU"));

                s += td(str_dt, htmlAlignType.left, 0, 150, htmlConst.CellBorderBottomWhite(), false);
                s += td("&nbsp;", htmlAlignType.left, 0, 0, htmlConst.CellBorderBottomBlack(), false);
                s += "</tr>\n";

                s += "<tr>\n";
                s += td(string.Empty, htmlAlignType.left, 0, 150, string.Empty, false);
                s += td("<small>(Подпись лица, представляющего справку)</small>", htmlAlignType.center, 0, 0, string.Empty, false);
                s += "</tr>\n";

                s += table(false);

                s += div();

                // The empty LogicalControl div, given the page width by the inserted script,
                // forces a page break after the report.
                s += "<div id=\"LogicalControl\">\n</div>\n"; 

                string js = string.Empty;

                js += "\n";
                js += "var lc;\n";
                js += "lc = document.getElementById('LogicalControl');\n";
                js += "lc.style.width = '" + page_width + "px';\n";
                js += "lc.style.pageBreakAfter = 'always';\n";
                js += "\n";
                // Inserted ahead of the queue, so this runs before the image script queued by
                // GenJs.
                this.InsertJavaScript(js);
            }

            return s;
        }

        /// <summary>
        /// Total number of warnings across blocks, skipping null lists.
        /// </summary>
        private int GetCountAllBlocks(IDictionary<RuleBlock, List<String>> lcControl)
        {
            int RetVal = 0;
            foreach (var item in lcControl)
            {
                if (item.Value != null)
                {
                    RetVal += item.Value.Count;
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Bold heading for a rule block; any other value gives an empty heading.
        /// </summary>
        private string GetNameRuleBlock(RuleBlock ruleBlock)
        {
            switch (ruleBlock)
            {
                case RuleBlock.DifferencesSections:
                    return "<b>Несоответствие данных между разделами</b>";
                case RuleBlock.DifferencesDateReports:
                    return "<b>Несоответствие дат</b>";
                case RuleBlock.UnfilledFields:
                    return "<b>Незаполненные поля</b>";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gzips the UTF-8 bytes and encodes them as Base64; this is the form that is both
        /// size-tested and encoded into QR codes.
        /// </summary>
        private string Zip(string value)
        {
            byte[] data = Encoding.UTF8.GetBytes(value);

            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gZipStream = new GZipStream(ms, CompressionMode.Compress))
                {
                    // The gzip stream is disposed before ToArray, so its buffered output and
                    // trailer are in the memory stream.
                    gZipStream.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Reverses Zip: Base64 decode, gunzip in 1 KB reads, then UTF-8 decode.
        /// </summary>
        private string UnZip(string value)
        {
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(value)))
            {
                using (MemoryStream msbuf = new MemoryStream())
                {
                    using (GZipStream gZipStream = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        int readbytes = 0;
                        byte[] buffer = new byte[1024];
                        while ((readbytes = gZipStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            msbuf.Write(buffer, 0, readbytes);
                        }
                        return Encoding.UTF8.GetString(msbuf.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the queued script in one script tag and clears the queue, so each script is
        /// emitted only once; returns an empty string when nothing is queued.
        /// </summary>
        private string GetJavaScripts()
        {
            string ret = String.Empty;

            if (!String.IsNullOrEmpty(js_data))
            {
                ret += "<script Type=\"Text/javascript\">\n";
                ret += js_data;
                ret += "</script>\n";
                js_data = string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// Wraps the markup into a full document through Html.Generate, passing whether the page in
        /// use (iprint2, or iprint2last when that is null) is an onFailTitleList.
        /// </summary>
        private string GetHtml(string content, string footer = "")
        {
            Main.IPrint2 page = null;
            page = this.iprint2 ?? this.iprint2last;

            bool pl = page is onFailTitleList;

            return Html.Generate(content + footer, pl);
        }

        /// <summary>
        /// Measures s as one line in the page font at 1.4 times fontSize (16.8 for 12) in the
        /// current culture, and is true when it is wider than w.
        /// </summary>
        public bool IsTextTrimmed(string s, double w)
        {
            Typeface typeFace = new Typeface(new FontFamily(fontName), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

            FormattedText ft = new FormattedText(s, Thread.CurrentThread.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeFace, fontSize * 1.4, Brushes.Black);
            return ft.Width > w;
        }

        /// <summary>
        /// Splits text that does not fit width w into the longest leading run of words that fits
        /// (str_main) and the rest (str_next); text that fits is returned whole with IsOk true.
        /// </summary>
        public TextTrimmer IsTextIn(string s, double w)
        {
            TextTrimmer tt = new TextTrimmer() { IsOk = true };

            bool value = this.IsTextTrimmed(s, w);
            #region Доп функцонал разделения текста с последующим переносом
            if (value)
            {
                tt.IsOk = false;
                bool first_space = false;
                string[] str_words = s.Split(' ');
                int i = 0;
                string tmpstr = string.Empty;
                tt.str_main = string.Empty;
                // Words are added until the line overflows; since the whole string overflows, the
                // loop stops before it runs out of words.
                while (value)
                {
                    tmpstr = tt.str_main;
                    if (first_space) tt.str_main += " ";
                    tt.str_main += str_words[i];
                    first_space = true;
                    i++;
                    value = !IsTextTrimmed(tt.str_main, w);
                }
                // Example: for "aa bb cc" with room for "aa bb", the loop stops at "aa bb cc",
                // str_main becomes "aa bb", and str_next gets "cc" preceded by a space. If even
                // the first word overflows, str_main is empty and every word goes to str_next.
                tt.str_main = tmpstr;
                i--;
                for (int j = i; j < str_words.Count(); j++)
                {
                    if (first_space) tt.str_next += " ";
                    first_space = true;
                    tt.str_next += str_words[j];
                }
            }
            else
            {
                tt.str_main = s;
            }
            #endregion

            return tt;
        }

        /// <summary>
        /// Opening div tag at full width, with an optional class, alignment and padding and an
        /// optional forced page break before it; div() returns the matching closing tag.
        /// </summary>
        public string div(htmlAlignType align, double padding, bool page_break_before, string classelement = "")
        {
            string s = "<div" + (!string.IsNullOrEmpty(classelement) ? " class=\"" + classelement + "\"" : string.Empty) + htmlConst.GetAling(align) +
                " style=\"width: 100%;" + htmlConst.GetPadding(padding, 0);
            if (page_break_before)
                s += " page-break-before: always;";

            s += "\">\n";
            return s;
        }

        public string div(htmlAlignType align, double paddingWidth, double paddingHeight, bool page_break_before, string classelement = "")
        {
            string s = "<div" + (!string.IsNullOrEmpty(classelement) ? " class=\"" + classelement + "\"" : string.Empty) + htmlConst.GetAling(align) +
                " style=\"width: 100%;" + htmlConst.GetPadding(paddingWidth, paddingHeight);
            if (page_break_before)
                s += " page-break-before: always;";

            s += "\">\n";
            return s;
        }

        public string div(htmlAlignType align, double padding, string classelement = "")
        {
            return div(align, padding, false, classelement);
        }

        public string div(htmlAlignType align, string classelement = "")
        {
            return div(align, 0, false, classelement);
        }

        public string div()
        {
            return "</div>\n";
        }


        public string table(bool start)
        {
            return table(start, false);
        }

        public string table(bool start, bool border)
        {
            return table(start, border, 0);
        }

        /// <summary>
        /// A width of 0 or less leaves the width out of the style.
        /// </summary>
        public string table(bool start, bool border, int w)
        {
            string w_str = (w > 0 ? string.Format("{0}px", w.ToString()) : string.Empty);

            return table(start, border, w_str);
        }

        /// <summary>
        /// Opening table tag, with a collapsed 2 px black border when border is set, or the closing
        /// tag when start is false.
        /// </summary>
        public string table(bool start, bool border, string w)
        {
            if (start)
            {
                string w_str = string.Empty;

                if (!String.IsNullOrEmpty(w))
                {
                    w_str = string.Format("width:{0};", w);
                }

                if (border)
                {
                    return string.Format("<table style=\"border: 2px solid black; border-collapse: collapse; {0}\">\n", w_str);
                }
                else
                {
                    return string.Format("<table style=\"border:0px; {0}\">\n", w_str);
                }
            }
            else
            {
                return "</table>\n";
            }
        }

        public string td(string s, htmlAlignType align, int colspan, int width, string style)
        {
            return td(s, align, colspan, width, style, true);
        }

        /// <summary>
        /// With border set, a 1 px black border and 5 px padding are added after any style that was
        /// given.
        /// </summary>
        public string td(string s, htmlAlignType align, int colspan, int width, string style, bool border)
        {
            if (border)
            {
                if (!string.IsNullOrEmpty(style))
                {
                    style += "; border: 1px solid black; padding: 5px;";
                }
                else
                {
                    style = "border: 1px solid black; padding: 5px;";
                }
            }
            string st = htmlConst.GetStyle(style);
            return "<td" + htmlConst.GetAling(align) + htmlConst.GetColSpan(colspan) + st + ">" + s + "</td>";
        }

        public string td(string s, htmlAlignType align, int colspan, int width)
        {
            return td(s, align, colspan, width, string.Empty);
        }

        public string td(string s, htmlAlignType align, int colspan)
        {
            return td(s, align, colspan, 0);
        }

        public string td(string s)
        {
            return td(s, htmlAlignType.none, 0);
        }

        public string td(string s, int colspan)
        {
            return td(s, htmlAlignType.none, colspan);
        }

        public string td(string s, htmlAlignType align)
        {
            return td(s, align, 0);
        }


        public string tr()
        {
            return tr(false);
        }

        /// <summary>
        /// true gives the opening tag, false the closing one.
        /// </summary>
        public string tr(bool flag)
        {
            if (flag)
                return "<tr>\n";
            else
                return "</tr>\n";
        }

        /// <summary>
        /// Runs the Print command of the loaded document with the print dialog shown.
        /// </summary>
        private void BtPrint_Click(object sender, RoutedEventArgs e)
        {
            dynamic document = this.wb.Document;

            document.execCommand("Print", true, 0);
        }


        /// <summary>
        /// Sets the Internet Explorer page setup for the current user before printing: backgrounds
        /// are printed, header and footer are blank, and all four margins are 0.3. The values stay
        /// in the registry after the window closes.
        /// </summary>
        private void IePageSetup()
        {
            //  HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\PageSetup\

            // CreateSubKey opens the key for writing, and creates it when the profile has none.
            RegistryKey regkey = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\PageSetup");

            regkey.SetValue("Print_Background", "yes");
            regkey.SetValue("header", string.Empty);
            regkey.SetValue("footer", string.Empty);
            regkey.SetValue("margin_bottom", "0.3");
            regkey.SetValue("margin_left", "0.3");
            regkey.SetValue("margin_right", "0.3");
            regkey.SetValue("margin_top", "0.3");
        }

    }
}

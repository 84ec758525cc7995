using System.Windows;
using System.Windows.Documents;

namespace SPO
{
    /// <summary>
    /// Pages of a flow document for the XPS print of a declaration, as the document lays them out.
    /// </summary>
    public class HeaderedFlowDocumentPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator flowPaginator;

        public HeaderedFlowDocumentPaginator(FlowDocument document)
        {
            flowPaginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
        }

        /// <summary>
        /// The logical-control remarks were printed with the document.
        /// </summary>
        public bool IsHaveLogicalControl { get; set; }

        /// <summary>
        /// The QR codes of the pages are ready.
        /// </summary>
        public bool QRCodeIsReady { get; set; }

        public override DocumentPage GetPage(int pageNumber)
        {
            return flowPaginator.GetPage(pageNumber);
        }

        public override bool IsPageCountValid
        {
            get { return flowPaginator.IsPageCountValid; }
        }

        public override int PageCount
        {
            get { return flowPaginator.PageCount; }
        }

        public override Size PageSize
        {
            get { return flowPaginator.PageSize; }
            set { flowPaginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return flowPaginator.Source; }
        }
    }
}

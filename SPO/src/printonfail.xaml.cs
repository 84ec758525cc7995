/*
 * A WPF window that lays out report text in a flow document, wrapping long strings word by word
 * across underlined table rows, and can export the document to a temporary XPS file. FillReport
 * drives the wrapping: it takes text blocks one at a time, first from a supplied list and then
 * from rows created by AddRowToTable, and IsTextIn fills each with the words that fit, measured by
 * IsTextTrimmed, returning the rest for the next block. GetMembers and GetDocs build the comma-
 * and semicolon-joined strings from the person and material lists. GetXPS serializes the viewer's
 * document into an in-memory package and copies it to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для PrintOnFail.xaml
    /// </summary>
    public partial class PrintOnFail : Window
    {
        private PrintInfo PI;
        private List<SPO.DataClass.PersonInfoData> PersonInfos = new List<SPO.DataClass.PersonInfoData>();
        private List<SPO.DataClass.AdditionalMaterialsData> AMDs = new List<SPO.DataClass.AdditionalMaterialsData>();
        public bool IsHaveLogicalControl;
        private bool IsFail;
        private SPO.DataClass.FailData onFailData;

        public PrintOnFail(PrintInfo API)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The TB argument's incoming value is never read; it is only reused as the loop variable.
        /// Existing blocks in TBs are used up first in order, and new rows are appended to TRG only
        /// after the list is empty, so a string that needs three lines with one prepared block adds
        /// two rows.
        /// </summary>
        private void FillReport(string s, TextBlock TB, List<TextBlock> TBs, Double w, TableRowGroup TRG, bool flag)
        {
            while (!String.IsNullOrEmpty(s))
            {
                if (TBs.Count > 0)
                {
                    TB = TBs.First();
                    TBs.Remove(TB);
                }
                else
                    TB = AddRowToTable(TRG, s, flag);
                s = IsTextIn(TB, w, s);
            }
        }

        /// <summary>
        /// Each person appears as whose_data, surname, name and patronymic separated by single
        /// spaces, with ", " between people; an empty list gives an empty string.
        /// </summary>
        private string GetMembers()
        {
            String members = String.Empty;

            foreach (SPO.DataClass.PersonInfoData item in PersonInfos)
            {
                if (!String.IsNullOrEmpty(members))
                    members += ", ";
                members += item.whose_data + ' ' + item.surname + ' ' + item.name + ' ' + item.patronymic;
            }
            return members;
        }

        /// <summary>
        /// Documents are joined with "; "; an empty list yields an empty string.
        /// </summary>
        private string GetDocs()
        {
            string docs = String.Empty;
            foreach (SPO.DataClass.AdditionalMaterialsData item in AMDs)
            {
                if (!String.IsNullOrEmpty(docs))
                    docs += "; ";
                docs += item.Document;
            }
            return docs;
        }

        /// <summary>
        /// Measures the block's current text as one unwrapped line in the block's own font and
        /// returns true only when that width exceeds w.
        /// </summary>
        private bool IsTextTrimmed(TextBlock textBlock, Double w)
        {
            Typeface typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            FormattedText formattedText = new FormattedText(
                                                             textBlock.Text,
                                                             System.Threading.Thread.CurrentThread.CurrentCulture,
                                                            textBlock.FlowDirection,
                                                            typeface,
                                                             textBlock.FontSize,
                                                             textBlock.Foreground);
            return formattedText.Width > w;
        }

        /// <summary>
        /// Puts as many leading words of s into TB as fit within width w and returns the remaining
        /// words, or an empty string when all of s fits.
        /// </summary>
        private string IsTextIn(TextBlock TB, Double w, string s)
        {
            string newS = string.Empty;
            TB.Text = s;
            bool isTextTrimmed = IsTextTrimmed(TB, w);

            if (isTextTrimmed)
            {
                bool flag = false;
                string[] ss;
                ss = s.Split(' ');
                int count = 0;
                string temp = String.Empty;
                TB.Text = String.Empty;
                // Despite its name, isTextTrimmed is inverted inside the loop, so the loop
                // continues while the growing text still fits and stops at the first word that
                // overflows; temp holds the last prefix that fitted.
                while (isTextTrimmed)
                {
                    temp = TB.Text;
                    if (flag)
                        TB.Text += " ";
                    TB.Text += ss[count];
                    flag = true;
                    count++;
                    isTextTrimmed = !IsTextTrimmed(TB, w);
                }
                TB.Text = temp;
                // After the loop count includes the overflowing word, so decrementing gives the
                // number of words kept. For "a bb ccc" where only "a bb" fits, count goes 1, 2, 3,
                // then back to 2, leaving "ccc" as the remainder.
                count--;
                // When even the first word is too wide, it is placed alone anyway so every call
                // consumes at least one word and FillReport's loop always moves forward.
                if (count == 0)
                {
                    TB.Text = ss[0];
                    count = 1;
                }
                flag = false;
                for (int i = count; i < ss.Count(); i++)
                {
                    if (flag)
                        newS += " ";
                    flag = true;
                    newS += ss[i];
                }
            }
            else
                TB.Text = s;

            return newS;
        }
        /// <summary>
        /// Returns the new row's TextBlock so the caller can refill it. Without flag an empty
        /// spacer row comes before the text row; with flag an empty cell is placed ahead of the
        /// text cell in the same row and the spacer row comes after.
        /// </summary>
        private TextBlock AddRowToTable(TableRowGroup TRG, string s, bool flag)
        {
            TableRow row;
            TableCell cell;
            if (!flag)
            {
                row = new TableRow();
                cell = new TableCell();
                row.Cells.Add(cell);
                TRG.Rows.Add(row);
            }
            row = new TableRow();
            cell = new TableCell();
            cell.BorderBrush = Brushes.Black;
            cell.BorderThickness = new Thickness(0, 0, 0, 1);
            cell.TextAlignment = TextAlignment.Left;
            cell.ColumnSpan = 2;
            Paragraph p = new Paragraph();
            TextBlock tbnew = new TextBlock { Text = s };
            p.Inlines.Add(tbnew);
            cell.Blocks.Add(p);
            if (flag)
                row.Cells.Add(new TableCell());
            row.Cells.Add(cell);
            TRG.Rows.Add(row);
            if (flag)
            {
                row = new TableRow();
                cell = new TableCell();
                row.Cells.Add(cell);
                TRG.Rows.Add(row);
            }
            return tbnew;
        }

        public string GetXPS()
        {
            string xpsFileName = string.Empty;
            // When IsFail is set nothing is exported and an empty path is returned.
            if (!IsFail)
            {
                FlowDocument flowDocument = null;
                try
                {
                    xpsFileName = Const.GetTempDir() + "\\" + Guid.NewGuid().ToString() + ".xps";
                    flowDocument = docViewer.Document as FlowDocument;
                    // The document is detached from the viewer while it is paginated and
                    // serialized, and reattached afterwards, including in the catch block, so the
                    // window keeps showing it.
                    docViewer.Document = null;
                    flowDocument.PagePadding = new Thickness(75, 50, 100, 50);
                    HeaderedFlowDocumentPaginator paginatorSource = new HeaderedFlowDocumentPaginator(flowDocument);
                    MemoryStream stream = new MemoryStream();
                    // The package and XpsDocument are disposed at the end of the using block,
                    // which completes the package in the memory stream before it is copied to the
                    // file.
                    using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(stream, FileMode.Create, FileAccess.ReadWrite))
                    using (XpsDocument doc = new XpsDocument(package, System.IO.Packaging.CompressionOption.Maximum))
                    {
                        System.Windows.Xps.Serialization.XpsSerializationManager xpsSW = new System.Windows.Xps.Serialization.XpsSerializationManager(new System.Windows.Xps.Serialization.XpsPackagingPolicy(doc), false);
                        xpsSW.SaveAsXaml(paginatorSource);
                        xpsSW.Commit();
                    }
                    docViewer.Document = flowDocument;

                    stream.Position = 0;
                    FileStream fileStream = new System.IO.FileStream(xpsFileName, FileMode.Create, FileAccess.Write);
                    stream.WriteTo(fileStream);
                    fileStream.Close();
                    stream.Close();
                }
                catch
                {
                    // Any failure is reported to the caller only as an empty path.
                    xpsFileName = string.Empty;
                    if (flowDocument != null)
                        docViewer.Document = flowDocument;
                }

            }
            return xpsFileName;
        }

    }
}

/*
 * Builds the rows of a printable WPF flow-document table and exports that document to a temporary
 * XPS file. Each AddLinePart method appends one item row to a section's TableRowGroup, taking the
 * count c of rows already added and returning it incremented. The matching AddZeroLinePart method
 * is then called with the final count: it either stretches the section's number cell over all its
 * rows or writes a single placeholder row. Every row builder goes through AddRowToTable, which
 * turns myCell entries into bordered cells, while IsTextIn and IsTextTrimmed measure text to split
 * a string at a given width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using SPO.Main;
using SPO.DataClass;
using SPO.ContolLibrary;
using SPO.Validation;

namespace SPO
{
    /// <summary>
    /// Логика взаимодействия для PrintOnSelf.xaml
    /// </summary>
    public partial class PrintOnSelf : Window
    {
        PrintInfo PI;
        /// <summary>
        /// Copied onto the paginator in GetXPS before the document is serialized.
        /// </summary>
        public bool IsHaveLogicalControl;
        /// <summary>
        /// When true, GetXPS skips all work and returns an empty string.
        /// </summary>
        bool IsFail = false;
        /// <summary>
        /// Read by GetPost and must be assigned before that call, or the member access throws.
        /// </summary>
        TitleListData TLD;
        TitleListData TLDMember;
        /// <summary>
        /// Measures the text with the TextBlock's own font family, style, weight, stretch, size and
        /// flow direction and the current thread's culture, then reports whether that width is
        /// greater than w.
        /// </summary>
        private bool IsTextTrimmed(TextBlock textBlock, double w)
        {
            Typeface typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            FormattedText formattedText = new FormattedText(textBlock.Text, Thread.CurrentThread.CurrentCulture, textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground);
            return formattedText.Width > w;
        }

        /// <summary>
        /// Puts into TB the longest run of whole space-separated words from s that fits width w and
        /// returns the words that did not fit; if all of s fits, TB gets s and the result is empty.
        /// </summary>
        private string IsTextIn(TextBlock TB, double w, string s)
        {
            string info = string.Empty;
            TB.Text = s;
            bool isTextTrimmed = this.IsTextTrimmed(TB, w);
            if (isTextTrimmed)
            {
                // Tracks whether a word has already been written, so that a separating space goes
                // only between words.
                bool first = false;
                string[] strArray = s.Split(new char[] { ' ' });
                int index = 0;
                string fitted = string.Empty;
                TB.Text = string.Empty;
                // The flag is inverted inside the loop, so the loop keeps adding words while the
                // text still fits and stops at the first word that overflows. Example: if "alpha
                // beta" fits but "alpha beta gamma" does not, fitted ends as "alpha beta" and
                // index ends at 3.
                while (isTextTrimmed)
                {
                    fitted = TB.Text;
                    if (first)
                    {
                        TB.Text += " ";
                    }
                    TB.Text += strArray[index];
                    first = true;
                    index++;
                    isTextTrimmed = !this.IsTextTrimmed(TB, w);
                }
                // Rolls TB back to the last text that fitted, which is empty when even the first
                // word is too wide.
                TB.Text = fitted;
                // Steps back to the overflowing word, so the remainder starts there; in the
                // example index becomes 2 and the result is " gamma delta", with a leading space
                // because first is already true.
                index--;
                for (int i = index; i < strArray.Count<string>(); i++)
                {
                    if (first)
                    {
                        info = info + " ";
                    }
                    first = true;
                    info = info + strArray[i];
                }
            }
            else
            {
                TB.Text = s;
            }
            return info;
        }

        /// <summary>
        /// Adds a row whose single cell spans two columns and has only a bottom border. The
        /// TextBlock is returned so the caller can keep working with it, for example by passing it
        /// to IsTextIn to fit text.
        /// </summary>
        private TextBlock AddRowToTable(TableRowGroup TRG, string s)
        {
            TableRow tableRow = new TableRow();
            TableCell tableCell1 = new TableCell();
            tableCell1.BorderBrush = Brushes.Black;
            tableCell1.BorderThickness = new Thickness(0.0, 0.0, 0.0, 1.0);
            tableCell1.TextAlignment = TextAlignment.Left;
            tableCell1.ColumnSpan = 2;
            Paragraph paragraph = new Paragraph();
            TextBlock child = new TextBlock();
            child.Text = s;
            paragraph.Inlines.Add(child);
            tableCell1.Blocks.Add(paragraph);
            tableRow.Cells.Add(tableCell1);
            TRG.Rows.Add(tableRow);
            return child;
        }

        /// <summary>
        /// Only builds the window's XAML-defined content, including docViewer, whose document
        /// GetXPS exports.
        /// </summary>
        public PrintOnSelf(PrintInfo API)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Wraps the row in a new TableRowGroup of its own and appends that group to the table.
        /// </summary>
        private void AddRowToTable(Table T, List<myCell> List)
        {
            TableRowGroup Row = new TableRowGroup();
            this.AddRowToTable(Row, List);
            T.RowGroups.Add(Row);
        }

        /// <summary>
        /// Creates one cell per myCell, in list order, each with a 1-unit black border and a 5-unit
        /// paragraph margin. It returns the first cell so the caller can set its RowSpan. An empty
        /// list throws, because First has no element to return.
        /// </summary>
        private TableCell AddRowToTable(TableRowGroup TRG, List<myCell> List)
        {
            TableRow tableRow = new TableRow();
            foreach (myCell myCell in List)
            {
                TableCell tableCell1 = new TableCell();
                tableCell1.BorderBrush = Brushes.Black;
                tableCell1.BorderThickness = new Thickness(1.0);
                tableCell1.TextAlignment = myCell.Align;
                Paragraph paragraph = new Paragraph();
                paragraph.Margin = new Thickness(5.0);
                paragraph.Inlines.Add(new Run(myCell.Text));
                tableCell1.Blocks.Add(paragraph);
                tableRow.Cells.Add(tableCell1);
            }
            TRG.Rows.Add(tableRow);
            return tableRow.Cells.First<TableCell>();
        }

        /// <summary>
        /// Adds one income-type item row for section n. When c is 0, the row starts with a number
        /// cell holding n, and the item text is preceded by the caption s.
        /// </summary>
        private int AddLinePart2(TableRowGroup TRG, int c, string s, IOEItemData ItemData, int n)
        {
            // The newlines push the amount, blank and reason cells down so they line up with the
            // item line below the two-line caption. Section 2 gets one extra newline.
            string padding = "\n\n";
            if (n == 2)
            {
                padding += "\n";
            }
            List<myCell> List = new List<myCell>();
            string caption = string.Empty;
            if (c == 0)
            {
                caption = s + ":\n\n";
                List.Add(new myCell()
                {
                    Text = n.ToString(),
                    Align = TextAlignment.Center
                });
            }
            // c becomes this item's 1-based position; the test below is true only for the first
            // item of the section. Example: a call with c = 0 writes "s:\n\n1) …" and returns 1,
            // then a call with c = 1 writes "2) …" and returns 2.
            c++;
            if (c - 1 == 0)
            {
                List.Add(new myCell()
                {
                    Text = caption + c.ToString() + ") " + ItemData.ToString(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = padding + Const.FormatNumber(ItemData.GetAUD()),
                    Align = TextAlignment.Right
                });
                List.Add(new myCell()
                {
                    Text = padding,
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = padding + ItemData.PurchaseReason.ToString(),
                    Align = TextAlignment.Left
                });
            }
            else
            {
                List.Add(new myCell()
                {
                    Text = caption + c.ToString() + ") " + ItemData.ToString(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = Const.FormatNumber(ItemData.GetAUD()),
                    Align = TextAlignment.Right
                });
                List.Add(new myCell()
                {
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = ItemData.PurchaseReason.ToString(),
                    Align = TextAlignment.Left
                });
            }
            this.AddRowToTable(TRG, List);
            return c;
        }

        /// <summary>
        /// Closes a section after its item rows. Here c is the count returned by the last
        /// AddLinePart2 call, or 0 when no items were added.
        /// </summary>
        private void AddZeroLinePart2(TableRowGroup TRG, int c, string s, int n)
        {
            if (c > 0)
            {
                // Assumes the group's first row is this section's first item row, so its first
                // cell is the number cell; spanning c rows covers every item row.
                TRG.Rows.First<TableRow>().Cells.First<TableCell>().RowSpan = c;
            }
            else
            {
                // With no items, one placeholder row is written instead. It has five cells, like a
                // first item row, with "нет" in the third cell.
                this.AddRowToTable(TRG, new List<myCell>()
				{
					new myCell()
					{
						Text = n.ToString(),
						Align = TextAlignment.Center
					},
					new myCell()
					{
						Text = s,
						Align = TextAlignment.Left
					},
					new myCell()
					{
						Text = "нет",
						Align = TextAlignment.Left
					},
					new myCell()
					{
						Text = string.Empty,
						Align = TextAlignment.Center
					},
					new myCell()
					{
						Text = string.Empty,
						Align = TextAlignment.Center
					}
				});
            }
        }

        /// <summary>
        /// Same pattern as AddLinePart2 for real-estate items, with the first column text built for
        /// class ACls, followed by the TOP, address, area and contract cells. A first row has six
        /// cells and later rows have five.
        /// </summary>
        private int AddLinePart31(TableRowGroup TRG, int c, string s, RealEstateItemData ItemData, REIItemCls ACls, int n)
        {
            string padding = "\n\n";
            // Section 5 gets one extra padding line.
            if (n == 5)
            {
                padding += "\n";
            }
            List<myCell> List = new List<myCell>();
            string caption = string.Empty;
            if (c == 0)
            {
                caption = s + ":\n\n";
                List.Add(new myCell()
                {
                    Text = n.ToString(),
                    Align = TextAlignment.Center
                });
            }
            c++;
            if (c - 1 == 0)
            {
                List.Add(new myCell()
                {
                    Text = caption + c.ToString() + ") " + ItemData.GetCol1Str(ACls),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = padding + ItemData.GetTOP(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = padding + ItemData.Address.ToString(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = padding + ItemData.Area,
                    Align = TextAlignment.Center
                });
                List.Add(new myCell()
                {
                    Text = padding + ItemData.GetContract(),
                    Align = TextAlignment.Left
                });
            }
            else
            {
                List.Add(new myCell()
                {
                    Text = caption + c.ToString() + ") " + ItemData.GetCol1Str(ACls),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = ItemData.GetTOP(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = ItemData.Address.ToString(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = ItemData.Area,
                    Align = TextAlignment.Center
                });
                List.Add(new myCell()
                {
                    Text = ItemData.GetContract(),
                    Align = TextAlignment.Left
                });
            }
            this.AddRowToTable(TRG, List);
            return c;
        }

        /// <summary>
        /// Works like AddZeroLinePart2, but the placeholder row has six cells to match a
        /// real-estate first row.
        /// </summary>
        private void AddZeroLinePart31(TableRowGroup TRG, int c, string s, int n)
        {
            if (c > 0)
            {
                TRG.Rows.First<TableRow>().Cells.First<TableCell>().RowSpan = c;
            }
            else
            {
                this.AddRowToTable(TRG, new List<myCell>()
				{
					new myCell()
					{
						Text = n.ToString(),
						Align = TextAlignment.Center
					},
					new myCell()
					{
						Text = s,
						Align = TextAlignment.Left
					},
					new myCell()
					{
						Text = "нет",
						Align = TextAlignment.Left
					},
					new myCell()
					{
						Text = string.Empty,
						Align = TextAlignment.Center
					},
					new myCell()
					{
						Text = string.Empty,
						Align = TextAlignment.Center
					},
					new myCell()
					{
						Text = string.Empty,
						Align = TextAlignment.Center
					}
				});
            }
        }

        /// <summary>
        /// Same pattern for vehicle items, with the description, TOP and registration cells. The
        /// padding is always two lines, and a first row has four cells.
        /// </summary>
        private int AddLinePart32(TableRowGroup TRG, int c, string s, CarItemData ItemData, int n)
        {
            string padding = "\n\n";
            List<myCell> List = new List<myCell>();
            string caption = string.Empty;
            if (c == 0)
            {
                caption = s + ":\n\n";
                List.Add(new myCell()
                {
                    Text = n.ToString(),
                    Align = TextAlignment.Center
                });
            }
            c++;
            if (c - 1 == 0)
            {
                List.Add(new myCell()
                {
                    Text = caption + c.ToString() + ") " + ItemData.GetCarDesc(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = padding + ItemData.GetTOP(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = padding + ItemData.Vehicle.Registration,
                    Align = TextAlignment.Left
                });
            }
            else
            {
                List.Add(new myCell()
                {
                    Text = caption + c.ToString() + ") " + ItemData.GetCarDesc(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = ItemData.GetTOP(),
                    Align = TextAlignment.Left
                });
                List.Add(new myCell()
                {
                    Text = ItemData.Vehicle.Registration,
                    Align = TextAlignment.Left
                });
            }
            this.AddRowToTable(TRG, List);
            return c;
        }

        /// <summary>
        /// Works like AddZeroLinePart2, but the placeholder row has four cells to match a vehicle
        /// first row.
        /// </summary>
        private void AddZeroLinePart32(TableRowGroup TRG, int c, string s, int n)
        {
            if (c > 0)
            {
                TRG.Rows.First<TableRow>().Cells.First<TableCell>().RowSpan = c;
            }
            else
            {
                this.AddRowToTable(TRG, new List<myCell>()
				{
					new myCell()
					{
						Text = n.ToString(),
						Align = TextAlignment.Center
					},
					new myCell()
					{
						Text = s,
						Align = TextAlignment.Left
					},
					new myCell()
					{
						Text = "нет",
						Align = TextAlignment.Left
					},
					new myCell()
					{
						Text = string.Empty,
						Align = TextAlignment.Center
					}
				});
            }
        }

        private string GetPost()
        {
            return this.TLD.PlaceWorkData.ToString();
        }

        /// <summary>
        /// Returns the full path of the written XPS file. On any failure, or when IsFail is set, it
        /// returns an empty string, so callers must check for that.
        /// </summary>
        public string GetXPS()
        {
            string xpsFileName = string.Empty;
            if (!this.IsFail)
            {
                try
                {
                    // A new GUID per call keeps separate exports in the temp directory from
                    // overwriting each other.
                    xpsFileName = Const.GetTempDir() + "\\" + Guid.NewGuid().ToString() + ".xps";
                    FlowDocument document = this.docViewer.Document as FlowDocument;
                    // A FlowDocument can have only one host at a time, so it is detached from the
                    // viewer before its paginator is used and reattached after serialization.
                    this.docViewer.Document = null;
                    int num1 = 0;
                    // Left, top, right and bottom padding in device-independent units; the top is
                    // about four times the sides.
                    document.PagePadding = new Thickness(62.5, 243.75, 62.5, 50.0);
                    HeaderedFlowDocumentPaginator documentPaginator = new HeaderedFlowDocumentPaginator(document);
                    while (num1 == documentPaginator.PageCount)
                    {
                        documentPaginator.GetPage(num1++);
                    }
                    if (documentPaginator.PageCount > 0)
                    {
                        try
                        {
                            int num2 = documentPaginator.PageCount;
                            if (this.IsHaveLogicalControl)
                            {
                                --num2;
                            }
                            documentPaginator.IsHaveLogicalControl = this.IsHaveLogicalControl;
                            documentPaginator.QRCodeIsReady = true;
                        }
                        catch (Exception ex)
                        {
                            documentPaginator.QRCodeIsReady = false;
                            MessageBox.Show("Не удалось сформировать QR-коды (" + ex.Message + ") попробуйте уменьшить количество введенных данных.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    MemoryStream memoryStream1 = new MemoryStream();
                    // The package is built in memory. Disposing the XpsDocument and the Package at
                    // the end of the using blocks flushes the content into memoryStream1, which is
                    // why the copy to disk comes only after both blocks.
                    using (Package Package = Package.Open(memoryStream1, FileMode.Create, FileAccess.ReadWrite))
                    {
                        using (XpsDocument XpsDocument = new XpsDocument(Package, CompressionOption.Maximum))
                        {
                            XpsSerializationManager serializationManager = new XpsSerializationManager(new XpsPackagingPolicy(XpsDocument), false);
                            serializationManager.SaveAsXaml(documentPaginator);
                            serializationManager.Commit();
                        }
                    }
                    this.docViewer.Document = document;
                    // The stream is rewound, though WriteTo copies the whole buffer whatever the
                    // position is.
                    memoryStream1.Position = 0L;
                    FileStream fileStream = new FileStream(xpsFileName, FileMode.Create, FileAccess.Write);
                    memoryStream1.WriteTo(fileStream);
                    fileStream.Close();
                    memoryStream1.Close();
                }
                catch
                {
                    xpsFileName = string.Empty;
                }
            }
            return xpsFileName;
        }
    }
    /// <summary>
    /// Holds the text and horizontal alignment of one table cell, for use by AddRowToTable.
    /// </summary>
    public class myCell
    {
        public string Text { get; set; }

        public TextAlignment Align { get; set; }
    }
}

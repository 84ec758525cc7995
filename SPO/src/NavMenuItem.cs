/*
 * Menu entry for page navigation that holds a title, target page, child entries and its own number
 * within its parent. Content renders the entry as a wrapped text block prefixed with a number when
 * IsNeedNum is set, indented further for child entries.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace SPO
{
    public class NavMenuItem
    {
        public NavMenuItem()
        {
            IsBackMenu = false;
        }

        public string title { get; set; }
        public Page page { get; set; }
        public List<NavMenuItem> childs { get; set; }
        public NavMenu MainNavMenu { get; set; }
        public Expander expander { get; set; }
        public bool IsChild { get; set; }
        public int count { get; set; }
        public bool IsNeedNum { get; set; }
        public NavMenuItem ParentItem { get; set; }
        public bool IsBackMenu { get; set; }

        /// <summary>
        /// Example: IsNeedNum true, parent count 2, own count 3, title "Data" gives "2.3. Data";
        /// with no parent it gives "3. Data". A child entry gets left margin 30 and width 220
        /// instead of 20 and 230. A new control is created on each read.
        /// </summary>
        public ContentControl Content
        {
            get
            {
                double marginLeft = 20;
                double widthTextBlock = 230;

                string num = string.Empty;
                if (IsNeedNum && ParentItem != null)
                {
                    int iCount = ParentItem.count;
                    num = iCount.ToString() + ".";
                }
                if (IsNeedNum)
                    num = num + count.ToString() + ". " + title;
                else
                    num = num + title;

                if (IsChild)
                {
                    marginLeft = marginLeft + 10;
                    widthTextBlock = widthTextBlock - 10;
                }

                return new ContentControl()
                {
                    Content = new TextBlock()
                        {
                            Text = num,
                            FontSize = 14,
                            Width = widthTextBlock,
                            TextWrapping = System.Windows.TextWrapping.Wrap,
                            Margin = new System.Windows.Thickness(marginLeft, 5, 20, 5),
                        },
                };
            }
        }
    }

    /// <summary>
    /// Event data that carries the menu entry a mouse-up happened on.
    /// </summary>
    public class NavMenuItemMouseUp : System.EventArgs
    {
        public NavMenuItem Item { get; set; }
    }
}

/*
 * Pairs a display title with a FormCode; ToString returns the title, so controls that show items
 * as text display it.
 */
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Фильтр для добавления разделов.
    /// </summary>
    public class FilterItem
    {
        public string Title { get; set; }
        public FormCode Code { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }
}

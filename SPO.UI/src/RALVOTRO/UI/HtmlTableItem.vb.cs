/*
 * Abstract base for HTML table parts that render their content into a shared StringBuilder and can
 * reference their parent table.
 */
using System.Text;

namespace RALVOTRO.UI
{
    public abstract class HtmlTableItem : HtmlTag
    {
        protected HtmlTable ParentTable { get; set; }
        public abstract void RenderContent(StringBuilder sb);
        public HtmlTableItem(string tag, TagBuilder builder)
            : base(tag, builder)
        { }
    }
}

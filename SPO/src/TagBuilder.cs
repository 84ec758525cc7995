/*
 * Builds an HTML string from a tree of tag objects. TagBuilder owns a map from each parent tag to
 * its ordered children, filled by Create and CreateTable, and Render walks it from Root: start
 * tag, then content, then end tag. Tables keep their rows and cells in their own lists outside
 * that map, and each cell calls back into the builder so it can hold nested tags. The tree must be
 * built through the same builder before Render is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SPO
{
    public class TagBuilder
    {
        
        public HtmlTag Root { get; private set; }
        /// <summary>
        /// HtmlTag does not override Equals or GetHashCode, so keys are tag instances by reference.
        /// A tag with an entry here renders its children instead of its inner text, even when the
        /// list is empty.
        /// </summary>
        public IDictionary<HtmlTag, List<HtmlTag>> m_Hierarchy;

        /// <summary>
        /// The parameterless form uses "div" as the root element.
        /// </summary>
        public TagBuilder() : this("div")
	    {
	    }

	    public TagBuilder(string rootTag)
	    {
	       Root = new HtmlTag(rootTag, this);
           m_Hierarchy = new Dictionary<HtmlTag, List<HtmlTag>>();
           // Root always starts with an entry, so its inner text is not rendered while that entry
           // exists.
           m_Hierarchy[Root] = new List<HtmlTag>();
	    }

        /// <summary>
        /// A parent seen for the first time gets a list here; the new tag is appended, so children
        /// render in creation order.
        /// </summary>
        public HtmlTag Create(string tag, HtmlTag parent)
        {
            if (!m_Hierarchy.ContainsKey(parent))
            {
                m_Hierarchy[parent] = new List<HtmlTag>();
            }

            var newTag = new HtmlTag(tag, this);
            m_Hierarchy[parent].Add(newTag);
            return newTag;
        }

        public HtmlTable CreateTable(HtmlTag parent)
        {
            if (!m_Hierarchy.ContainsKey(parent))
            {
                m_Hierarchy[parent] = new List<HtmlTag>();
            }

            var newTag = new HtmlTable(this);
            m_Hierarchy[parent].Add(newTag);
            return newTag;
        }

        /// <summary>
        /// The parent must have an entry, or the indexer throws. Descendants with entries are
        /// cleared first, and then the parent's list is emptied and its key removed, so the parent
        /// falls back to rendering its own inner text or table content.
        /// </summary>
        public void RemoveSubTree(HtmlTag parent)
        {
            foreach (var child in m_Hierarchy[parent])
            {
                if (m_Hierarchy.ContainsKey(child))
                {
                    RemoveSubTree(child);
                }
            }

            m_Hierarchy[parent].Clear();
            // After Clear the count is zero, so the key is removed on every call.
            if (m_Hierarchy[parent].Count == 0)
            {
                m_Hierarchy.Remove(parent);
            }
        }

        public string Render()
        {
            return RenderTag(Root);
        }

        internal string RenderTag(HtmlTag tag)
        {
            var sb = new StringBuilder();
            RenderTag(sb, tag);
            return sb.ToString();
        }

        private void RenderTag(StringBuilder sb, HtmlTag renderTag)
        {
            sb.Append(renderTag.GetStart());
            RenderContent(renderTag, sb);
            sb.Append(renderTag.GetEnd());
        }

        /// <summary>
        /// Children in the map take priority; without them a table writes its rows, and any other
        /// tag writes its inner text.
        /// </summary>
        internal void RenderContent(HtmlTag tag, StringBuilder sb)
        {
            if (m_Hierarchy.ContainsKey(tag))
            {
                foreach (var child in m_Hierarchy[tag])
                {
                    RenderTag(sb, child);
                }
            }
            else
            {
                // HtmlTableCol does not declare IContentRenderer, so when a cell comes back here
                // from its own RenderContent it writes inner text and does not loop.
                if (tag is IContentRenderer)
                {
                    var contentRenderer = (IContentRenderer) tag;
                    contentRenderer.RenderContent(sb);
                }
                else
                {
                    sb.Append(tag.GetInnerText());
                }
            }
            
        }
    }


    public class HtmlTag
    {
        protected TagBuilder ParentBuilder { get; private set; }
        
        private string m_Tag;
        private List<Tuple<string, string>> m_Attributes;
        private List<string> m_Styles;
        private string m_Class;
        private string m_InnerText;

        public HtmlTag(string tag, TagBuilder builder)
        {
            m_Tag = tag;
            ParentBuilder = builder;
        }

        public HtmlTag Attribute(string name, string value)
        {
            if (m_Attributes == null)
            {
                m_Attributes = new List<Tuple<string, string>>();
            }

            m_Attributes.Add(new Tuple<string, string>(name, value));
            return this;
        }

        /// <summary>
        /// Classes accumulate with a space, so Class("a").Class("b") gives class="a b".
        /// </summary>
        public HtmlTag Class(string className)
        {
            if (String.IsNullOrEmpty(m_Class))
            {
                m_Class = className; 
            }
            else
            {
                m_Class = string.Format("{0} {1}", m_Class, className);
            }
            

            return this;
        }

        public HtmlTag Style(string name, string value)
        {
            if (m_Styles == null)
            {
                m_Styles = new List<string>();
            }

            // Style("color", "red") stores "color: red;". Several entries are joined without a
            // separator, for example "color: red;width: 1px;".
            m_Styles.Add(string.Format("{0}: {1};", name, value));
            return this;
        }

        public HtmlTag InnerText(string text)
        {
            m_InnerText = text;
            return this;
        }

        public string GetStart()
        {
            var startTag = new StringBuilder();
            GetStart(startTag);
            return startTag.ToString();
        }

        /// <summary>
        /// The groups are written in a fixed order: attributes in insertion order, then class, then
        /// style. Each present group is passed to AppendWith with a space.
        /// </summary>
        private void GetStart(StringBuilder builder)
        {
            builder.AppendFormat("<{0}", m_Tag);
            if (m_Attributes != null && m_Attributes.Count > 0)
            {
                builder.AppendWith(string.Join(" ", m_Attributes.Select(t => string.Format("{0}=\"{1}\"", t.Item1, t.Item2))), " ");
            }

            if (!String.IsNullOrEmpty(m_Class))
            {
                builder.AppendWith(string.Format("class=\"{0}\"", m_Class), " ");
            }

            if (m_Styles != null && m_Styles.Count > 0)
            {
                builder.AppendWith(string.Format("style=\"{0}\"", string.Join(string.Empty, m_Styles)), " ");
            }

            builder.Append(">");
        }

        public string GetEnd()
        {
            var endTag = new StringBuilder();
            GetEnd(endTag);
            return endTag.ToString();
        }

        private void GetEnd(StringBuilder builder)
        {
            // An empty tag name produces no closing tag.
            if (!String.IsNullOrEmpty(m_Tag))
            {
                builder.AppendFormat("</{0}>", m_Tag);
            }
        }

        public string GetInnerText()
        {
            return m_InnerText;
        }

        /// <summary>
        /// Writes only this tag and its inner text, with no children from the builder.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            GetStart(sb);
            sb.Append(m_InnerText);
            GetEnd(sb);
            return sb.ToString();
        }
    }

    public abstract class HtmlTableItem : HtmlTag
    {
        protected HtmlTable ParentTable { get; set; }

        public HtmlTableItem(string tag, TagBuilder builder) : base(tag, builder)
        {
        }

        public abstract void RenderContent(StringBuilder sb);
    }

    public class HtmlTableRow : HtmlTableItem
    {
        private List<HtmlTableCol> m_Cols = new List<HtmlTableCol>();
        

        public HtmlTableRow(HtmlTable parentTable, TagBuilder builder) : base("tr", builder)
        {
            
        }

        /// <summary>
        /// The cell is added before the callback runs, so the order of Column calls is the order of
        /// cells in the output.
        /// </summary>
        public HtmlTableRow Column(Action<HtmlTableCol> action)
        {
            var newCol = new HtmlTableCol(ParentTable, this, ParentBuilder);
            m_Cols.Add(newCol);
            action(newCol);
            return this;
        }

        public override void RenderContent(StringBuilder sb)
        {
            foreach (var col in m_Cols)
            {
                sb.Append(col.GetStart());
                col.RenderContent(sb);
                sb.Append(col.GetEnd());
            }
        }
    }

    public class HtmlTableCol : HtmlTableItem
    {
        private HtmlTableRow m_ParentRow;

        public HtmlTableCol(HtmlTable parentTable, HtmlTableRow parentRow, TagBuilder builder) : base("td", builder)
        {
            m_ParentRow = parentRow;
        }

        /// <summary>
        /// Values of 1 or less add nothing. ColSpan(3) adds colspan="3". The cast holds because
        /// Attribute returns the same instance.
        /// </summary>
        public HtmlTableCol ColSpan(int span)
        {
            if (span > 1)
            {
                return (HtmlTableCol)Attribute("colspan", span.ToString());    
            }

            return this;
        }

        public HtmlTableCol RowSpan(int span)
        {
            if (span > 1)
            {
                return (HtmlTableCol)Attribute("rowspan", span.ToString());
            }

            return this;
        }

        /// <summary>
        /// Delegating to the builder lets a cell hold tags made with Create(tag, cell); otherwise
        /// its inner text is written.
        /// </summary>
        public override void RenderContent(StringBuilder sb)
        {
            ParentBuilder.RenderContent(this, sb);
        }
    }

    public class HtmlTable : HtmlTag, IContentRenderer
    {
        private List<HtmlTableRow> m_Rows = new List<HtmlTableRow>();

        public HtmlTable(TagBuilder builder) : base("table", builder)
        {
            
        }

        /// <summary>
        /// As with Column, the row is stored before the callback fills it, so rows render in call
        /// order.
        /// </summary>
        public HtmlTable Row(Action<HtmlTableRow> action)
        {
            var newRow = new HtmlTableRow(this, ParentBuilder);
            m_Rows.Add(newRow);
            action(newRow);
            return this;
        }

        /// <summary>
        /// Writes each row's tr tags around its cells, in list order.
        /// </summary>
        public void RenderContent(StringBuilder sb)
        {
            foreach (var row in m_Rows)
            {
                sb.Append(row.GetStart());
                row.RenderContent(sb);
                sb.Append(row.GetEnd());
            }
        }

        /// <summary>
        /// Reverses the stored order in place, so it affects every later render.
        /// </summary>
        public void ReverseRows()
        {
            if (m_Rows != null)
            {
                m_Rows.Reverse();
            }
        }
    }

}

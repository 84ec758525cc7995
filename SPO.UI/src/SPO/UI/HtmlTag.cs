using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SPO.UI
{
    /// <summary>
    /// Implement this interface to perform a content render
    /// </summary>
    public interface IContentRenderer
    {
        /// <summary>
        /// Called only for tags that have no children registered in the TagBuilder hierarchy.
        /// </summary>
        void RenderContent( StringBuilder sb );
    }

    /// <summary>
    /// Helper to compile the final Html document
    /// </summary>
    public class TagBuilder
    {
        /// <summary>
        /// The Parent-Child registry
        /// </summary>
        public IDictionary<HtmlTag, List<HtmlTag>> m_Hierarchy;
        /// <summary>
        /// The root tag.
        /// </summary>
        public HtmlTag Root { get; private set; }

        /// <summary>
        /// Construct an instance of TagBuilder and create a root div tag.
        /// </summary>
        public TagBuilder( ) : this( "div" )
        {
        }
        /// <summary>
        /// Construct an instance of TagBuilder and create a root.
        /// </summary>
        /// <param name="rootTag">The root tag name</param>
        public TagBuilder( string rootTag )
        {
            // The root is created before the dictionary exists, so the root's own constructor must
            // not touch the hierarchy.
            Root = new HtmlTag( rootTag, this );
            m_Hierarchy = new Dictionary<HtmlTag, List<HtmlTag>>( );
            m_Hierarchy[Root] = new List<HtmlTag>( );
        }

        /// <summary>
        /// Create a HTML tag
        /// </summary>
        /// <param name="tag"> Tag name </param>
        /// <param name="parent"> Parent tag </param>
        /// <returns></returns>
        public HtmlTag Create( string tag, HtmlTag parent )
        {
            // A parent not created through this builder still gets a child list, so any HtmlTag
            // can act as a parent.
            if ( !m_Hierarchy.ContainsKey( parent ) )
            {
                m_Hierarchy[parent] = new List<HtmlTag>( );
            }
            var ret = new HtmlTag( tag, this );
            m_Hierarchy[parent].Add( ret );
            return ret;
        }

        /// <summary>
        /// Create HTML tag for a table.
        /// </summary>
        /// <param name="parent"> Parent tag </param>
        /// <returns></returns>
        public HtmlTable CreateTable( HtmlTag parent )
        {
            // Tables are registered as children like other tags; their rows live inside the table,
            // not in the hierarchy.
            if ( !m_Hierarchy.ContainsKey( parent ) )
            {
                m_Hierarchy[parent] = new List<HtmlTag>( );
            }
            var ret = new HtmlTable( this );
            m_Hierarchy[parent].Add( ret );
            return ret;
        }

        /// <summary>
        /// Remove a sub HTML tag.
        /// </summary>
        /// <param name="parent"> Parent tag to subtree to be removed </param>
        public void RemoveSubTree( HtmlTag parent )
        {
            // Tags without children are not keys, so a leaf is ignored here.
            if ( !m_Hierarchy.ContainsKey( parent ) )
                return;
            // Children are visited before the parent's own entry is checked, so the deepest
            // entries go first.
            foreach ( var child in m_Hierarchy[parent] )
            {
                RemoveSubTree( child );
            }
            // The child list is emptied and the entry removed; the tag itself is not taken out of
            // its parent's child list.
            m_Hierarchy[parent].Clear( );
            if ( m_Hierarchy[parent].Count == 0 )
                m_Hierarchy.Remove( parent );
        }

        /// <summary>
        /// Render the HTML tag structure in a string
        /// </summary>
        /// <returns></returns>
        public string Render( ) => RenderTag( Root );

        /// <summary>
        /// Render a tag
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        internal string RenderTag( HtmlTag tag )
        {
            var sb = new StringBuilder( );
            RenderTag( sb, tag );
            return sb.ToString( );
        }

        /// <summary>
        /// Render a tag to the string builder
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="renderTag"></param>
        private void RenderTag( StringBuilder sb, HtmlTag renderTag )
        {
            sb.Append( renderTag.GetStart( ) );
            RenderContent( renderTag, sb );
            sb.Append( renderTag.GetEnd( ) );
        }

        /// <summary>
        /// Render the content of a tag.
        /// </summary>
        /// <param name="tag"> The tag that will have its content renderere </param>
        /// <param name="sb"> The output string builder </param>
        internal void RenderContent( HtmlTag tag, StringBuilder sb )
        {
            // Registered children take precedence, so a tag with children never renders its inner
            // text or its own IContentRenderer output.
            if ( m_Hierarchy.ContainsKey( tag ) )
            {
                foreach ( var childTag in m_Hierarchy[tag] )
                {
                    RenderTag( sb, childTag );
                }
            }
            else
            {
                // Tables render their rows through this branch because they have no registered
                // children.
                if ( tag is IContentRenderer )
                {
                    var cr = ( tag as IContentRenderer );
                    cr.RenderContent( sb );
                }
                else
                {
                    // Inner text is appended raw, so callers must pass already-encoded HTML.
                    sb.Append( tag.GetInnerText( ) );
                }
            }
        }
    }

    /// <summary>
    /// Html tag base class.
    /// </summary>
    public class HtmlTag
    {
        /// <summary>
        /// Tag Html name
        /// </summary>
        private string m_Tag;
        /// <summary>
        /// List of tag attributes
        /// </summary>
        private List<Tuple<string, string>> m_Attributes;
        /// <summary>
        /// List of tag styles
        /// </summary>
        private List<string> m_Styles;
        /// <summary>
        /// Class name of this tag
        /// </summary>
        private string m_Class;
        /// <summary>
        /// Inner text of this tag
        /// </summary>
        private string m_InnerText;
        /// <summary>
        /// The TagBuilder that has created this tag
        /// </summary>
        protected TagBuilder ParentBuilder { get; private set; }

        /// <summary>
        /// Construct an instance of HtmlTag
        /// </summary>
        /// <param name="tag">The name of the tag</param>
        /// <param name="builder">The TagBuilder created this tag</param>
        public HtmlTag( string tag, TagBuilder builder )
        {
            m_Tag = tag;
            ParentBuilder = builder;

        }

        /// <summary>
        /// Set an attribue to this tag
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <param name="value">Value of the attribute</param>
        /// <returns></returns>
        public HtmlTag Attribute( string name, string value )
        {
            // Lists are created lazily so tags without attributes or styles cost nothing extra.
            if ( m_Attributes == null )
                m_Attributes = new List<Tuple<string, string>>( );
            // Duplicates are kept: adding the same name twice writes it twice.
            m_Attributes.Add( new Tuple<string, string>( name, value ) );
            return this;
        }
        /// <summary>
        /// Set the Class attribute of this tag
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        public HtmlTag Class( string className )
        {
            // Repeated calls append, e.g. Class("A").Class("B") yields class="A B".
            if ( string.IsNullOrEmpty( m_Class ) )
                m_Class = className;
            else
                m_Class = string.Format( "{0} {1}", m_Class, className );
            return this;
        }
        /// <summary>
        /// Add a style to the tag
        /// </summary>
        /// <param name="name">The name of the style</param>
        /// <param name="value">The value of the style</param>
        /// <returns></returns>
        public HtmlTag Style( string name, string value )
        {
            if ( m_Styles == null )
                m_Styles = new List<string>( );
            // Each style becomes "name: value;" and they are joined without separators, e.g.
            // "width: 1%;vertical-align: top;".
            m_Styles.Add( string.Format( "{0}: {1};", name, value ) );
            return this;
        }
        /// <summary>
        /// Set the tag innder text.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public HtmlTag InnerText( string text )
        {
            m_InnerText = text;
            return this;
        }
        /// <summary>
        /// Get the tag html string.
        /// </summary>
        /// <returns></returns>
        public string GetStart( )
        {
            var sb = new StringBuilder( );
            GetStart( sb );
            return sb.ToString( );
        }
        private void GetStart( StringBuilder builder )
        {
            builder.AppendFormat( "<{0}", m_Tag );
            if ( m_Attributes != null && m_Attributes.Count > 0 )
            {
                // Values are placed inside double quotes without escaping, so a value containing a
                // quote breaks the markup.
                builder.AppendWith( string.Join( " ", m_Attributes.Select( t => string.Format( "{0}=\"{1}\"", t.Item1, t.Item2 ) ) ), " " );
            }
            if ( !string.IsNullOrEmpty( m_Class ) )
            {
                builder.AppendWith( string.Format( "class=\"{0}\"", m_Class ), " " );
            }
            if ( m_Styles != null && m_Styles.Count > 0 )
            {
                builder.AppendWith( string.Format( "style=\"{0}\"", string.Join( string.Empty, m_Styles ) ), " " );
            }
            // Attributes come first, then class, then style, whatever order the calls were made
            // in.
            builder.Append( ">" );
        }
        public string GetEnd( )
        {
            var sb = new StringBuilder( );
            GetEnd( sb );
            return sb.ToString( );
        }
        private void GetEnd( StringBuilder builder )
        {
            // An empty tag name writes no closing tag.
            if ( !string.IsNullOrEmpty( m_Tag ) )
            {
                builder.AppendFormat( "</{0}>", m_Tag );
            }
        }
        /// <summary>
        /// Get the tag HTML innder text
        /// </summary>
        /// <returns></returns>
        public string GetInnerText( )
        {
            return m_InnerText;
        }
        /// <summary>
        /// Uses only inner text, not registered children, so it differs from the builder's render
        /// for tags with children.
        /// </summary>
        public override string ToString( )
        {
            var sb = new StringBuilder( );
            GetStart( sb );
            sb.Append( m_InnerText );
            GetEnd( sb );
            return sb.ToString( );
        }
    }

    /// <summary>
    /// Cells are held in the row itself; the row is not a key in the builder hierarchy.
    /// </summary>
    public class HtmlTableRow : HtmlTableItem
    {
        private List<HtmlTableCol> m_Cols = new List<HtmlTableCol>( );

        public HtmlTableRow( HtmlTable parentTable, TagBuilder builder )
            : base( "tr", builder )
        {
        }

        public HtmlTableRow Column( Action<HtmlTableCol> action )
        {
            // The cell is added before the callback runs, so it keeps its place even if the
            // callback adds more cells.
            var tc = new HtmlTableCol( ParentTable, this, ParentBuilder );
            m_Cols.Add( tc );
            action( tc );
            return this;
        }

        public override void RenderContent( StringBuilder sb )
        {
            foreach ( var col in m_Cols )
            {
                sb.Append( col.GetStart( ) );
                col.RenderContent( sb );
                sb.Append( col.GetEnd( ) );
            }
        }
    }

    public class HtmlTableCol : HtmlTableItem
    {
        private HtmlTableRow m_ParentRow;

        public HtmlTableCol( HtmlTable parentTable, HtmlTableRow parentRow, TagBuilder builder )
            : base( "td", builder )
        {
            m_ParentRow = parentRow;
        }
        /// <summary>
        /// Merge columns
        /// </summary>
        /// <param name="span"></param>
        /// <returns></returns>
        public HtmlTableCol ColSpan( int span )
        {
            // Spans of 1 or less write no attribute, since 1 is the HTML default.
            if ( span > 1 )
            {
                return (HtmlTableCol)Attribute( "colspan", span.ToString( ) );
            }
            return this;
        }
        public HtmlTableCol RowSpan( int span )
        {
            if ( span > 1 )
            {
                return (HtmlTableCol)Attribute( "rowspan", span.ToString( ) );
            }
            return this;
        }

        /// <summary>
        /// Goes through the builder so a cell can hold children created with Create, or fall back
        /// to its inner text.
        /// </summary>
        public override void RenderContent( StringBuilder sb )
        {
            ParentBuilder.RenderContent( this, sb );
        }
    }

    /// <summary>
    /// Rows are kept in the table and rendered through IContentRenderer because the table never
    /// gets children in the hierarchy.
    /// </summary>
    public class HtmlTable : HtmlTag, IContentRenderer
    {
        private List<HtmlTableRow> m_Rows = new List<HtmlTableRow>( );

        public HtmlTable( TagBuilder builder ) : base( "table", builder )
        {
        }

        public HtmlTable Row( Action<HtmlTableRow> action )
        {
            var tr = new HtmlTableRow( this, ParentBuilder );
            m_Rows.Add( tr );
            action( tr );
            return this;
        }

        public void RenderContent( StringBuilder sb )
        {
            foreach ( var row in m_Rows )
            {
                sb.Append( row.GetStart( ) );
                row.RenderContent( sb );
                sb.Append( row.GetEnd( ) );
            }
        }

        /// <summary>
        /// Reverses in place and affects every later render.
        /// </summary>
        public void ReverseRows()
        {
            if ( m_Rows != null )
                m_Rows.Reverse();
        }
    }

}

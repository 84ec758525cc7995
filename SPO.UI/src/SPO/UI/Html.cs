/*
 * Wraps a rendered body into a complete HTML document with a head that holds a title, a UTF-8 meta
 * tag, styles and a small script. Styled output embeds the contents of the CSS file at
 * Const.PathCSS, read once and kept in a static field. Unstyled output writes a fixed inline
 * stylesheet instead.
 */
using System;
using System.Text;

namespace SPO.UI
{
    /// <summary>
    /// Вспомогательный класс для сборки финального HTML
    /// </summary>
    public static class Html
    {
        /// <summary>
        /// Cache shared by all calls. It stays null while the file is missing or empty, so the file
        /// is looked for again on the next styled call.
        /// </summary>
        private static string m_CSSFileContent;

        /// <summary>
        /// Сгенерировать финальный HTML.
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string Generate( TagBuilder content )
        {
            // Renders the builder's whole tag tree and always asks for the file-based stylesheet.
            return Generate( content.Render( ), true );
        }

        public static string Generate( string content, bool withStyle = true )
        {
            StringBuilder sb = new StringBuilder( );
            sb.AppendLine( "<Html>" );
            GenerateHeader( sb, withStyle );
            // The content is placed as is inside body, with no escaping.
            sb.AppendFormat( "<body>{0}</body>", content );
            sb.AppendLine( "</Html>" );
            return sb.ToString( );
        }
        private static void GenerateHeader( StringBuilder ret, bool withStyle )
        {
            ret.AppendLine( "<head>" );
            GenerateHeaderTitle( ret );
            ret.AppendLine( GetHeaderEncodingMeta( ) );
            // Only one of the two style sources is emitted. If withStyle is true but no CSS file
            // is found, the head has no style block at all.
            if ( withStyle )
            {
                GenerateHeaderStyle( ret );
            }
            else
            {
                ret.AppendLine( "<style Type=\"Text/css\">" );
                ret.AppendLine( "* { font-family: Times New Roman !important };" );
                ret.AppendLine( "td { font-size: 10pt; }" );
                ret.AppendLine( "small { font-size: 6pt; }" );
                ret.AppendLine( ".FooterQRTable { width: 100%; }" );
                ret.AppendLine( ".FooterQRTable td { text-align: center; }" );
                ret.AppendLine( ".Footer td {  text-align: center; font-size: 6pt; width: auto; }" );
                ret.AppendLine( ".Footer { text-align: center; float: right; color: gray; }" );
                ret.AppendLine( ".TitleHeader td { font-size: 6pt; width: auto; }" );
                ret.AppendLine( ".TitleHeader { float: right; color: gray; }" );
                ret.AppendLine( ".TitleHeader2 td { font-size: 10pt; width: auto; padding: 0px; }" );
                ret.AppendLine( ".TitleHeader2 { float: right; color: black; }" );
                ret.AppendLine( ".Note td { font-size: 6pt; text-align: left; }" );
                ret.AppendLine( ".Note { width: 100% }" );
                ret.AppendLine( ".PageNum td { font-size: 8pt; text-align: center; color: gray }" );
                ret.AppendLine( ".PageNum { width: 100%; padding: 0px; margin: 0px; cellpadding:0px; cellspacing: 0px; }" );
                ret.AppendLine( ".Countinue { top: 0px; right:10px; width:140px; align:right; float:right; position:absolute; text-align: right; font:normal 10pt Time News Roman; vertical-align:bottom;}" );
                ret.AppendLine( ".HeaderTable { padding: 15px 10px; width: 100%;  height: 50px;}" );
                ret.AppendLine( ".LongNameHeaderTable { padding: 10px; width: 100%; height: 60px; }" );
                ret.AppendLine( ".ContinueLongName { top: 25px; right:10px; width:140px; display: table-cell; align:right; float:right; position:absolute; text-align: right; font:normal 10pt Time News Roman; vertical-align:bottom;}" );
                ret.AppendLine( "h4 p { padding: 0px 5px 10px 5px; margin:0 px; line-height: 0px;}" );
                ret.AppendLine( "img { visibility: hidden; }" );
                ret.AppendLine( "sup { font-size: 8pt }" );
                ret.AppendLine( "</style>" );
            }
            GenerateHeaderScript( ret );
            ret.AppendLine( "</head>" );
        }
        /// <summary>
        /// Puts SetRowSpan in every document's head. It sets a cell's rowSpan by element id and
        /// does nothing for a missing id or a value of zero or less.
        /// </summary>
        private static void GenerateHeaderScript( StringBuilder ret )
        {
            ret.AppendLine( "<script Type=\"Text/javascript\">" );
            ret.AppendLine( "  function SetRowSpan(id, value) {" );
            ret.AppendLine( "    var tData = document.getElementById(id);" );
            ret.AppendLine( "    if (tData != null && value > 0)" );
            ret.AppendLine( "      tData.rowSpan = value;" );
            ret.AppendLine( "  }" );
            ret.AppendLine( "</script>" );
        }
        private static void GenerateHeaderTitle( StringBuilder ret )
        {
            ret.AppendFormat( "<title>{0}</title>", Const.SPO );
            ret.AppendLine( );
        }
        /// <summary>
        /// Кодирование документа.
        /// </summary>
        /// <returns></returns>
        private static string GetHeaderEncodingMeta( )
        {
            return "<META content=\"Text/Html; charset=utf-8\" http-equiv=\"Content-Type\">";
        }
        private static void GenerateHeaderStyle( StringBuilder builder )
        {
            // The file is read only while the cache is empty. After the first successful read,
            // later changes to the file are not picked up.
            if ( string.IsNullOrEmpty( m_CSSFileContent ) )
            {
                string cssFile = Const.PathCSS;
                if ( System.IO.File.Exists( cssFile ) )
                {
                    m_CSSFileContent = System.IO.File.ReadAllText( cssFile );
                }
            }
            if ( !string.IsNullOrEmpty( m_CSSFileContent ) )
            {
                builder.AppendLine( "<style Type=\"Text/css\">" );
                builder.AppendLine( m_CSSFileContent );
                builder.AppendLine( "</style>" );
            }
        }
    }



}

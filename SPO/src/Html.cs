/*
 * Wraps body markup in a complete HTML page: Generate writes a head, places the content inside a
 * body element and closes the page. The head always carries a title, a UTF-8 content-type meta
 * tag, a style section and a small script that defines SetRowSpan. When withStyle is true, the
 * style comes from the CSS file named by the running App, read once and kept in a static field.
 * When it is false, the fixed PlainStyleLines are written instead.
 */
using System.IO;
using System.Text;
using System.Windows;

namespace SPO
{
    public static class Html
    {
        /// <summary>
        /// Cached text of the CSS file. It stays null or empty until a read yields content, so a
        /// missing or empty file is looked for again on every styled page.
        /// </summary>
        private static string m_CSSFileContent = null;

        /// <summary>
        /// Fixed rules written when withStyle is false. Besides fonts and table classes, they hide
        /// every img element.
        /// </summary>
        private static readonly string[] PlainStyleLines =
        {
            "* { font-family: Times New Roman !important };",
            "td { font-size: 10pt; }",
            "small { font-size: 6pt; }",
            ".FooterQRTable { width: 100%; }",
            ".FooterQRTable td { text-align: center; }",
            ".Footer td {  text-align: center; font-size: 6pt; width: auto; }",
            ".Footer { text-align: center; float: right; color: gray; }",
            ".TitleHeader td { font-size: 6pt; width: auto; }",
            ".TitleHeader { float: right; color: gray; }",
            ".TitleHeader2 td { font-size: 10pt; width: auto; padding: 0px; }",
            ".TitleHeader2 { float: right; color: black; }",
            ".Note td { font-size: 6pt; text-align: left; }",
            ".Note { width: 100% }",
            ".PageNum td { font-size: 8pt; text-align: center; color: gray }",
            ".PageNum { width: 100%; padding: 0px; margin: 0px; cellpadding:0px; cellspacing: 0px; }",
            ".Countinue { top: 0px; right:10px; width:140px; align:right; float:right; position:absolute; text-align: right; font:normal 10pt Time News Roman; vertical-align:bottom;}",
            ".HeaderTable { padding: 15px 10px; width: 100%;  height: 50px;}",
            ".LongNameHeaderTable { padding: 10px; width: 100%; height: 60px; }",
            ".ContinueLongName { top: 25px; right:10px; width:140px; display: table-cell; align:right; float:right; position:absolute; text-align: right; font:normal 10pt Time News Roman; vertical-align:bottom;}",
            "h4 p { padding: 0px 5px 10px 5px; margin:0 px; line-height: 0px;}",
            "img { visibility: hidden; }",
            "sup { font-size: 8pt }"
        };

        /// <summary>
        /// Renders the tag tree and always asks for the styled head.
        /// </summary>
        public static string Generate(TagBuilder content)
        {
            return Generate(content.Render(), true);
        }

        /// <summary>
        /// The content is inserted as it stands, with no escaping, so it must already be valid
        /// markup.
        /// </summary>
        public static string Generate(string content, bool withStyle = true)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("<Html>");
            GenerateHeader(builder, withStyle);
            builder.AppendFormat("<body>{0}</body>", content);
            builder.AppendLine("</Html>");

            return builder.ToString();
        }

        private static void GenerateHeader(StringBuilder ret, bool withStyle)
        {
            ret.AppendLine("<head>");
            GenerateHeaderTitle(ret);
            ret.AppendLine(GetHeaderEncodingMeta());
            if (withStyle)
            {
                GenerateHeaderStyle(ret);
            }
            else
            {
                // The plain rules replace the file's CSS rather than adding to it.
                ret.AppendLine("<style Type=\"Text/css\">");
                foreach (string line in PlainStyleLines)
                    ret.AppendLine(line);
                ret.AppendLine("</style>");
            }
            // The script is written in both branches, so page content can call SetRowSpan(id,
            // value). It changes the row span only when the element exists and value is above
            // zero.
            GenerateHeaderScript(ret);
            ret.AppendLine("</head>");
        }

        private static void GenerateHeaderScript(StringBuilder ret)
        {
            ret.AppendLine("<script Type=\"Text/javascript\">");
            ret.AppendLine("  function SetRowSpan(id, value) {");
            ret.AppendLine("    var tData = document.getElementById(id);");
            ret.AppendLine("    if (tData != null && value > 0)");
            ret.AppendLine("      tData.rowSpan = value;");
            ret.AppendLine("  }");
            ret.AppendLine("</script>");
        }

        private static void GenerateHeaderTitle(StringBuilder ret)
        {
            ret.AppendFormat("<title>{0}</title>", Const.SPO);
            ret.AppendLine();
        }

        private static string GetHeaderEncodingMeta()
        {
            const string EncodingFormat = "<META content=\"Text/Html; charset=utf-8\" http-equiv=\"Content-Type\">";
            return EncodingFormat;
        }

        private static void GenerateHeaderStyle(StringBuilder builder)
        {
            // The file is read only while nothing is cached. Once non-empty text is stored, later
            // edits to the file are not picked up by this process.
            if (string.IsNullOrEmpty(m_CSSFileContent))
            {
                string FileName = ((App)Application.Current).CSSFilePath;
                if (File.Exists(FileName))
                {
                    m_CSSFileContent = File.ReadAllText(FileName);
                }
            }

            // If the file was absent or empty, no style element is written at all, and the page
            // uses the browser's default styling.
            if (!string.IsNullOrEmpty(m_CSSFileContent))
            {
                builder.AppendLine("<style Type=\"Text/css\">");
                builder.AppendLine(m_CSSFileContent);
                builder.AppendLine("</style>");
            }
        }
    }
}

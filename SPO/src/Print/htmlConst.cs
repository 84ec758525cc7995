/*
 * Builds small HTML attribute and CSS fragments for the print markup. The attribute helpers return
 * text with a leading space so it can follow a tag name directly, and return an empty string when
 * the value is zero, negative or unmatched, so the attribute is simply left out.
 */
namespace SPO.Print
{
    public class htmlConst
    {
        /// <summary>
        /// возвращает выравнивание
        /// </summary>
        public static string GetAling(htmlAlignType align)
        {
            string al = string.Empty;
            switch (align)
            {
                case htmlAlignType.center:
                    al = " align=\"center\"";
                    break;
                case htmlAlignType.left:
                    al = " align=\"left\"";
                    break;
                case htmlAlignType.right:
                    al = " align=\"right\"";
                    break;
            }
            // Any alignment value other than the three handled yields an empty string.
            return al;
        }

        /// <summary>
        /// возвращает ячейку объедененную с другой
        /// </summary>
        public static string GetColSpan(int count)
        {
            string str = string.Empty;
            if (count > 0)
            {
                str = " colspan=\"" + count.ToString() + "\"";
            }
            return str;
        }

        /// <summary>
        /// возвращает ширину
        /// </summary>
        public static string GetWidth(int width)
        {
            string str = string.Empty;
            if (width > 0)
            {
                str = " width=\"" + width.ToString() + "\"";
            }
            return str;
        }

        /// <summary>
        /// возвращает размер отступов
        /// </summary>
        public static string GetPadding(double paddingWidth, double paddingHeight = 0)
        {
            if (paddingWidth > 0 || paddingHeight > 0)
            {
                // CSS shorthand puts the vertical value first, so GetPadding(5) gives " padding:
                // 0px 5px;".
                return string.Format(" padding: {0}px {1}px;", paddingHeight, paddingWidth);
            }
            return string.Empty;
        }

        public static string GetStyle(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                return " style=\"" + s + "\"";
            }
            return string.Empty;
        }

        /// <summary>
        /// The border helpers return bare declarations without a trailing semicolon, which GetStyle
        /// can wrap: GetStyle(CellBorderBottomBlack(2)) gives style="border-bottom: 2px solid
        /// black" with a leading space.
        /// </summary>
        public static string CellBorderBlack()
        {
            return "border: 1px solid black";
        }

        public static string CellBorderBottomBlack()
        {
            return CellBorderBottomBlack(1);
        }

        public static string CellBorderBottomBlack(int pixel)
        {
            return "border-bottom: " + pixel.ToString() + "px solid black";
        }

        public static string CellBorderBottomWhite()
        {
            return "border-bottom: 1px solid White";
        }
    }
}

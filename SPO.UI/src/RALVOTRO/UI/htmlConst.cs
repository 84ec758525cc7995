/*
 * Static helpers that build HTML attribute and inline CSS fragments for table cells. Attribute
 * helpers return text with a leading space, or an empty string when the input is unset or not
 * positive, so callers can concatenate the results into a tag without checks. Border helpers
 * return bare CSS declarations with no trailing semicolon, which can be wrapped by GetStyle.
 */
namespace RALVOTRO.UI
{
    public class htmlConst
    {
        public static string GetAling(htmlAlignType align)
        {
            string rtn = string.Empty;
            switch (align)
            {
                case htmlAlignType.center:
                    rtn = " align=\"center\"";
                    break;
                case htmlAlignType.left:
                    rtn = " align=\"left\"";
                    break;
                case htmlAlignType.right:
                    rtn = " align=\"right\"";
                    break;
                // Any other alignment value yields an empty string, so no align attribute is
                // written.
                default:
                    break;
            }
            return rtn;
        }

        public static string GetColSpan(int count)
        {
            string rtn = string.Empty;
            // A zero or negative count leaves the attribute out.
            if (count > 0)
                rtn = " colspan=\"" + count.ToString() + "\"";
            return rtn;
        }

        public static string GetWidth(int width)
        {
            string rtn = string.Empty;
            if (width > 0)
                rtn = " width=\"" + width.ToString() + "\"";
            return rtn;
        }

        public static string GetPadding(double paddingWidth, double paddingHeight = 0)
        {
            
            if(paddingWidth>0||paddingHeight>0)
                return string.Format(" padding: {0}px {1}px;", paddingHeight, paddingWidth);
            return string.Empty;
        }
        public static string GetStyle(string s)
        {
            if (!string.IsNullOrEmpty(s))
                return " style=\"" + s + "\"";
            else
                return string.Empty;
        }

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

/*
 * Appends text to a StringBuilder, putting the delimiter before it only when both are non-empty.
 */
using System.Linq;
using System.Text;

namespace SPO {
    static class StringBuilderExtensions {
        public static void AppendWith(this StringBuilder sb, string str, string delimiter = ", ") {
            if (sb.Length > 0 && !string.IsNullOrEmpty(str))
                sb.Append(delimiter);
            sb.Append(str);
        }
    }
}

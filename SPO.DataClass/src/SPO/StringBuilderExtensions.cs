/*
 * Appends text to a builder, adding the delimiter first only when the builder already has text and
 * the new text is non-empty.
 */
using System.Linq;
using System.Text;

namespace SPO
{
  static class StringBuilderExtensions
  {
    public static void AppendWith(this StringBuilder sb, string str, string delimiter = ", ")
    {
      if (sb.Length > 0 && !string.IsNullOrEmpty(str))
        sb.Append(delimiter);
      sb.Append(str);
    }
  }
}

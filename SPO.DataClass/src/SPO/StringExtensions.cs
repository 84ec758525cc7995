/*
 * Turns a null or empty string into the HTML non-breaking space entity; any other string passes
 * through unchanged.
 */
namespace SPO
{
  static class StringExtensions
  {
    public static string ToHTML(this string str)
    {
      if (string.IsNullOrEmpty(str))
        return "&nbsp;";
      return str;
    }
  }
}

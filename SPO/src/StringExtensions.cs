/*
 * Turns a null or empty string into an HTML non-breaking space.
 */
namespace SPO {
    static class StringExtensions {
        public static string ToHTML(this string str) {
            return string.IsNullOrEmpty(str) ? "&nbsp;" : str;
        }
    }
}

/*
 * Appends a string to a StringBuilder, putting a delimiter (comma and space by default) before it
 * only when the builder already holds text and the string is non-empty.
 */
using System;
using System.Linq;
using System.Text;

namespace SPO.UI
{
    internal static class StringBuilderExtensions
    {
        public static void AppendWith(this StringBuilder sb, string str, string delimiter = ", ")
        {
            // Example: on an empty builder "a" gives "a", then "b" gives "a, b", and a null or
            // empty string leaves the text unchanged.
            if(sb.Length > 0 && !String.IsNullOrEmpty(str))
            {
                sb.Append(delimiter);
            }
            sb.Append(str);
        }
    }   
}

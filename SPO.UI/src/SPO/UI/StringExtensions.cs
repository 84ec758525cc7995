/*
 * Maps a null or empty string to the HTML non-breaking-space entity and returns any other string
 * unchanged, without escaping it.
 */
using System;

namespace SPO.UI
{
    internal static class StringExtensions
    {
        public static string ToHTML(this string str)
        {
            if(String.IsNullOrEmpty(str))
            {
                return "&nbsp;";
            }
            return str;
        }
    }   
}

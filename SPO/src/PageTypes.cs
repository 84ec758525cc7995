using System;
using System.Collections.Generic;
using SPO.DataClass;
using SPO.Logic;

namespace SPO
{
    /// <summary>
    /// Tells that a window is being closed.
    /// </summary>
    public class CloseWindowArgs : EventArgs
    {
    }

    /// <summary>
    /// Actions on a file of the recent list.
    /// </summary>
    public enum ButtonAction
    {
        Open = 1,
        Clarify,
        CNOTBOE,
        Delete
    }

    /// <summary>
    /// What the print of a declaration needs: its file, form, the logical-control messages and
    /// the start page.
    /// </summary>
    public class PrintInfo
    {
        public string filename { get; set; }
        public FormCode code { get; set; }
        public IDictionary<RuleBlock, List<string>> lc { get; set; }
        public ListFile parentpage { get; set; }
    }

    /// <summary>
    /// How a text field shows a number.
    /// </summary>
    public enum NumberFormat
    {
        None,
        Integer,
        Float
    }

    public static class StringHelper
    {
        /// <summary>
        /// The text with its first letter in upper case and the rest in lower case, as the
        /// name fields show it.
        /// </summary>
        public static string GetFirstSymbolUpper(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            return char.ToUpper(text[0]) + text.Substring(1).ToLower();
        }
    }
}

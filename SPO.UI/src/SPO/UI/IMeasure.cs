/*
 * Measures an HTML string, optionally for one element id, returning a WPF Size.
 */
using System.Windows;

namespace SPO.UI
{
    public interface IMeasure
    {
        Size Measure(string html);
        Size Measure(string html, string id);
    }
}

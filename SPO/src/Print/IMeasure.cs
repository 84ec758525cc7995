using System.Windows;

namespace SPO.Print
{
    /// <summary>
    /// интерфейс для измерения html-кода
    /// </summary>
    public interface IMeasure
    {
        /// <summary>
        /// измерение html-кода
        /// </summary>
        Size Measure(string html);

        /// <summary>
        /// измерение html-кода для указанного элемента с id="id"
        /// </summary>
        Size Measure(string html, string id);
    }
}

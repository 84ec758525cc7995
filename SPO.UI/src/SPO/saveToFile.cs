/*
 * Holds data about a file as plain auto-properties: a path, a source file, two WPF pages, a form
 * code and settings, none validated.
 */
using SPO.DataClass;

namespace SPO
{
    /// <summary>
    /// Данные об открывашемся файле
    /// </summary>
    public class saveToFile
    {
        public string Path { get; set; }
        public string SourceFile { get; set; }
        public System.Windows.Controls.Page SourcePage { get; set; }
        public FormCode Code { get; set; }
        public System.Windows.Controls.Page Page { get; set; }
        public SettingsInfo SI { get; set; }
    }
}

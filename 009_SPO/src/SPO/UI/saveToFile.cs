using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Данные об открывашемся файле
    /// </summary>
    public class saveToFile
    {
        public string Path { get; set; }
        public string SourceFile { get; set; }
        public ViewModelBase SourcePage { get; set; }
        public FormCode Code { get; set; }
        public ViewModelBase Page { get; set; }
        public SettingsInfo SI { get; set; }
    }
}

/*
 * Contract for saving to a file, printing help, applying settings, page information and loading a
 * source file with progress reporting.
 */
namespace SPO.Main
{
    interface ISave
    {
        RecentFileInfo SaveToFile(string APath, bool SaveAs);
        bool PrintHelp();
        void CloseMethodWindows();
        void SetSettings(SettingsInfo ASI);
        object PageInfo();
        int CountPage();
        void SetSourceFile(string AFileName, Controls.Progrss AProgress);
    }
}

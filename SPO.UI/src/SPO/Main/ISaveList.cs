/*
 * Provides a file-name template and a caption string for save lists.
 */
namespace SPO.Main
{
    interface ISaveList
    {
        string GetFileNameTemplate();
        string caption();
    }
}

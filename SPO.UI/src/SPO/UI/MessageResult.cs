/*
 * Enums for message buttons, button sets for a message box, and the HTML tags DIV, TABLE, TR and
 * TD.
 */
using System.Windows;
using System.Windows.Controls;

namespace SPO.UI
{
    public enum MessageButton
    {
        /// <summary>
        /// Values are fixed from 0 to 9, so cast integers keep their meaning; default is Escape.
        /// </summary>
        Escape = 0x00,
        LeftNoneType = 0x01,
        RightNoneType = 0x02,
        Yes = 0x03,
        No = 0x04,
        Save = 0x05,
        Continue = 0x06,
        OK = 0x07,
        Cancel = 0x08,
        CloseWithNoSave = 0x09
    }

    public enum MessageButtonTypes
    {
        None,
        OK,
        OkCancel,
        YesNo,
        CancelContinue,
        SaveClose
    }

    public enum Tag
    {
        DIV,
        TABLE,
        TR,
        TD,
    }
}

/*
 * Services a parent page offers its child pages: method and info windows, a modified flag, back
 * and next navigation by index, XML export, help, print title data and the page list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Controls;

namespace SPO.Main
{
    public interface IParentPage
    {
        void ShowMethodWin(Int32 PartId);
        /// <summary>
        /// Two overloads: one shows a WPF document Block, the other a title with plain text.
        /// </summary>
        void ShowInfoWin(Block e);
        void ShowInfoWin(String ATitle, String AText);
        void SetInfoWinCaption(String ACaption);
        void SetModifed(Boolean AValue);
        bool GetModifed();
        void GoBack(Int32 AIndex);
        void GoNext(Int32 AIndex);
        void CalcPart5Sum();
        void AppendToInfoWin(Block e);
        Boolean GetXml(String AFileName, Int32 ACode);
        void SetHelpFor(DataClass.HelpAvailableData HAD);
        printTitleData GetPrintTitleData();
        List<Page> GetListPage();
    }
}

/*
 * Cursor-style print source that yields blocks, headers, footers, notes and data for a Print2
 * instance, tagged with a section type.
 */
using System.Collections.Generic;
using SPO.DataClass;
using SPO.Print;

namespace SPO.Main
{
    interface IPrint2
    {
        /// <summary>
        /// First, Eof and Next walk the blocks; Back and ResetCounters rewind state.
        /// </summary>
        void First(Print2 print);
        bool Eof();
        void Next();
        PrintResult GetBlock(Print2 print);
        string GetHeader(Print2 print);
        string GetFooter(Print2 print);
        void Back(Print2 print);
        bool IsTable();
        void ResetCounters();
        SectionType Section { get; }
        IEnumerable<BaseData> GetPrintData(Print2 print);
        void ResetPrintData();
        Note[] GetNotes();
    }
}

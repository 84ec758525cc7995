using System.Collections.Generic;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Print paging: First starts, Next and Eof walk, GetBlock takes the current block.
    /// </summary>
    interface IPrint
    {
        void First(Print print);
        bool Eof();
        void Next();
        PrintResult GetBlock(Print print);
        string GetHeader(Print print);
        string GetFooter(Print print);
        /// <summary>
        /// Steps back so a block that did not fit can be printed again.
        /// </summary>
        void Back(Print print);
        bool IsTable();
        void ResetCounters();
        SectionType Section { get; }
        IEnumerable<BaseData> GetPrintData(Print print);
        void ResetPrintData();
        Note[] GetNotes();
        bool IsSignature { get; }
    }
}

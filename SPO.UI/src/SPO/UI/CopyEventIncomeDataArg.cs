/*
 * Event arguments carrying one OtherIncomeRowData record, set after construction through its
 * property.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class CopyEventIncomeDataArg : EventArgs
    {
        public OtherIncomeRowData OtherIncomeRowData { get; set; }
    }
}

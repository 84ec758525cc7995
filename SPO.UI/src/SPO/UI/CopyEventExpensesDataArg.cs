/*
 * Event arguments carrying an IOEItemData record together with an IOEItemCls value, both settable.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class CopyEventExpensesDataArg : EventArgs
    {
        public IOEItemData IOEItemData { get; set; }
        public IOEItemCls IOEItemCls { get; set; }
    }
}

/*
 * Event arguments carrying one IS51ItemData record, set after construction through its property.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class CopyEventSecuritiesInformationDataArg : EventArgs
    {
        public IS51ItemData IS51ItemData { get; set; }
    }
}

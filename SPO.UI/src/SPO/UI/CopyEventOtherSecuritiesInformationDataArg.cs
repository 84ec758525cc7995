/*
 * Event arguments carrying one IS52ItemData record, set after construction through its property.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class CopyEventOtherSecuritiesInformationDataArg : EventArgs
    {
        public IS52ItemData IS52ItemData { get; set; }
    }
}

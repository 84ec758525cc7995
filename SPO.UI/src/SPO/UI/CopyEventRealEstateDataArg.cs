/*
 * Event arguments carrying one RealEstateItemData record, set after construction through its
 * property.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class CopyEventRealEstateDataArg : EventArgs
    {
        public RealEstateItemData RealEstateItemData { get; set; }
    }
}

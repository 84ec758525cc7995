/*
 * Event arguments carrying one CarItemData record, set after construction through its property.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class CopyEventVehiclesDataArg : EventArgs
    {
        public CarItemData CarItemData { get; set; }
    }
}

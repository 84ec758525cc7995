/*
 * Event arguments carrying one AddressSystemData record, set after construction through its
 * property.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class CopyEventAddressArg : EventArgs
    {
        public AddressSystemData AddressData { get; set; }
    }
}

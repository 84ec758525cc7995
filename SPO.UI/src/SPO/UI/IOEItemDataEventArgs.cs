/*
 * Event arguments wrapping one IOEItemData, fixed at construction and exposed read-only through
 * Data to satisfy IEventData<IOEItemData>.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class IOEItemDataEventArgs : EventArgs, IEventData<IOEItemData>
    {
        /// <summary>
        /// Set only by the constructor; there is no setter, so the reference cannot be swapped
        /// later.
        /// </summary>
        private IOEItemData data;

        public IOEItemDataEventArgs(IOEItemData iOEItemData)
        {
            this.data = iOEItemData;
        }

        public IOEItemData Data
        {
            get
            {
                return this.data;
            }
        }
    }
}

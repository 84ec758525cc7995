/*
 * Event arguments wrapping one OtherIncomeRowData, fixed at construction and exposed read-only
 * through Data to satisfy IEventData<OtherIncomeRowData>.
 */
using SPO.DataClass;
using System;

namespace SPO.UI
{
    public class OtherIncomeRowDataEventArgs : EventArgs, IEventData<OtherIncomeRowData>
    {
        /// <summary>
        /// Set only by the constructor; with no setter, handlers all see the same reference.
        /// </summary>
        private OtherIncomeRowData data;

        public OtherIncomeRowDataEventArgs(OtherIncomeRowData data)
        {
            this.data = data;
        }

        public OtherIncomeRowData Data
        {
            get
            {
                return this.data;
            }
        }
    }
}

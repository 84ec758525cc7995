/*
 * Event data holding an optional date range; either bound may be null.
 */
using System;

namespace SPO.Main
{
    public class OnChangePeriod : System.EventArgs
    {
        public DateTime? period_from
        {
            get;
            set;
        }
        public DateTime? period_to
        {
            get;
            set;
        }
    }//end class

}//end namespace

using System;

namespace SPO.Main
{
    /// <summary>
    /// Carries the new date; null when cleared.
    /// </summary>
    public class OnChangeDate : System.EventArgs
    {
        public DateTime? date
        {
            get;
            set;
        }
    }//end class

}//end namespace

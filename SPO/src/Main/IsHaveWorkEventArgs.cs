/*
 * Event data carrying one flag that handlers can read or set.
 */
using System;


namespace SPO.Main
{
    public class IsHaveWorkEventArgs: System.EventArgs
    {
        public bool IsHaveWork
        {
            get;
            set;
        }
    }
}

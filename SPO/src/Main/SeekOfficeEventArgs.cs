/*
 * Event data carrying one boolean flag that handlers can read or set.
 */
using System;

namespace SPO.Main
{
    public class SeekOfficeEventArgs: System.EventArgs
    {
        public bool IsSeekOffice
        {
            get;
            set;
        }
    }
}

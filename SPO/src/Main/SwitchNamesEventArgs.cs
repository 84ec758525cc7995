/*
 * Event data carrying a single boolean flag for handlers.
 */
using System;

namespace SPO.Main
{
    public class SwitchNamesEventArgs: System.EventArgs
    {
        public bool ismale
        {
            get;
            set;
        }
    }
}

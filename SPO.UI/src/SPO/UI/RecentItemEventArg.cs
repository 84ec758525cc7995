/*
 * Event data carrying the RecentItem whose edit, delete or open-location command ran.
 */
using System;

namespace SPO.UI
{
    public class RecentItemEventArg : EventArgs
    {
        public RecentItem Data { get; set; }
    }
}

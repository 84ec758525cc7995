/*
 * Event data that carries a country string for its handlers.
 */
using System;

namespace SPO.Main
{
    public class CountrySelectAddressEventArgs: System.EventArgs
    {
        public string Country
        {
            get;
            set;
        }
    }
}

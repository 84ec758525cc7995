/*
 * Event data that hands a Model instance to handlers.
 */
using System;
using SPO.DataClass;

namespace SPO.Main
{
    public class PersonSelectDataEventArgs: System.EventArgs
    {
        public Model Model
        {
            get;
            set;
        }
    }
}

/*
 * Holds an integer ID with a display name; ToString returns the name, so lists and controls that
 * show objects by their string form display it directly.
 */
using System;

namespace SPO.UI
{
    public class TypePosition
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public TypePosition(int id, string name)
        {
            this.ID = id;
            this.Name = name;
        }
        /// <summary>
        /// Override ToString() method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null Name prints as an empty string instead of null.
            return Name != null ? Name : String.Empty;
        }
    }
}

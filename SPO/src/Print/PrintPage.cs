/*
 * Holds the models that make up one printed page.
 */
using System.Collections.Generic;
using SPO.DataClass;

namespace SPO.Print
{
    public class PrintPage
    {
        public List<Model> items = new List<Model>();
    }
}

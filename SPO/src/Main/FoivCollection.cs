/*
 * Holds one process-wide list of Foiv records read from the OKOGU elements of an XML file.
 * GetItems loads it on the first call, and later calls return the cached query whatever path they
 * pass. Items throws until that first load. The cached value is a lazy query, so each enumeration
 * re-parses the elements and yields new Foiv objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SPO.Main
{
    public class FoivCollection
    {
        private static FoivCollection instance = new FoivCollection();
        public static FoivCollection Instance
        {
            get { return FoivCollection.instance; }
        }
        private FoivCollection()
        { }

        private IEnumerable<Foiv> items;

        public IEnumerable<Foiv> Items
        {
            get
            {
                // FuncFoiv lookups reach this exception if GetItems has not run yet.
                if (items == null)
                    throw new Exception("Справочник организаций не загружен.");

                return items;
            }
        }//Items

        public IEnumerable<Foiv> GetItems(string path)
        {
            if (items == null)
                items = LoadItems(path);

            return items;

        }//GetItems

        private IEnumerable<Foiv> LoadItems(string path)
        {
            
            if (File.Exists(path))
            {
                var doc = XDocument.Load(path);
                items = from item in doc.Descendants("OKOGU")
                        select new Foiv()
                        {
                            // ID must be numeric. ShortName is filled from the Name element, so
                            // the two always match.
                            ID           = int.Parse((string)item.Element("ID")),
                            KeyPartition = (string)item.Element("KeyPartition"),
                            Name         = (string)item.Element("Name"),
                            Parent       = GetParent((string)item.Element("Parent")),
                            Partition    = (string)item.Element("Partition"),
                            ShortName    = (string)item.Element("Name")
                        };
            }
            else
            {
                throw new Exception("Отсутствует справочник организаций");
            }
            return items;
        }//LoadItems


        /// <summary>
        /// Empty text means no parent. For example, "" gives null and "12" gives 12.
        /// </summary>
        private int? GetParent(string TextValue)
        {
            if (TextValue.Length > 0)
            {
                return int.Parse(TextValue);
            }
            return null;
        }
    }
}

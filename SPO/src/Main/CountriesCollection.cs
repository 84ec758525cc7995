/*
 * Holds a list of countries that serializes to an XML element named Countries; only the default
 * country is written, as an attribute. Enumeration yields the default first when it is set, then
 * the added items, skipping any repeats of the default.
 */
namespace SPO.Main {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName="Countries")]
    public class CountriesCollection : ICountriesCollection {
        public CountriesCollection() {
            this.DefaultCountry = "Россия";
            this.Items = new List<string>();
        }
        [XmlAttribute]
        public string DefaultCountry { get; set; }
        [XmlIgnore]
        public List<string> Items { get; set; }

        /// <summary>
        /// For example, a default of "Россия" with items ["Франция", "Россия"] yields "Россия",
        /// then "Франция".
        /// </summary>
        public IEnumerator<string> GetEnumerator() {
            if(!string.IsNullOrEmpty(this.DefaultCountry)) {
                yield return this.DefaultCountry;
            }
            foreach(string item in this.Items) {
                if(item != this.DefaultCountry) {
                    yield return item;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }

        public void Add(string item) {
            this.Items.Add(item);
        }
    }
}

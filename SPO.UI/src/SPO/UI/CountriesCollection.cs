using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SPO.UI
{
    public interface ICountriesCollection : IEnumerable<string>
    {
        string DefaultCountry { get; set; }
        void Add(string item);
    }

    /// <summary>
    /// The collection class must have an Add(string) method, because XmlSerializer fills a type
    /// that implements IEnumerable through Add. Items itself is never mapped.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Countries")]
    public class CountriesCollection : ICountriesCollection
    {
        /// <summary>
        /// Коллекция
        /// </summary>
        public CountriesCollection()
        {
            // "Россия" is the default until the file sets another value.
            DefaultCountry = "Россия";
            Items = new List<string>();
        }

        /// <summary>
        /// Страна по умолчанию
        /// </summary>
        [XmlAttribute]
        public string DefaultCountry { get; set; }

        [XmlIgnore]
        public List<string> Items { get; set; }

        /// <summary>
        /// Для перечисления элементов
        /// </summary>
        /// <returns></returns>
        public IEnumerator<string> GetEnumerator()
        {
            if (!String.IsNullOrEmpty(DefaultCountry))
            {
                yield return DefaultCountry;
            }
            foreach (var item in Items)
            {
                if (item != DefaultCountry)
                {
                    yield return item;
                }
            }
        }

        #region Implementation of IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Добавить элемент в коллекцию
        /// </summary>
        /// <param name="item"></param>
        public void Add(string item)
        {
            Items.Add(item);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
    
    public class Country
    {
        // Lazy<T> полностью безопасен для использования несколькими потоками.
        // Только один поток будет пытаться выполнить создание экземпляра при первом обращении к Value.
        private static Lazy<Country> m_Instance = new Lazy<Country>(() => new Country()); 
       
        public static Country Instance
        {
            get { return m_Instance.Value; }
        }

        private Country()
        {
            Load();
        }

        /// <summary>
        /// Список стран из классификатора
        /// </summary>
        public CountriesCollection CountriesCollection { get; set; }

        /// <summary>
        /// Загрузка классификаторов
        /// </summary>
        private void Load()
        {
            //Есть файл классификатора 
            if (File.Exists(Const.CountriesFile)) 
            {   //Загрузка классификатора
                using (var fs = File.OpenRead(Const.CountriesFile))
                {
                    var xmlSerializer = new XmlSerializer(typeof(CountriesCollection));
                    // Replaces the collection built by the constructor. An unreadable file makes
                    // Deserialize throw an InvalidOperationException.
                    CountriesCollection = (CountriesCollection) xmlSerializer.Deserialize(fs);
                }
                
            }
            else //Отсутствует классификатор
            {
                throw new Exception("Отсутствует справочник стран");
            }            
        }
    }
}

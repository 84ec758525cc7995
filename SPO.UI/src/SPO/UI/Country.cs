using System;
using System.IO;
using System.Xml.Serialization;
using SPO.Main;

namespace SPO.UI
{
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

/*
 * Turns a declaration section into text for QR codes and cuts it into parts. Reading ValueString
 * serializes Value through Save, compresses the result with Zip and keeps it in m_ValueString.
 * Split then reads that string and spreads it over several QRData objects with consecutive Order
 * values. Either Value or ValueString must be set before ValueString or Split is read. The
 * XmlInclude list names the section types the serializer may meet under the BaseData base.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using SPO.DataClass;

namespace SPO.Main
{
    /// <summary>
    /// QR
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SPO.DataClass.Model))]
    [XmlInclude(typeof(SPO.DataClass.FailData))]
    [XmlInclude(typeof(SPO.DataClass.TitleList_Data))]
    [XmlInclude(typeof(SPO.DataClass.Part1_Data))]
    [XmlInclude(typeof(SPO.DataClass.Part5_2Data))]
    [XmlInclude(typeof(SPO.DataClass.Part6_2Data))]
    [XmlInclude(typeof(SPO.DataClass.Part2_Data))]
    [XmlInclude(typeof(SPO.DataClass.Part3_1Data))]
    [XmlInclude(typeof(SPO.DataClass.Part5_1Data))]
    [XmlInclude(typeof(SPO.DataClass.Part6_1Data))]
    [XmlInclude(typeof(SPO.DataClass.Part3_2Data))]
    [XmlInclude(typeof(SPO.DataClass.Part4_Data))]
    public class QRData :BaseData
    {
        /// <summary>
        /// Holds the compressed text once it is built, or the text assigned through the setter.
        /// </summary>
        private string m_ValueString;

        /// <summary>
        /// Уникальный GUID документа
        /// </summary>
        [XmlAttribute]
        public string GUID { get; set; }

        /// <summary>
        /// Страница
        /// </summary>
        [XmlAttribute]
        public int Page { get; set; }

        /// <summary>
        /// Количество Страниц
        /// </summary>
        [XmlAttribute]
        public int PagesCount { get; set; }

        /// <summary>
        /// Раздел
        /// </summary>
        [XmlAttribute]
        public SectionType Section { get; set; }

        /// <summary>
        /// Индекс раздела
        /// </summary>
        [XmlAttribute]
        public int SectionIndex { get; set; }

        /// <summary>
        /// Количество разделов
        /// </summary>
        [XmlAttribute]
        public int SectionIndexCount { get; set; }

        /// <summary>
        /// Номер п/п
        /// </summary>
        [XmlAttribute]
        public int Order { get; set; }

        /// <summary>
        /// Версия
        /// </summary>
        [XmlAttribute]
        public int Version { get; set; }

        /// <summary>
        /// Значение
        /// </summary>
        [XmlIgnore]
        public BaseData Value { get; set; }

        /// <summary>
        /// Строковое представление значения
        /// </summary>
        [XmlAttribute]
        public string ValueString
        {
            get
            {
                // A null or empty cache counts as not built, so assigning an empty string makes
                // the next read rebuild from Value. Once filled, later changes to Value do not
                // show here.
                if (string.IsNullOrEmpty(m_ValueString))
                {
                    m_ValueString = Zip(Value.Save());
                }
                return m_ValueString;
            }
            // A value assigned here replaces the cache, so Value is not read at all.
            set { m_ValueString = value; }
        }

        /// <summary>
        /// Разделить QR
        /// </summary>
        /// <param name="count">Количество частей</param>
        /// <returns>Массив QR</returns>
        public QRData[] Split(int count)
        {
            // With one part, the whole string goes into a single copy with Order 0.
            if (count == 1)
            {
                return new QRData[]
                           {
                               new QRData
                                   {
                                       Page = Page,
                                       PagesCount = PagesCount,
                                       Section = Section,
                                       SectionIndex = SectionIndex,
                                       SectionIndexCount = SectionIndexCount,
                                       Order = 0,
                                       Version = Version,
                                       ValueString = ValueString
                                   }
                           };
            }

            string value = ValueString;

            // Integer division, so the remainder goes to the last part. For 10 characters and
            // count 3, step is 3 and the parts span 0–2, 3–5 and 6–9, so the last part has 4
            // characters.
            int step = value.Length / count;

            QRData[] result = new QRData[count];

            for (int i = 0, j = 0; i < count; i++)
            {
                string newValue = string.Empty;
                // The last part takes everything from j to the end, which picks up the remainder.
                if (i == count - 1)
                {
                    newValue = value.Substring(j);
                }
                else
                {
                    newValue = value.Substring(j, step);
                }
                // Only the first part carries page, section index and version data. Later parts
                // keep just Order and Section, so a reader must join them by Order.
                if (i == 0)
                {
                    result[i] = new QRData
                                    {
                                        Page = Page,
                                        PagesCount = PagesCount,
                                        Section = Section,
                                        SectionIndex = SectionIndex,
                                        SectionIndexCount = SectionIndexCount,
                                        Order = i,
                                        Version = Version,
                                        ValueString = newValue
                                    };
                }
                else
                {
                    result[i] = new QRData
                                    {
                                        Order = i,
                                        Section = Section,
                                        ValueString = newValue
                                    };
                }
                // j is the start of the next part and moves by the same step for every part except
                // the last.
                j += step;
            }

            return result;
        }

        /// <summary>
        /// Преобразовать в формат QR-кода
        /// </summary>
        /// <param name="value">Строка</param>
        /// <returns>Преобразованная строка</returns>
        private string Zip(string value)
        {
            // UTF-8 bytes are compressed with gzip. The output is then Base64-encoded so it can be
            // stored as plain text in an XML attribute.
            byte[] source = System.Text.Encoding.UTF8.GetBytes(value);
            using (MemoryStream ms = new MemoryStream())
            {
                // The gzip stream must be closed before ms.ToArray. Closing it writes out the last
                // compressed block, and without that the Base64 text would be cut short.
                using (GZipStream stream = new GZipStream(ms, CompressionMode.Compress))
                {
                    stream.Write(source, 0, source.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}

using System;
using System.Xml.Serialization;

using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds information about Securities (using in PO_3_5 and PO_3_6)
    /// </summary>
    [Serializable]
    public class InformationSecuritiesData : BaseData
    {
        public InformationSecuritiesData()
        {
            // Both indexes start at -1, meaning no list item chosen.
            TypeIndex = -1;
            ViewIndex = -1;
        }

        #region "Public"

        /// <summary>
        /// Тип
        /// </summary>
        [XmlAttribute(AttributeName = "T")]
        [Required(DisplayAs = "Тип")]
        public string Type { get; set; }


        /// <summary>
        /// Тип Индекс
        /// </summary>
        [XmlAttribute(AttributeName = "TI")]
        public int TypeIndex { get; set; }


        /// <summary>
        /// Процент участия
        /// </summary>
        [XmlAttribute(AttributeName = "P")]
        public string Percent { get; set; }


        /// <summary>
        /// Вид
        /// </summary>
        [XmlAttribute(AttributeName = "V")]
        public string View { get; set; }


        /// <summary>
        /// Вид
        /// </summary>
        [XmlAttribute(AttributeName = "VI")]
        public int ViewIndex { get; set; }
        #endregion
    }
}

/*
 * Total price: the base currency data plus a required CalculateOn text and its CalculateOnIndex,
 * saved as XML attributes CO and COI. CalculateOnIndex starts at -1, and CalculateOn's error text
 * and level are paired with it by name outside XML.
 */
using System;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Общая цена
    /// </summary>
    [Serializable]
    public class TotalPriceData : CurrencyData
    {
        public TotalPriceData()
        {
            CalculateOnIndex = -1;
        }

        /// <summary>
        /// Расчеты по
        /// </summary>
        [XmlAttribute(AttributeName = "CO")]
        [Required]
        [DisplayingName("Расчет по")]
        public string CalculateOn { get; set; }

        [XmlIgnore]
        public string CalculateOn_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType CalculateOn_errorType { get; set; }

        [XmlAttribute(AttributeName = "COI")]
        public int CalculateOnIndex { get; set; }
    }
}

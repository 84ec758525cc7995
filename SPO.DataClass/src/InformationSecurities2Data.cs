/*
 * Holds one securities entry for XML storage: the text of the chosen kind with its list index,
 * plus charter capital, nominal, amount and share kept as free text. Only View carries a Required
 * rule. TransactionType is excluded from XML, so it is not kept across a save and load.
 */
using System;
using System.Xml.Serialization;

using SPO;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds information for informationSecurities (using in PO_3_5 and PO_3_6)
    /// </summary>
    [Serializable]
    public class InformationSecurities2Data : BaseData
    {
        public InformationSecurities2Data()
        {
            // Starts at -1 instead of the int default 0.
            ViewIndex = -1;
        }


        #region "Properties"

        /// <summary>
        /// TransactionType
        /// </summary>
        [XmlIgnore]
        public int TransactionType { get; set; }


        /// <summary>
        /// View
        /// </summary>
        [Required(DisplayAs = "Вид")]
        [XmlAttribute(AttributeName = "V")]
        public string View { get; set; }


        /// <summary>
        /// ViewIndex
        /// </summary>
        [XmlAttribute(AttributeName = "VI")]
        public int ViewIndex { get; set; }


        /// <summary>
        /// These four values are stored as strings with no validation attributes, so any text is
        /// written to and read from the attribute unchanged.
        /// </summary>
        [XmlAttribute(AttributeName = "CC")]
        public string CharterCapital { get; set; }


        [XmlAttribute(AttributeName = "N")]
        public string Nominal { get; set; }


        [XmlAttribute(AttributeName = "AM")]
        public string Amount { get; set; }


        [XmlAttribute(AttributeName = "S")]
        public string Share { get; set; }
        #endregion
    }
}

using System;
using System.Text;
using System.Xml.Serialization;

using SPO;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds information about ObligationConditions (using in PO_6_2)
    /// </summary>
    [Serializable]
    public class ObligationConditions : BaseData
    {
        #region Public

        /// <summary>
        /// AnnualRate
        /// </summary>
        [XmlAttribute(AttributeName = "AR")]
        [Required(DisplayAs = "Годовая % ставка")]
        public string AnnualRate { get; set; }


        /// <summary>
        /// Pawn
        /// </summary>
        [XmlAttribute(AttributeName = "P")]
        [Required(DisplayAs = "Залог")]
        public string Pawn { get; set; }


        /// <summary>
        /// Guarantees
        /// </summary>
        [XmlAttribute(AttributeName = "G")]
        [Required(DisplayAs = "Гарантии и поручительства")]
        public string Guarantees { get; set; }


        /// <summary>
        /// Сoborrowers
        /// </summary>
        [XmlAttribute(AttributeName = "C")]
        [DisplayingName("Созаёмщики")]
        public string Сoborrowers { get; set; }

        #endregion


        #region Overrided methods

        public override string ToString()
        {
            var l_String = new System.Text.StringBuilder();

            // AnnualRate is parsed with Double.TryParse in the current culture, so text that is not a
            // number is shown as entered; 12.345 shows as "Годовая ставка: 12.35%".
            double l_Rate;
            if (!String.IsNullOrEmpty(AnnualRate))
                l_String.AppendFormat("Годовая ставка: {0}%", Double.TryParse(AnnualRate, out l_Rate) ? (object)Math.Round(l_Rate, 2) : AnnualRate);

            // Pawn and Guarantees skip whitespace-only values, while Coborrowers and
            // OtherConditions skip only null or empty ones.
            if (!String.IsNullOrWhiteSpace(Pawn))
                l_String.AppendWith(string.Format("залог: {0}", Pawn), ", ");

            if (!String.IsNullOrWhiteSpace(Guarantees))
                l_String.AppendWith(string.Format("гарантии и поручительства: {0}", Guarantees), ", ");

            // Coborrowers and other conditions start a new sentence with ". ", while pawn and
            // guarantees continue the rate clause with ", ".
            if (!String.IsNullOrEmpty(Сoborrowers))
                l_String.AppendWith(string.Format("Созаёмщики: {0}", Сoborrowers), ". ");

            if (!String.IsNullOrEmpty(OtherConditions))
                l_String.AppendWith(string.Format("Иные условия обязательства: {0}", OtherConditions), ". ");
            return l_String.ToString();
        }
        #endregion


        #region "PO_6_3"

        /// <summary>
        /// OtherConditions - PO_6_3
        /// </summary>
        [XmlAttribute(AttributeName = "O")]
        [DisplayingName("Иные условия обязательств")]
        public string OtherConditions { get; set; }

        #endregion
    }
}

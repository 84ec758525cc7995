/*
 * Holds a passport series and number. Both are required and checked by PassportSNRule under
 * separate keys, and they print as the series, then " № ", then the number. A second class holds
 * an optional foreign passport text that is required only while its Use flag is set.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class PassportSerie : BaseData
    {
        [XmlAttribute(AttributeName = "S"), Validation.RequiredAttribute(DisplayAs = "Серия")]
        [Validation.ValidateByRuleClass("PassportSNRule", "Serie")]
        public string Serie
        { get; set; }
        /// <summary>
        /// Holds the validation result for Serie and is not saved; Number has the same pair.
        /// </summary>
        [XmlIgnore]
        public string Serie_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType Serie_errorType
        {
            get; set;
        }

        [XmlAttribute(AttributeName = "N"), Validation.RequiredAttribute(DisplayAs = "Номер")]
        [Validation.ValidateByRuleClass("PassportSNRule", "Number")]
        public string Number
        { get; set; }
        [XmlIgnore]
        public string Number_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType Number_errorType
        {
            get; set;
        }
        /// <summary>
        /// Series first, then Number added through AppendWith with " № ", so a series and a number
        /// form one line with the sign between them.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Serie);
            sb.AppendWith(Number, " № ");
            return sb.ToString();
        }
    }
    [Serializable]
    public class OtherFormatPassportData : BaseData
    {
        public OtherFormatPassportData()
        {
        }
        [XmlAttribute(AttributeName = "U")]
        public bool Use
        { get; set; }
        /// <summary>
        /// Required only when Use is true; with Use false, an empty Passport passes.
        /// </summary>
        [XmlAttribute(AttributeName = "P")]
        [Validation.RequiredIfPropertyAttribute("Use", Validation.Condition.Equals, true, DisplayAs = "Паспорт иностранного государства")]
        public string Passport
        { get; set; }
        [XmlIgnore]
        public string Passport_errorMessage
        {
            get; set;
        }
        [XmlIgnore]
        public ErrorType Passport_errorType
        {
            get; set;
        }
    }
}

/*
 * Holds a person's INN and SNILS, written to XML as the attributes INN and SNLS. Each value has an
 * error message and an error type beside it, and these are kept out of the XML. ToString builds a
 * one-line summary from whichever of the two values is not blank.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    [Serializable]
    public class AdditionalInformation : BaseData
    {
        [XmlAttribute("INN")]
        [DisplayingName("ИНН")]
        [ValidateByRuleClass("INNRule", "INN")]
        public string INN { get; set; }
        [XmlIgnore]
        public string INN_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType INN_errorType { get; set; }  

        [DisplayingName("СНИЛС")]
        [ValidateByRuleClass("SNILSRule", "SNILS")]
        [XmlAttribute("SNLS")]
        public string SNILS { get; set; }
        [XmlIgnore]
        public string SNILS_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType SNILS_errorType { get; set; }

        [XmlIgnore]
        public static string Desc { get { return "Дополнительные сведения"; } }


        public override string ToString()
        {
            var result = new StringBuilder();
            // A null or whitespace-only value is skipped, and the others are trimmed before
            // formatting. The parts go to AppendWith with ", " as the separator. With neither
            // value set, the result is String.Empty.
            if (!String.IsNullOrWhiteSpace(INN))
            {
                result.AppendWith(string.Format("ИНН: {0}", INN.Trim()), ", ");
            }

            if (!String.IsNullOrWhiteSpace(SNILS))
            {
                result.AppendWith(string.Format("СНИЛС: {0}", SNILS.Trim()), ", ");
            }
            return result.Length > 0 ? result.ToString() : String.Empty;
        }
    
    }
}

using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// A previous passport reuses all passport fields and adds the name it was issued under; all
    /// three name parts are required.
    /// </summary>
    public class PreviousPassportData : PassportData
    { 
        /// <summary>
        /// фамилия
        /// </summary>
        [XmlAttribute(AttributeName = "F")]
        [Required]
        [DisplayingName("Фамилия")]
        public string SecondName { get; set; }
        [XmlIgnore]
        public string SecondName_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType SecondName_errorType { get; set; }

        /// <summary>
        /// имя
        /// </summary>
        [DisplayingName("Имя")]        
        [XmlAttribute(AttributeName = "I")]
        [Required]
        public string FirstName { get; set; }
        [XmlIgnore]
        public string FirstName_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType FirstName_errorType { get; set; }

        /// <summary>
        /// отчество
        /// </summary>
        [Required]
        [XmlAttribute(AttributeName = "O")]
        [DisplayingName("Отчество")]
        public string ThirdName { get; set; }
        [XmlIgnore]
        public string ThirdName_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType ThirdName_errorType { get; set; }
    }
}

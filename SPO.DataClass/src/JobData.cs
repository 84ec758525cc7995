/*
 * Holds a current place of work: organization, subdivision and post, each marked Required with a
 * display name and an error message and type kept out of the XML. Organization and post codes sit
 * beside them with no validation attributes. The values are written as the XML attributes O, OC,
 * S, P and PC. PublicServiceData derives from this class.
 */
using System;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    [Serializable]
    public class JobData : BaseData
    {
        [XmlAttribute(AttributeName = "O")]        
        [Required]
        [DisplayingName("Наименование организации")]
        public string Organization { get; set; }
        [XmlIgnore]
        public string Organization_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Organization_errorType { get; set; }

        /// <summary>
        /// Unlike Organization, the code carries no Required or display-name attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "OC")]
        public string OrganizationCode { get; set; }

        [XmlAttribute(AttributeName = "S")]        
        [Required]
        [DisplayingName("Управление (подразделение)")]
        public string Subdivision { get; set; }
        [XmlIgnore]
        public string Subdivision_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Subdivision_errorType { get; set; }

        [XmlAttribute(AttributeName = "P")]        
        [Required]
        [DisplayingName("Занимаемая (замещаемая) должность")]
        public string Post { get; set; }
        [XmlIgnore]
        public string Post_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Post_errorType { get; set; }

        /// <summary>
        /// код должности
        /// </summary>
        [XmlAttribute(AttributeName = "PC")]
        public string PostCode { get; set; }
    }
}

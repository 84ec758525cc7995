/*
 * Extends JobData with a Required post type and its code, written as the attributes PT and PTC
 * beside JobData's own attributes. The post type has its own error message and type, kept out of
 * the XML.
 */
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    public class PublicServiceData : JobData
    {
        [Required]
        [XmlAttribute(AttributeName = "PT")]
        [DisplayingName("Тип должности")]
        public string PostType { get; set; }
        [XmlIgnore]
        public string PostType_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType PostType_errorType { get; set; }

        /// <summary>
        /// код типа должности
        /// </summary>
        [XmlAttribute(AttributeName = "PTC")]
        public string PostTypeCode { get; set; }        
    }
}

/*
 * Holds the post being applied for: a post type and a post, both marked Required and given display
 * names, each with an error message and error type kept out of the XML. Their codes carry no
 * validation attributes. All four values are written as the short XML attributes PT, PTC, P and
 * PC.
 */
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    public class ClaimJobData : BaseData
    {
        [XmlAttribute(AttributeName = "PT")]
        [Required]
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


        [XmlAttribute(AttributeName = "P")]
        [Required]
        [DisplayingName("Претендуемая должность")]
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

/*
 * Describes a kind of ownership. TypeName is always required, and Type starts as NotSelected. A
 * co-owner text becomes required only for Joint, and a share text only for Share. ToString gives
 * TypeName followed by the one detail that matches Type.
 */
using SPO.Validation;
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    /// <summary>
    /// Данные вида собственности
    /// </summary>
    [Serializable]
    public class TypePropertyData : BaseData
    {
        public TypePropertyData()
        {
            Type = TypeOfProperty.NotSelected;
        }

        [XmlAttribute(AttributeName = "T")]
        public TypeOfProperty Type { get; set; }

        [XmlAttribute(AttributeName = "TN")]
        [Required(DisplayAs = "Вид собственности")]
        public string TypeName { get; set; }

        [XmlIgnore]
        public string TypeName_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType TypeName_errorType { get; set; }

        /// <summary>
        /// Required only when Type is Joint, just as PartInCommon below is required only for Share.
        /// </summary>
        [XmlAttribute(AttributeName = "CW")]
        [RequiredIfProperty("Type", Condition.Equal, TypeOfProperty.Joint, DisplayAs = "Совместная с")]
        public string CommonWith { get; set; }

        [XmlIgnore]
        public string CommonWith_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType CommonWith_errorType { get; set; }

        [XmlAttribute(AttributeName = "PIC")]
        [RequiredIfProperty("Type", Condition.Equal, TypeOfProperty.Share, DisplayAs = "Доля")]
        public string PartInCommon { get; set; }

        [XmlIgnore]
        public string PartInCommon_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType PartInCommon_errorType { get; set; }

        /// <summary>
        /// Выгрузка в строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            // A null TypeName appends nothing, so the detail may start the text.
            str.Append(TypeName);
            switch (Type)
            {
                // Only the detail matching Type is written. With Type Share and PartInCommon "1/2"
                // the text ends with "Доля 1/2", and a CommonWith value is not shown. Other types
                // add nothing.
                case TypeOfProperty.Joint:
                    if (!string.IsNullOrEmpty(CommonWith))
                        str.AppendWith(string.Format("Совместная с {0}", CommonWith), ". ");
                    break;
                case TypeOfProperty.Share:
                    if (!string.IsNullOrEmpty(PartInCommon))
                        str.AppendWith(string.Format("Доля {0}", PartInCommon), ". ");
                    break;
            }
            return str.ToString();
        }
    }
}

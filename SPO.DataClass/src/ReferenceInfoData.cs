/*
 * Reference data whose own value is a Type, saved as XML attribute T and starting as WithoutType.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    /// <summary>
    /// Данные справки
    /// </summary>
    [Serializable]
    public class ReferenceInfoData : BaseData
    {
        public ReferenceInfoData()
        {
            Type = ReferenceType.WithoutType;
        }

        [XmlAttribute(AttributeName = "T")]
        public ReferenceType Type { get; set; }
    }
}

using System;
using System.Xml.Serialization;

using SPO;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds information for informationArea (using in PO_3_8)
    /// </summary>
    [Serializable]
    public class InformationAreaData : BaseData, IRealtyAddress
    {
        /// <summary>
        /// The part of the declaration whose addresses this item may match.
        /// </summary>
        [XmlIgnore]
        public DocPartNumber docPartNumber { get { return DocPartNumber.Second; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public InformationAreaData()
        {
            // TypeIndex -1 means no list item chosen; Exception keeps the stored address unless
            // the model resolves one.
            TypeIndex = -1;
            MatchAddressSwitch = RealtyAddressMatchTypes.Exception;
        }


        #region "Properties"

        /// <summary>
        /// Type
        /// </summary>
        [DisplayingName("Вид")]
        [XmlAttribute(AttributeName = "T")]
        [Required]
        public string Type { get; set; }


        /// <summary>
        /// TypeIndex
        /// </summary>
        [XmlAttribute(AttributeName = "TI")]
        public int TypeIndex { get; set; }


        /// <summary>
        /// Разширенный Тип сопоставления
        /// </summary>
        [XmlElement(ElementName = "MAT")]
        public int MatchAddressType { get { return MatchAddressSwitch.GetHashCode(); } set { MatchAddressSwitch = (RealtyAddressMatchTypes)value; } }


        /// <summary>
        /// Переключатель сопоставления
        /// </summary>
        [XmlIgnore]
        public RealtyAddressMatchTypes MatchAddressSwitch { get; set; }


        /// <summary>
        /// Адрес
        /// </summary>
        [XmlElement(ElementName = "A")]
        [Validate]
        [DisplayingName("Местонахождение (адрес)")]
        public AddressSystemData Address
        {
            get
            {
                // The model's address for the current switch takes priority; the stored value is
                // used only when that lookup gives null.
                return Model?.GetRealtyAddressBySwitch(MatchAddressSwitch)
                    ?? GetPVal<AddressSystemData>();
            }
            // Always stores the value, even when the getter returns the model's address instead.
            set { SetPVal<AddressSystemData>(value); }
        }


        /// <summary>
        /// Площадь
        /// </summary>
        [XmlAttribute(AttributeName = "AR")]
        public string Area { get; set; }


        /// <summary>
        /// Количество комнат
        /// </summary>
        [XmlAttribute(AttributeName = "R")]
        public string Rooms { get; set; }
        #endregion


        #region Overrided methods

        /// <summary>
        /// Виртуальный метод ToString
        /// </summary>
        public override string ToString()
        {
            // Area is parsed in the current culture; text that is not a number there is shown as
            // entered. "45,678" shows as "Площадь: 45,68 м2" in a culture with a decimal comma.
            if (!String.IsNullOrEmpty(Area))
            {
                double area;
                if (Double.TryParse(Area, out area))
                    return string.Format("Площадь: {0} м2", Math.Round(area, 2));
                return string.Format("Площадь: {0} м2", Area);
            }

            // With no area the summary is empty, even when the address or rooms are filled.
            return String.Empty;
        }
        #endregion
    }
}

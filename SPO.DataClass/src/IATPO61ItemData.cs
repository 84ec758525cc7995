using System;
using System.Xml.Serialization;

using SPO;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds real estate in use for PO_6_1
    /// </summary>
    [Serializable]
    public class IATPO61ItemData : BaseData, IRealtyAddress
    {
        /// <summary>
        /// The part of the declaration whose addresses this item may match.
        /// </summary>
        [XmlIgnore]
        public DocPartNumber docPartNumber { get { return DocPartNumber.None; } }

        /// <summary>
        ///Initializes a new instance of the <see cref="IATPO61ItemData"/> class.
        /// </summary>
        public IATPO61ItemData()
        {
            // Index properties start at -1 so a record built in code reads as having no list item
            // chosen; zero is a real list position and the title and validation rules test for it.
            TypeIndex = -1;
            PropertyTypeIndex = -1;
            // New records default to the Exception match mode, so Address falls back to the stored
            // value unless the model resolves one for this switch.
            MatchAddressSwitch = RealtyAddressMatchTypes.Exception;
        }

        #region "Public"

        /// <summary>
        /// Вид
        /// </summary>
        [DisplayingName("Тип")]
        [XmlAttribute(AttributeName = "T")]
        [Required]
        public string Type { get; set; }


        /// <summary>
        /// Вид
        /// </summary>
        [XmlAttribute(AttributeName = "TI")]
        public int TypeIndex { get; set; }


        /// <summary>
        /// Вид
        /// </summary>
        [XmlAttribute(AttributeName = "PT")]
        [Required]
        [DisplayingName("Вид имущества")]
        public string PropertyType { get; set; }


        /// <summary>
        /// Вид
        /// </summary>
        [XmlAttribute(AttributeName = "PTI")]
        public int PropertyTypeIndex { get; set; }


        /// <summary>
        /// Вид и сроки пользования
        /// </summary>
        [DisplayingName("Вид и сроки пользования")]
        [XmlElement(ElementName = "UD")]
        [Validate]
        public RealEstatesUsingData UsingData { get { return GetPVal<RealEstatesUsingData>(); } set { SetPVal<RealEstatesUsingData>(value); } }


        /// <summary>
        /// Основание пользования
        /// </summary>
        [DisplayingName("Основание пользования")]
        [Validate]
        [ValidateByRuleClass("DateLessThanStateOnDateRule", "ReasonOfUsing.Date")]
        [IfProperty("ReasonOfUsing.DocumentTypeIndex", Condition.NotIn, new int[] { 0 })]
        [XmlElement(ElementName="ROU")]
        public Reason ReasonOfUsing
        {
            // Value goes through GetPVal/SetPVal like other nested records: the first read creates
            // it, so it is null only once null is set; GetBase below does not guard for that.
            get { return GetPVal<Reason>(); }
            set { SetPVal<Reason>(value); }
        }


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
        /// Местонахождение (адрес)
        /// </summary>
        [DisplayingName("Местонахождение (адрес)")]
        [Validate]
        [XmlElement(ElementName = "A")]
        public AddressSystemData Address
        {
            get
            {
                // An address resolved by the model for the current switch wins over the stored
                // one; the stored address is returned only when the model gives null, so setting
                // Address may not change what is read back.
                return Model?.GetRealtyAddressBySwitch(MatchAddressSwitch)
                    ?? GetPVal<AddressSystemData>();
            }
           // Setting always writes the stored value, even when the getter currently returns the
           // model's address instead.
           set { SetPVal<AddressSystemData>(value); } }


        /// <summary>
        /// Площадь
        /// </summary>
        [DisplayingName("Площадь")]
        [Required]
        [XmlElement(ElementName = "AR")]
        public string Area { get; set; }


        /// <summary>
        /// Количество комнат
        /// </summary>
        [DisplayingName("Количество комнат")]
        [XmlElement(ElementName = "R")]
        public string Rooms { get; set; }

        /// <summary>
        /// Вывод вида и сроков пользования
        /// </summary>
        public string GetViewTerms()
        {
            // Throws when UsingData was set to null, since ToString is called on it directly.
            return UsingData.ToString();
        }


        /// <summary>
        /// Вывод основание пользования
        /// </summary>
        public string GetBase()
        {
            return ReasonOfUsing.ToString();
        }


        /// <summary>
        /// Вывод для редактирования
        /// </summary>
        public string GetTitle()
        {
            // Builds "Type (details)" when both parts exist, only the details when Type is empty,
            // or only Type when there are no details.
            var l_String = new System.Text.StringBuilder();
            l_String.Append(Type);
            var l_Details = new System.Text.StringBuilder();
            // With TypeIndex 2 and PropertyTypeIndex 0, the property type is left out and only the
            // room count may show; any other pairing with a non-zero property index shows the
            // property type.
            if (TypeIndex != 2 && PropertyTypeIndex != 0)
                l_Details.Append(PropertyType);
            if (TypeIndex == 2 && PropertyTypeIndex == 0 && !string.IsNullOrEmpty(Rooms))
                l_Details.AppendWith(string.Format("Количество комнат: {0}", Rooms), " ");
            // Brackets are used only when something stands before them, so an empty Type never
            // yields a leading "(".
            if (l_Details.Length > 0 && l_String.Length > 0)
                l_String.AppendWith(string.Format("({0})", l_Details.ToString()), " ");
            else if (l_Details.Length > 0)
                l_String.AppendWith(string.Format("{0}", l_Details.ToString()), " ");
            return l_String.ToString();
        }
        #endregion "Public"
    }
}

using System;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// КлассОписание имущества
	/// </summary>
	[Serializable]
    public class PropertyInformationData : BaseData, IRealtyAddress
	{
	    /// <summary>
	    /// The part of the declaration whose addresses this item may match.
	    /// </summary>
	    [XmlIgnore]
	    public DocPartNumber docPartNumber { get { return DocPartNumber.First; } }

	    private AddressSystemData m_Address;

	    /// <summary>
	    /// Конструктор
	    /// </summary>
	    public PropertyInformationData()
	    {
	        // -1 in both indexes means nothing has been chosen in the list yet.
	        TypeIndex = -1;
	        ViewIndex = -1;
	        // None means the address is this object's own one rather than one taken from elsewhere
	        // in the model.
	        this.MatchAddressSwitch = RealtyAddressMatchTypes.MatchAddressSwitch_None;
	    }

		/// <summary>
		/// Тип имущества
		/// </summary>
		[XmlAttribute(AttributeName = "T")]
		[Required(DisplayAs = "Тип имущества")]
		public string Type { get; set; }

		/// <summary>
		/// сообщение о некорректном значении Type
		/// </summary>
		[XmlIgnore]
		public string Type_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении Type
		/// </summary>
		[XmlIgnore]
		public ErrorType Type_errorType { get; set; }

        /// <summary>
        /// Индекс типа имущества
        /// </summary>
        [XmlAttribute(AttributeName = "TI")]
        public int TypeIndex { get; set; }

		/// <summary>
		/// Вид имущества
		/// </summary>
		[XmlAttribute(AttributeName = "V")]
		[Required(DisplayAs = "Вид имущества")]
		public string View { get; set; }

		/// <summary>
		/// сообщение о некорректном значении View
		/// </summary>
		[XmlIgnore]
		public string View_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении View
		/// </summary>
		[XmlIgnore]
		public ErrorType View_errorType { get; set; }

	    /// <summary>
	    /// Индекс вида имущества
	    /// </summary>
	    [XmlAttribute(AttributeName = "VI")]
	    public int ViewIndex { get; set; }

		/// <summary>
		/// Количество комнат
		/// </summary>
		[XmlElement(ElementName = "R")]
        [DisplayingName("Количество комнат")]
		public string Rooms { get; set; }

		/// <summary>
		/// Адрес выбраный из Должности весит
		/// </summary>
        [XmlElement(ElementName = "MAT")]
        public int MatchAddressType
	    {
	        get
	        {
	            // Stored as a plain int in the MAT element; the enum is exposed separately and
	            // excluded from XML.
	            return (int)MatchAddressSwitch; 
	        }
            set
            {
                // The cast does not check the range, so an unknown number from the XML is kept as
                // an undefined enum value.
                MatchAddressSwitch = (RealtyAddressMatchTypes) value;
            }
	    }

	    /// <summary>
	    /// Адрес выбраный из Должности весит
	    /// </summary>
        [XmlIgnore]
        public RealtyAddressMatchTypes MatchAddressSwitch { get; set; }

		/// <summary>
		/// Адрес
		/// </summary>
		[XmlElement(ElementName = "A")]
        public AddressSystemData Address
        {
            // A linked address returned by the model takes priority; the own stored address is
            // used only when that lookup gives null.
            get { return Model?.GetRealtyAddressBySwitch(MatchAddressSwitch) ?? GetPVal<AddressSystemData>(); }
            set { SetPVal(value); }
        }

		/// <summary>
		/// сообщение о некорректном значении Address
		/// </summary>
		[XmlIgnore]
		public string Address_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении Address
		/// </summary>
		[XmlIgnore]
		public ErrorType Address_errorType { get; set; }

		/// <summary>
		/// Площадь
		/// </summary>
		[XmlAttribute(AttributeName = "AR")]
		public string Area { get; set; }
	}
}

using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// КлассСведения об объекте недвижимости или земельном участке
	/// </summary>
	[Serializable]
    public class RealEstateItemData : BaseData, IRealtyAddress 
	{
	    /// <summary>
	    /// The part of the declaration whose addresses this item may match.
	    /// </summary>
	    [XmlIgnore]
	    public DocPartNumber docPartNumber { get { return DocPartNumber.None; } }

        private TypePropertyData m_PropertyType;
	    private AddressSystemData m_Address;
	    private Reason m_PurchaseReason;
	    private SourceOfFundsListData m_SourceFunds;

	    /// <summary>
	    /// Конструктор
	    /// </summary>
	    public RealEstateItemData()
	    {
	        ProcessionTypeIndex = -1;
            // INVALID stands for an unknown class; CheckRequiredFieldAddress then enables no
            // address fields.
            Class = REIItemCls.INVALID;
	        // The object starts with its own address rather than a linked one.
	        this.MatchAddressSwitch = RealtyAddressMatchTypes.MatchAddressSwitch_None;
	    }

        /// <summary>
        /// Класс объекта
        /// </summary>
        [XmlAttribute(AttributeName = "CL")]
        public REIItemCls Class { get; set; }


		/// <summary>
		/// Вид имущества
		/// </summary>
		[XmlAttribute(AttributeName = "PT")]
		[Required(DisplayAs = "Вид имущества")]
		public string ProcessionType { get; set; }

		/// <summary>
		/// сообщение о некорректном значении ProcessionType
		/// </summary>
		[XmlIgnore]
		public string ProcessionType_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении ProcessionType
		/// </summary>
		[XmlIgnore]
		public ErrorType ProcessionType_errorType { get; set; }

        /// <summary>
        /// Индекс типа имущества
        /// </summary>
        [XmlAttribute(AttributeName = "PTI")]
        public int ProcessionTypeIndex { get; set; }

        /// <summary>
        /// Тип имущества
        /// </summary>
        [XmlElement(ElementName = "PRT")]
        [Validation.Validate]
        public TypePropertyData PropertyType
        {
            get { return GetPVal<TypePropertyData>(); }
            set { SetPVal(value); }
        }

		/// <summary>
		/// сообщение о некорректном значении PropertyType
		/// </summary>
		[XmlIgnore]
		public string PropertyType_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении PropertyType
		/// </summary>
		[XmlIgnore]
		public ErrorType PropertyType_errorType { get; set; }

        /// <summary>
        /// Адрес выбраный из Должности весит
        /// </summary>
        [XmlIgnore]
        public RealtyAddressMatchTypes MatchAddressSwitch { get; set; }

        /// <summary>
        /// Адрес выбраный из Должности весит
        /// </summary>
        [XmlElement(ElementName = "MAT")]
        public int MatchAddressType
        {
            get
            {
                // Stored as an int in MAT; the cast in the setter does not check that the value is
                // a defined enum member.
                return (int)MatchAddressSwitch;
            }
            set
            {
                MatchAddressSwitch = (RealtyAddressMatchTypes)value;
            }
        }

		/// <summary>
		/// Местонахождение (адрес)
		/// </summary>
        [XmlElement(ElementName = "A")]
        [Validation.Validate(DisplayAs = "Местонахождение (адрес)")]
        public AddressSystemData Address
        {
            // A linked address from the model takes priority over the stored one.
            get { return Model?.GetRealtyAddressBySwitch(MatchAddressSwitch) ?? GetPVal<AddressSystemData>(); }
            set { SetPVal(value); 
                // Runs after every assignment, including during deserialization, so Class has to
                // be set before Address for the right flags to be enabled.
                this.CheckRequiredFieldAddress();
            }
        }

        /// <summary>
        /// Проверить обязательность заполнения полей адреса
        /// </summary>
        private void CheckRequiredFieldAddress()
        {
             // Reads the stored address and never the linked one. The comparison ignores case and
             // only applies to "россия".
             m_Address = GetPVal<AddressSystemData>("Address");
             if (!string.IsNullOrWhiteSpace(m_Address.Country) && m_Address.Country.ToLower() == "россия")
             {
                 // For Russian addresses each class turns on extra address fields: land plot
                 // number, house, house and apartment, or object number. The flags are only ever
                 // turned on here, never off.
                 if (this.Class == REIItemCls.AreaOfLand)
                 {
                     m_Address.IsAreaNumberEnabled = true;
                 }

                 if (this.Class == REIItemCls.HouseOfCapitalConstruction)
                 {
                     m_Address.IsHouseNumberEnabled = true;
                 }

                 if (this.Class == REIItemCls.Apartment ||
                     this.Class == REIItemCls.Garage)
                 {
                     m_Address.IsHouseNumberEnabled = true;
                     m_Address.IsApartmentEnabled = true;
                 }

                 if (this.Class == REIItemCls.RecreationalHouse)
                 {
                     m_Address.IsObjectNumberEnabled = true;
                 }
             }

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
        [Required(DisplayAs = "Площадь (м2)")]
        public string Area { get; set; }

		/// <summary>
		/// сообщение о некорректном значении Area
		/// </summary>
		[XmlIgnore]
		public string Area_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении Area
		/// </summary>
		[XmlIgnore]
		public ErrorType Area_errorType { get; set; }

		/// <summary>
		/// Основание приобретения
		/// </summary>
		[XmlElement(ElementName = "PR")]
        [ValidateByRuleClassIfProperty("PurchaseReason.IsBasePurchase", Condition.Equal, true, "DateLessThanStateOnDateRule", "PurchaseReason.Date")]
        [Validation.Validate(DisplayAs = "Основание приобретения")]
        [ValidateByRuleClass("DateLessThanStateOnDateRule", "PurchaseReason.ReasonsCollection.Items.Date")]
        [ValidateByRuleClass("DateLessThanStateOnDateRule", "PurchaseReason.CertificateOfRegistrations.Items.DateRegNum")]
        public Reason PurchaseReason
		{
		    get { return GetPVal<Reason>(); }
		    set
		    {
                SetPVal(value);
		    }
		}

		/// <summary>
		/// сообщение о некорректном значении PurchaseReason
		/// </summary>
		[XmlIgnore]
		public string PurchaseReason_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении PurchaseReason
		/// </summary>
		[XmlIgnore]
		public ErrorType PurchaseReason_errorType { get; set; }

		/// <summary>
		/// Источники средств
		/// </summary>
		[XmlElement(ElementName = "SF")]
        [IfProperty("Address.Country",Condition.NotEqual,"Россия")]
        [Validation.Validate]
        public SourceOfFundsListData SourceFunds
		{
		    get { return GetPVal<SourceOfFundsListData>(); }
		    set { SetPVal(value); }
		}

		/// <summary>
		/// сообщение о некорректном значении SourceFunds
		/// </summary>
		[XmlIgnore]
		public string SourceFunds_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении SourceFunds
		/// </summary>
		[XmlIgnore]
		public ErrorType SourceFunds_errorType { get; set; }

		/// <summary>
		/// Количество комнат
		/// </summary>
        [XmlAttribute(AttributeName="R")]
        [DisplayingName("Количество комнат")]
        public string RoomsCount { get; set; }

        /// <summary>
        /// The document of acquisition, as the pages compare expenses with property.
        /// </summary>
        public BaseAcquisition GetBaseAcquisitionObj()
        {
            return PurchaseReason.GetBaseAcquisitionObj();
        }

        /// <summary>
        /// Получим контракт на приобретение объекта
        /// </summary>
        /// <returns>Контракт</returns>
        public string GetContract()
        {
            StringBuilder str = new StringBuilder();

            
            // PurchaseReason is added through its ToString; a null value appends nothing.
            str.Append(PurchaseReason);

            // Sources of funds are only listed for addresses outside Russia; an address without a
            // country counts as outside.
            if (Address.Country?.ToLower() != "россия")
            {
                if (SourceFunds != null)
                {
                    str.AppendWith(SourceFunds.ToString(), ". ");
                }
            }

            return str.ToString();
        }

        /// <summary>
        /// Получить характеристику объекта
        /// </summary>
        /// <param name="ACls">Класс объетка</param>
        /// <returns>характеристику объекта</returns>
        public string GetCol1Str(REIItemCls ACls)
        {
            StringBuilder str = new StringBuilder();
            str.Append(ProcessionType);
            if (ACls == REIItemCls.Apartment)
            {
                // The room count is only added for an apartment whose type index is 0.
                if (ProcessionTypeIndex == 0)
                {
                    str.AppendWith(RoomsCount, ", количество комнат ");
                }
            }

            return str.ToString();
        }

        /// <summary>
        /// Получить предмет обязательства
        /// </summary>
        /// <returns>Предмет обязательства</returns>
        public string GetTOP()
        {
            // Throws if PropertyType is null.
            return PropertyType.ToString();
        }
	}
}

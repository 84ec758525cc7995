using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
	/// <summary>
	/// КлассИнформация об организации
	/// </summary>
	[Serializable]
	public class OrganizationData : BaseData
	{
	    private AddressSystemData m_Address;

	    /// <summary>
	    /// Конструктор
	    /// </summary>
	    public OrganizationData()
	    {
	        // -1 marks "nothing chosen in the list" for both index fields, since 0 is a real list
	        // position.
	        OrganizationFormIndex = -1;
	        CompanyIndex = -1;
            // The Address getter is called while the object is being built, so GetPVal has to
            // return a usable address before any setter runs.
            Address.IsHouseNumberEnabled = true;
	    }

		/// <summary>
		/// Организационно-правовая форма
		/// </summary>
		[XmlAttribute(AttributeName = "OF")]
		[DisplayingName("Организационно-правовая форма")]
        [Required]
		public string OrganizationForm { get; set; }

		/// <summary>
		/// сообщение о некорректном значении OrganizationForm
		/// </summary>
		[XmlIgnore]
		public string OrganizationForm_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении OrganizationForm
		/// </summary>
		[XmlIgnore]
		public ErrorType OrganizationForm_errorType { get; set; }

        /// <summary>
        /// Индекс Организационно-правовой формы
        /// </summary>
        [XmlAttribute(AttributeName = "OFI")]
        public int OrganizationFormIndex { get; set; }

		/// <summary>
		/// Компания
		/// </summary>
		[DisplayingName("Наименование организации")]
        [XmlAttribute(AttributeName = "C")]
        [Required]
		public string Company { get; set; }

		/// <summary>
		/// сообщение о некорректном значении Company
		/// </summary>
		[XmlIgnore]
		public string Company_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении Company
		/// </summary>
		[XmlIgnore]
		public ErrorType Company_errorType { get; set; }

        /// <summary>
        /// Индекс компании
        /// </summary>
        [XmlAttribute(AttributeName = "CI")]
        public int CompanyIndex { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
	    [DisplayingName("Адрес")]
        [Validation.Validate]
	    [XmlElement(ElementName = "A")]
        public AddressSystemData Address
        {
            get { return GetPVal<AddressSystemData>(); }
            set
            {
                SetPVal(value);
                // The house-number flag is set again after every assignment, including XML
                // deserialization and Clone, because the new address object may not have it.
                Address.IsHouseNumberEnabled = true;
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
        /// Клонировать данные
        /// </summary>
        /// <returns>Данные</returns>
        public OrganizationData Clone()
        {
            // Copies the strings and indexes, and Address is cloned so the copy does not share the
            // address with this object.
            return new OrganizationData
                       {
                           OrganizationForm = OrganizationForm,
                           OrganizationFormIndex = OrganizationFormIndex,
                           Company = Company,
                           CompanyIndex = CompanyIndex,
                           Address = Address.Clone()
                       };
        }

        /// <summary>
        /// Представление объекта
        /// </summary>
        /// <returns>Представление объекта</returns>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            // The legal form comes before the name, separated by a space, for example form "ООО"
            // and company "Ромашка" give "ООО Ромашка".
            if (!string.IsNullOrEmpty(OrganizationForm))
            {
                str.Append(OrganizationForm);
            }

            if (!string.IsNullOrEmpty(Company))
            {
                str.AppendWith(Company, " ");
            }

            return str.ToString();
        }
	}
}

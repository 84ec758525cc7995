using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{   
	/// <summary>
	/// КлассСвидетельства о рождении
	/// </summary>
	[Serializable]
	public class CertificateOfBirth : BaseData
	{
        /// <summary>
        /// Серия и номер
        /// </summary>
	    private CertificateOfBirthSerie m_SN;

        /// <summary>
        /// Другой формат документа подтверждающий рождение
        /// </summary>
	    private OtherFormatCertificateOfBirth m_OtherFormat;

	    /// <summary>
	    /// Использовать ли другой формат документа
	    /// </summary>
	    [XmlIgnore]
	    public bool IsOtherFormat
	    {
	        // Null-safe: a missing OF element counts the same as an explicit Use of false, so the
	        // series, date and issuing authority are validated.
	        get { return OtherFormat != null && OtherFormat.Use; }
	    }
        /// <summary>
        /// Серия и номер
        /// </summary>
        [IfProperty("IsOtherFormat", Condition.Equal, false)]
        [Validation.Validate]
        [DisplayingName("Серия и номер")]
        public CertificateOfBirthSerie SN
		{
		    // Value storage is left to GetPVal/SetPVal in BaseData; the m_SN field is not read or
		    // written anywhere in this class.
		    get { return GetPVal<CertificateOfBirthSerie>(); }
		    set { SetPVal(value); }
		}

		/// <summary>
		/// сообщение о некорректном значении SN
		/// </summary>
		[XmlIgnore]
		public string SN_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении SN
		/// </summary>
		[XmlIgnore]
		public ErrorType SN_errorType { get; set; }

        /// <summary>
        /// Дата выдачи сервидетельства о рождении
        /// </summary>
        [DisplayingName("Дата выдачи свидетельства о рождении")]
        [IfProperty("IsOtherFormat", Condition.Equal, false)]
	    [XmlIgnore]
        [ValidateByRuleClass("PassportInfoRule","Date")]
        [ValidateByRuleClass("DateLessThan1900YearToRule", "Date")]
	    [Required]
        public DateTime? Date { get; set; }

		/// <summary>
		/// сообщение о некорректном значении Date
		/// </summary>
		[XmlIgnore]
		public string Date_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении Date
		/// </summary>
		[XmlIgnore]
		public ErrorType Date_errorType { get; set; }

		/// <summary>
		/// Дата выдачи
		/// </summary>
		[XmlAttribute(AttributeName = "D")]
		public string DateString
		{
			get
			{
                // An unset date is written as an empty D attribute rather than omitted, and the
                // setter below turns that back into no change.
                return Date != null ? Date.Value.ToString(DateTimeFormatToString) : string.Empty;
			}
            set
            {
                DateTime d;
                // A value that does not parse leaves Date as it was, so an empty or garbled D
                // attribute keeps the previous value rather than clearing it.
                if (DateTime.TryParse(value, out d))
                {
                    Date = d;
                }
            }
		}

        /// <summary>
        /// Орган, выдавший документ
        /// </summary>
        [XmlAttribute(AttributeName = "IA")]
        [Required]
        [IfProperty("IsOtherFormat", Condition.Equal, false)]
        [DisplayingName("Орган, выдавший документ")]
        public string IssuingAuthority { get; set; }

        /// <summary>
        /// сообщение о некорректном значении IssuingAuthority
        /// </summary>
        [XmlIgnore]
        public string IssuingAuthority_errorMessage { get; set; }

        /// <summary>
        /// тип сообщения о некорректном значении IssuingAuthority
        /// </summary>
        [XmlIgnore]
        public ErrorType IssuingAuthority_errorType { get; set; }

        /// <summary>
        /// Другой формат документа подтверждающий рождение
        /// </summary>
	    [XmlElement(ElementName = "OF")]
        [Validation.Validate]
        public OtherFormatCertificateOfBirth OtherFormat
	    {
	        get { return GetPVal<OtherFormatCertificateOfBirth>(); }
            set { SetPVal(value); }
	    }

		/// <summary>
		/// сообщение о некорректном значении OtherFormat
		/// </summary>
		[XmlIgnore]
		public string OtherFormat_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении OtherFormat
		/// </summary>
		[XmlIgnore]
		public ErrorType OtherFormat_errorType { get; set; }

	    /// <summary>
	    /// Представление объекта
	    /// </summary>
	    /// <returns>Представление объекта</returns>
	    public override string ToString()
	    {
	        StringBuilder str = new StringBuilder();
	        

            // When the other format is in use, only its free-text description is shown and the
            // series, date and authority are ignored.
            if (IsOtherFormat)
            {
                str.AppendWith(OtherFormat.CertificateOfBirth, ". ");
	        }
	        else
	        {
                // SN is dereferenced without a null check, so this branch needs GetPVal to have
                // returned an object.
                str.AppendWith(SN.ToString(), ", ");

	            if (!string.IsNullOrEmpty(DateString))
	            {
	                // DateString is empty when Date is null, so the issue date is only added when
	                // it is set.
	                str.AppendFormat(", выдан {0} г.", DateString);
	            }

                str.AppendWith(IssuingAuthority,", ");
	        }

	        // The prefix is only added when something was appended, so an empty certificate gives
	        // an empty string.
	        if (str.Length > 0)
	        {
                return string.Format("свидетельство о рождении: {0}",str.ToString());
	        }

	        return str.ToString();
	    }
	}

    /// <summary>
    /// Класс серии свиедетельства о рождении
    /// </summary>
    [Serializable]
    public class CertificateOfBirthSerie : PassportSerie
    {}

    /// <summary>
    /// Другой формат документа подтверждающий рождение
    /// </summary>
    [Serializable]
    public class OtherFormatCertificateOfBirth : BaseData
    {
        /// <summary>
        /// Использовать  ли
        /// </summary>
        [XmlAttribute(AttributeName = "U")]
        public bool Use { get; set; }

        /// <summary>
        /// Свидетельство о рождении
        /// </summary>
        [XmlAttribute(AttributeName = "COB")]
        [RequiredIfProperty("Use", Condition.Equal, true, DisplayAs = "Другой формат свидетельства о рождении")]
        public string CertificateOfBirth { get; set; }

		/// <summary>
		/// сообщение о некорректном значении CertificateOfBirth
		/// </summary>
		[XmlIgnore]
		public string CertificateOfBirth_errorMessage { get; set; }

		/// <summary>
		/// тип сообщения о некорректном значении CertificateOfBirth
		/// </summary>
		[XmlIgnore]
		public ErrorType CertificateOfBirth_errorType { get; set; }
    }
}

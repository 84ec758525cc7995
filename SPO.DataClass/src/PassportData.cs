/*
 * Holds identity-document details in one of three forms: an ordinary passport (SN, issue date,
 * issuing authority), a passport of another format in AnotherFormat, or a birth certificate.
 * IsCertificateOfBirth and AnotherFormat.Use choose the form, and the IfProperty conditions on
 * each member follow that choice; HasPrevious plays the same part for PreviousPassport. Nested
 * objects are kept through the inherited GetPVal and SetPVal, while Date reaches the XML only as
 * the text DateString. ToString reads the same flags to pick which fields to print.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    [Serializable]
    public class PassportData : BaseData
    {
        /// <summary>
        /// конструктор класса PassportData
        /// </summary>
        public PassportData()
        {
            // A new passport starts as an ordinary one. XmlSerializer runs this constructor before
            // it reads the attributes, so a missing ICOB attribute leaves the flag false.
            IsCertificateOfBirth = false;
        }

         
        [XmlIgnore]
        public bool IsAnotherFormatOrIsCertificateOfBirth
        {
            // && binds before ||, so this is true when IsCertificateOfBirth is set or when an
            // AnotherFormat exists with Use set. A null AnotherFormat without a birth certificate
            // gives false, and SN, Date and IssuingAuthority are conditioned on this value.
            get { return IsCertificateOfBirth || AnotherFormat != null && AnotherFormat.Use; }
        }

        /// <summary>
        /// серия и номер паспорта
        /// </summary>
        private PassportSerie m_SN;
        [Validate]
        [DisplayingName("Серия и номер")]
        [ValidateByRuleClass("PassportSNRule", "SN")]
        [IfProperty("IsAnotherFormatOrIsCertificateOfBirth", Condition.Or, false)]
        public PassportSerie SN
        {
            get { return GetPVal<PassportSerie>("SN"); }
            set { SetPVal("SN", value); }
        }
        [XmlIgnore]
        public string SN_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType SN_errorType { get; set; }

        /// <summary>
        /// Date is marked XmlIgnore, so it reaches the XML only through DateString below; null
        /// means no date.
        /// </summary>
        [IfProperty("IsAnotherFormatOrIsCertificateOfBirth", Condition.Or, false)]
        [Required]
        [ValidateByRuleClass("PassportInfoRule", "Date")]
        [XmlIgnore]
        [DisplayingName("Дата выдачи")]
        [ValidateByRuleClass("DateLessThan1900YearToRule", "Date")]
        public DateTime? Date { get; set; }
        [XmlIgnore]
        public string Date_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Date_errorType { get; set; }


        [XmlAttribute(AttributeName = "D")]
        public string DateString 
        { 
            get
            {
                // With no date this writes an empty attribute; otherwise it uses the inherited
                // DateTimeFormatToString format.
                return Date.HasValue ?
                    Date.Value.ToString(DateTimeFormatToString) : "";
            }
            set 
            {
                DateTime date;
                // Text that does not parse, including an empty attribute, leaves Date as it was
                // instead of clearing it.
                if (DateTime.TryParse(value, out date))
                {
                    Date = date;
                }
            }
        }

        [DisplayingName("Орган, выдавший документ")]
        [IfProperty("IsAnotherFormatOrIsCertificateOfBirth", Condition.Or, false)]
        [Required]
        [XmlAttribute(AttributeName = "IA")]
        public string IssuingAuthority { get; set; }
        [XmlIgnore]
        public string IssuingAuthority_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType IssuingAuthority_errorType { get; set; }


        /// <summary>
        /// паспорт иного образца
        /// </summary>
        private OtherFormatPassportData m_AnotherFormat;
        [XmlElement(ElementName = "AF")]
        [IfProperty("IsCertificateOfBirth", Condition.Or, false)]
        [Validate]
        public OtherFormatPassportData AnotherFormat
        {
            get { return GetPVal<OtherFormatPassportData>("AnotherFormat"); }
            set { SetPVal("AnotherFormat", value); }
        }
        [XmlIgnore]
        public string AnotherFormat_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType AnotherFormat_errorType { get; set; }


        /// <summary>
        /// наличие предыдущего паспорта
        /// </summary>
        [XmlAttribute(AttributeName = "HP")]
        public bool HasPrevious { get; set; }

        private PreviousPassportData m_PreviousPassport;
        [XmlElement(ElementName = "PP")]
        [IfProperty("HasPrevious", Condition.Or, true)]
        [DisplayingName("Сведения о ранее выданном паспорте")]
        [Validate]
        public PreviousPassportData PreviousPassport
        {
            get 
            {
                
                return Parent is PassportData ? m_PreviousPassport : GetPVal<PreviousPassportData>("PreviousPassport"); 
            }
            set { SetPVal("PreviousPassport", value); }
        }
        [XmlIgnore]
        public string PreviousPassport_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType PreviousPassport_errorType { get; set; }     

        /// <summary>
        /// является ли паспорт свидедетельством о рождении
        /// </summary>
        [XmlAttribute(AttributeName = "ICOB")]
        public bool IsCertificateOfBirth { get; set; }

        private CertificateOfBirth m_CertificateOfBirth;
        [Validate]
        [DisplayingName("Свидетельство о рождении")]
        [IfProperty("IsCertificateOfBirth", Condition.Or, true)]
        [XmlElement(ElementName = "COB")]
        public CertificateOfBirth CertificateOfBirth 
        {
            get { return GetPVal<CertificateOfBirth>("CertificateOfBirth");  }
            set { SetPVal("CertificateOfBirth", value); }
        }
        [XmlIgnore]
        public string CertificateOfBirth_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType CertificateOfBirth_errorType { get; set; }


        #region Methods

        public override string ToString()
        {
            var result = new StringBuilder();
            // The birth-certificate check comes first and returns the certificate's own text,
            // without the "паспорт: " prefix.
            if (IsAnotherFormatOrIsCertificateOfBirth)
            {
                if (IsCertificateOfBirth)
                {
                    return CertificateOfBirth.ToString();
                }

                result.Append(AnotherFormat.Passport);
            }
            else
            {
                result.AppendWith(SN.ToString(), ", ");

                // The issue date is added only when GetDate returns text, so a null Date leaves
                // out the ", выдан ... г." fragment between the number and the issuing authority.
                if (!string.IsNullOrEmpty(GetDate()))
                {
                    result.AppendFormat(", выдан {0} г.", GetDate());
                }
                    
                result.AppendWith(IssuingAuthority, ", ");
            }

            // The "паспорт: " prefix is added only when something was appended, so an empty
            // passport prints as an empty string.
            return result.Length > 0 ? string.Format("паспорт: {0}", result.ToString()) : result.ToString();
            
        }

        #endregion

        public static string Desc { get { return "Паспортные данные"; } }


        /// <summary>
        /// Formats Date the same way as the DateString getter and returns an empty string when Date
        /// is null.
        /// </summary>
        public string GetDate()
        {
            return Date.HasValue ?
                Date.Value.ToString(DateTimeFormatToString) : "";
        }
    }
}

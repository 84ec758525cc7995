/*
 * Holds one basis of a document in three optional parts, each switched on by a flag. A document
 * description (type, number, date, place) belongs to IsBasePurchase, certificates of registration
 * to IsSetRegNum, and nested reasons to IsReasonCollection. The same flags decide which parts are
 * validated and which parts ToString writes, while Clone copies every part whatever the flags are.
 * Date travels in XML as the text attribute D through DateString. DateRegNum, SerRegNum and RegNum
 * read and write the first certificate in the list.
 */
using System;
using System.Linq;
using System.Text;
using SPO.Validation;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SPO.DataClass
{
    /// <summary>
    /// Основание у документов основания и документов о переходе
    /// права собственности основание у документов основания и документов о переходе права собственности
    /// </summary>
    [Serializable]
    public class Reason : BaseData
    {
        private bool isSetRegNum;
        private CertificateOfRegistrations m_CertificateOfRegistrations;
        private ReasonsCollection m_ReasonsCollection;

        public Reason()
        {
            DocumentTypeIndex = -1;
            IsReasonCollection = false;
        }

        /// <summary>
        /// Признак случая рождения правоустанавливающего документа
        /// по основаниям в виде документа
        /// </summary>
        [XmlAttribute(AttributeName = "IBP")]
        public bool IsBasePurchase { get; set; }

        /// <summary>
        /// Required only while IsBasePurchase is true. The two properties below are paired with it
        /// by name and are kept out of XML.
        /// </summary>
        [XmlAttribute(AttributeName = "DT")]
        [RequiredIfProperty("IsBasePurchase", Condition.Equal, true, DisplayAs = "Тип документа")]
        public string DocumentType { get; set; }

        [XmlIgnore]
        public string DocumentType_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType DocumentType_errorType { get; set; }

        [XmlAttribute(AttributeName = "DTI")]
        public int DocumentTypeIndex { get; set; }

        /// <summary>
        /// Kept out of XML and saved through DateString. While IsBasePurchase is true it is
        /// required and is also checked by the rule class DateLessThan1900YearToRule.
        /// </summary>
        [XmlIgnore]
        [DisplayingName("Дата")]
        [RequiredIfProperty("IsBasePurchase", Condition.Equal, true)]
        [ValidateByRuleClassIfProperty("IsBasePurchase", Condition.Equal, true, "DateLessThan1900YearToRule", "Date")]
        public DateTime? Date { get; set; }

        [XmlIgnore]
        public string Date_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType Date_errorType { get; set; }

        [XmlAttribute("D")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DateString
        {
            get
            {
                // A null Date gives a null string, so the D attribute is left out of the XML.
                if (Date == null)
                    return null;
                else
                    return Date.Value.ToString(DateTimeFormatToString);
            }
            set
            {
                DateTime _value;
                // Parsing uses the current culture. Text that fails to parse, null included,
                // leaves Date as it was instead of clearing it.
                if (DateTime.TryParse(value, out _value))
                    Date = _value;
            }
        }

        [XmlAttribute(AttributeName = "N")]
        [RequiredIfProperty("IsBasePurchase", Condition.Equal, true, DisplayAs = "Номер")]
        public string Number { get; set; }

        [XmlIgnore]
        public string Number_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType Number_errorType { get; set; }

        [XmlAttribute(AttributeName = "P")]
        public string Place { get; set; }

        [XmlAttribute(AttributeName = "ISRN")]
        public bool IsSetRegNum
        {
            get { return isSetRegNum; }
            set { isSetRegNum = value; }
        }

        /// <summary>
        /// Certificates are validated only while IsSetRegNum is true.
        /// </summary>
        [ValidateIfProperty("IsSetRegNum", Condition.Equal, true)]
        [XmlElement(ElementName = "COR")]
        [DisplayingName("Свидетельства о государственной регистрации права")]
        public CertificateOfRegistrations CertificateOfRegistrations
        {
            get { return GetPVal<CertificateOfRegistrations>("CertificateOfRegistrations"); }
            set { SetPVal<CertificateOfRegistrations>("CertificateOfRegistrations", value); }
        }

        [XmlIgnore]
        public string CertificateOfRegistrations_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType CertificateOfRegistrations_errorType { get; set; }

        [XmlAttribute(AttributeName = "IRC")]
        public bool IsReasonCollection { get; set; }

        /// <summary>
        /// Nested reasons are validated only while IsReasonCollection is true.
        /// </summary>
        [ValidateIfProperty("IsReasonCollection", Condition.Equal, true)]
        [XmlElement(ElementName = "RC")]
        public ReasonsCollection ReasonsCollection
        {
            get { return GetPVal<ReasonsCollection>("ReasonsCollection"); }
            set { SetPVal<ReasonsCollection>("ReasonsCollection", value); }
        }

        [XmlIgnore]
        public string ReasonsCollection_errorMessage { get; set; }

        [XmlIgnore]
        public ErrorType ReasonsCollection_errorType { get; set; }

        /// <summary>
        /// The first certificate of registration, as the item windows edit it; a value set where
        /// there is none yet adds one.
        /// </summary>
        [XmlIgnore]
        public DateTime? DateRegNum
        {
            // Reading gives null when there are no certificates, but writing goes through
            // FirstCertificate and so may add one.
            get { return CertificateOfRegistrations.Items.FirstOrDefault()?.DateRegNum; }
            set { FirstCertificate.DateRegNum = value; }
        }

        [XmlIgnore]
        public string SerRegNum
        {
            get { return CertificateOfRegistrations.Items.FirstOrDefault()?.SerRegNum; }
            set { FirstCertificate.SerRegNum = value; }
        }

        [XmlIgnore]
        public string RegNum
        {
            get { return CertificateOfRegistrations.Items.FirstOrDefault()?.RegNum; }
            set { FirstCertificate.RegNum = value; }
        }

        private CertificateOfRegistrationItem FirstCertificate
        {
            get
            {
                // Reading this property can change the list, because an empty certificate is added
                // first when there are no items. For example, setting RegNum to "12" on an empty
                // list leaves one certificate whose RegNum is "12". Even setting null adds that
                // item.
                if (CertificateOfRegistrations.Items.Count == 0)
                    CertificateOfRegistrations.Items.Add(new CertificateOfRegistrationItem());
                return CertificateOfRegistrations.Items[0];
            }
        }

        /// <summary>
        /// The document of acquisition, as the pages compare expenses with property.
        /// </summary>
        public BaseAcquisition GetBaseAcquisitionObj()
        {
            // Date is passed as the formatted DateString text, which is null when there is no
            // date.
            return new BaseAcquisition { TypeOfDocument = DocumentType, Date = DateString, Number = Number };
        }

        public Reason Clone()
        {
            // Nested parts go through their own Clone methods. Parent and the error properties are
            // not set on the copy.
            return new Reason
            {
                IsBasePurchase = IsBasePurchase,
                DocumentType = DocumentType,
                DocumentTypeIndex = DocumentTypeIndex,
                Date = Date,
                Number = Number,
                Place = Place,
                IsSetRegNum = IsSetRegNum,
                CertificateOfRegistrations = CertificateOfRegistrations.Clone(),
                IsReasonCollection = IsReasonCollection,
                ReasonsCollection = ReasonsCollection.Clone()
            };
        }

        /// <summary>
        /// Выгрузка в строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            string _CertificateOfRegistrations = CertificateOfRegistrations.ToString();
            string _ReasonsCollection = ReasonsCollection.ToString();
            // The emptiness test looks at every part regardless of flags, while each part below is
            // written only when its flag is set. So a Reason with Number filled but IsBasePurchase
            // false passes the test and still returns an empty string.
            if (!(
                string.IsNullOrEmpty(_CertificateOfRegistrations)
                && string.IsNullOrEmpty(DocumentType)
                && string.IsNullOrEmpty(Number)
                && Date == null
                && string.IsNullOrEmpty(Place)
                && string.IsNullOrEmpty(_ReasonsCollection)
                ))
            {
                // Parts are written in this order: certificates, then the document's type, number,
                // date and place, then the nested reasons.
                if (IsSetRegNum)
                    str.AppendWith(_CertificateOfRegistrations, ". ");

                if (IsBasePurchase)
                {
                    if (!string.IsNullOrEmpty(DocumentType))
                        str.AppendWith(DocumentType, ". ");

                    if (!string.IsNullOrEmpty(Number))
                        str.AppendWith(string.Format("№ {0}", Number), " ");

                    if (Date != null)
                        str.AppendWith(DateString, " от ");

                    if (!string.IsNullOrEmpty(Place))
                        str.AppendWith(string.Format("Составлен: {0}", Place), ". ");
                }

                if (IsReasonCollection)
                    str.AppendWith(_ReasonsCollection, ". ");
            }
            return str.ToString();
        }
    }
}

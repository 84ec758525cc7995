using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Свидетельства о государственной регистрации права, written as element "IS" with one "I"
    /// element per certificate.
    /// </summary>
    [Serializable]
    public class CertificateOfRegistrations : BaseData
    {
        [XmlArray(ElementName = "IS")]
        [Validate]
        [XmlArrayItem("I")]
        public BaseDataObservableCollection<CertificateOfRegistrationItem> Items
        {
            get { return GetPVal<BaseDataObservableCollection<CertificateOfRegistrationItem>>("Items"); }
            set { SetPVal("Items", value); }
        }
        [XmlIgnore]
        public string Items_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Items_errorType { get; set; }

        /// <summary>
        /// Deep copy: each certificate is cloned.
        /// </summary>
        public CertificateOfRegistrations Clone()
        {
            CertificateOfRegistrations clone = new CertificateOfRegistrations();
            foreach (var item in Items)
            {
                clone.Items.Add(item.Clone());
            }
            return clone;
        }

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            foreach (var item in Items)
            {
                str.AppendWith(item.ToString(), "; ");
            }
            return str.ToString();
        }
    }

    /// <summary>
    /// Свидетельство о государственной регистрации права
    /// </summary>
    [Serializable]
    public class CertificateOfRegistrationItem : BaseData
    {
        /// <summary>
        /// Серия свидетельства
        /// </summary>
        [DisplayingName("Серия")]
        [XmlAttribute(AttributeName = "S")]
        public string SerRegNum { get; set; }
        [XmlIgnore]
        public string SerRegNum_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType SerRegNum_errorType { get; set; }

        /// <summary>
        /// Номер свидетельства
        /// </summary>
        [DisplayingName("Номер")]
        [XmlAttribute(AttributeName = "N")]
        [Required]
        public string RegNum { get; set; }
        [XmlIgnore]
        public string RegNum_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType RegNum_errorType { get; set; }

        /// <summary>
        /// Доля
        /// </summary>
        [DisplayingName("Доля")]
        [XmlAttribute(AttributeName = "SH")]
        public string ShareRegNum { get; set; }
        [XmlIgnore]
        public string ShareRegNum_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType ShareRegNum_errorType { get; set; }

        /// <summary>
        /// Дата выдачи свидетельства
        /// </summary>
        [DisplayingName("Дата")]
        [XmlIgnore]
        [Required]
        [ValidateByRuleClass("DateLessThan1900YearToRule", "DateRegNum")]
        public DateTime? DateRegNum { get; set; }
        [XmlIgnore]
        public string DateRegNum_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType DateRegNum_errorType { get; set; }

        /// <summary>
        /// Text form of DateRegNum in the file; text that does not parse leaves the date as it is.
        /// </summary>
        [XmlAttribute("D")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DateRegNumString
        {
            get { return DateRegNum.HasValue ? DateRegNum.Value.ToString(DateTimeFormatToString) : null; }
            set
            {
                DateTime dt;
                if (DateTime.TryParse(value, out dt))
                    DateRegNum = dt;
            }
        }

        public CertificateOfRegistrationItem Clone()
        {
            return new CertificateOfRegistrationItem
            {
                SerRegNum = SerRegNum,
                RegNum = RegNum,
                ShareRegNum = ShareRegNum,
                DateRegNum = DateRegNum
            };
        }

        /// <summary>
        /// Empty parts are left out.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(SerRegNum))
                sb.AppendWith(string.Format("серия {0}", SerRegNum), " ");
            if (!string.IsNullOrEmpty(RegNum))
                sb.AppendWith(string.Format("№ {0}", RegNum), " ");
            if (DateRegNum.HasValue)
                sb.AppendWith(DateRegNumString, " от ");
            if (!string.IsNullOrEmpty(ShareRegNum))
                sb.AppendWith(string.Format("доля {0}", ShareRegNum), ", ");
            return sb.ToString();
        }
    }
}

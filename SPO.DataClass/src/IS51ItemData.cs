/*
 * Describes one stake in a commercial organization: the organization, its authorized capital, an
 * ownership form with its index, and either a nominal cost with a count or a share percentage.
 * PropertyTypeIndex 0 makes NominalCost and Count required, and it switches GetSum and
 * GetShareOfThe to the nominal-times-count form. Any other index uses SharePercentage against the
 * authorized capital. An explicit ShareSum overrides the calculation entirely.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Сведения о прошлом и настоящем участии в коммерческих организациях
    /// </summary>
    [Serializable()]
    public class IS51ItemData : BaseData
    {
        /// <summary>
        /// -1 marks both indices as unselected. For PropertyTypeIndex this matters because 0
        /// switches on the nominal-and-count rules.
        /// </summary>
        public IS51ItemData()
        {
            PropertyTypeIndex = -1;
            ReasonIndex = -1;
        }

        /// <summary>
        /// Наименование и организационно-правовая форма
        /// </summary>
        [XmlElement(ElementName = "O")]
        [Validate]
        public OrganizationData Organization
        {
            // Kept in the base class store by name. GetOrgAndForm returns its ToString.
            get { return GetPVal<OrganizationData>("Organization"); }
            set { SetPVal("Organization", value); }
        }
        [XmlIgnore()]
        public string Organization_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType Organization_errorType { get; set; }

        /// <summary>
        /// Уставный капитал
        /// </summary>
        [DisplayingName("Уставный капитал")]
        [ValidateByRuleClassIfProperty("AuthorizedCapital.IsRequiredFirstCurrency", Condition.Equal, true, "DateEqualThanStateOnDateRule", "AuthorizedCapital.Date")]
        [Validate]
        [XmlElement(ElementName = "AC")]
        public CurrencyData AuthorizedCapital
        {
            get { return GetPVal<CurrencyData>("AuthorizedCapital"); }
            set { SetPVal("AuthorizedCapital", value); }
        }
        [XmlIgnore()]
        public string AuthorizedCapital_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType AuthorizedCapital_errorType { get; set; }

        /// <summary>
        /// Форма собственности
        /// </summary>
        [DisplayingName("Форма собственности")]
        [Required]
        [XmlAttribute(AttributeName = "PT")]
        public string PropertyType { get; set; }
        [XmlIgnore()]
        public string PropertyType_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType PropertyType_errorType { get; set; }

        /// <summary>
        /// Index 0 is the only value tested in this class. It requires NominalCost and Count, and
        /// it changes how GetSum and GetShareOfThe compute.
        /// </summary>
        [XmlAttribute(AttributeName = "PTI")]
        public int PropertyTypeIndex { get; set; }

        [DisplayingName("Номинальная стоимость")]
        [RequiredIfProperty("PropertyTypeIndex", Condition.Equal, 0)]
        [XmlAttribute(AttributeName = "NC")]
        public string NominalCost { get; set; }
        [XmlIgnore()]
        public string NominalCost_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType NominalCost_errorType { get; set; }

        [DisplayingName("Количество акций")]
        [RequiredIfProperty("PropertyTypeIndex", Condition.Equal, 0)]
        [XmlAttribute(AttributeName = "C")]
        public string Count { get; set; }
        [XmlIgnore()]
        public string Count_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType Count_errorType { get; set; }

        [DisplayingName("Доля участия %")]
        [Required]
        [XmlAttribute(AttributeName = "SP")]
        public string SharePercentage { get; set; }
        [XmlIgnore()]
        public string SharePercentage_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType SharePercentage_errorType { get; set; }

        /// <summary>
        /// Derived and excluded from XML. It is true only when the text parses and is strictly
        /// above 100, so "100" and unparsable text both give false.
        /// </summary>
        [XmlIgnore()]
        public bool IsSharePercentageMore100
        {
            get
            {
                double _cur_res;
                if (double.TryParse(SharePercentage, out _cur_res) && _cur_res > 100)
                {
                    return true;
                }
                return false;
            }
        }

        
        /// <summary>
        /// Основание участия
        /// </summary>
        [XmlAttribute(AttributeName = "R")]
        public string Reason { get; set; }
        /// <summary>
        /// Основание участия
        /// </summary>
        [XmlAttribute(AttributeName = "RI")]
        public int ReasonIndex { get; set; }

        /// <summary>
        /// Every date on MembershipReason must satisfy the "less than state-on date" rule. Its
        /// ToString follows Reason in GetBasisParticipation.
        /// </summary>
        [DisplayingName("Основание участия")]
        [XmlElement(ElementName = "MR")]
        [Validate]
        [ValidateByRuleClass("DateLessThanStateOnDateRule", "MembershipReason.Date")]
        public Reason MembershipReason
        {
            get { return GetPVal<Reason>("MembershipReason"); }
            set { SetPVal("MembershipReason", value); }
        }
        [XmlIgnore()]
        public string MembershipReason_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType MembershipReason_errorType { get; set; }

        /// <summary>
        /// Возвращает строку с информацией о: Полное найменование юридического лица + Организационно-правовая форма.
        /// </summary>
        public string GetOrgAndForm()
        {
            return Organization.ToString();
        }

        public decimal GetAuthorizedCapital()
        {
            return AuthorizedCapital.GetTotal();
        }

        /// <summary>
        /// Optional override for GetSum. Any non-empty value, even one that does not parse, stops
        /// the derived calculation.
        /// </summary>
        [DisplayingName("Общая сумма")]
        [XmlAttribute(AttributeName = "SS")]
        public string ShareSum { get; set; }
        [XmlIgnore()]
        public string ShareSum_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType ShareSum_errorType { get; set; }
        /// <summary>
        /// Возвращает сумму доли в инвестированном имуществе организации (ShareSum)
        /// </summary>
        public decimal GetSum()
        {
            // An explicit ShareSum wins. Otherwise the sum is derived from the property type, and
            // any failure (for example a decimal overflow) returns 0.
            decimal _sum = new decimal(0);
            try
            {
                if (!String.IsNullOrEmpty(ShareSum))
                {
                    // TryParse sets _sum to 0 on failure, and there is no fallback to the derived
                    // sum.
                    decimal.TryParse(ShareSum, out _sum);
                }
                else
                {
                    decimal _cur_count = new decimal(0);
                    decimal _cur_nominalCost = new decimal(0);
                    if (PropertyTypeIndex == 0)
                    {
                        decimal.TryParse(Count, out _cur_count);
                        decimal.TryParse(NominalCost, out _cur_nominalCost);
                        // Index 0: count × nominal. For example, 10 × 100 = 1000.
                        _sum = _cur_count * _cur_nominalCost;
                    }
                    else
                    {
                        decimal.TryParse(SharePercentage, out _cur_count);
                        // TryParse failure leaves the percentage at 0. For example, 25 / 100 ×
                        // 4000 = 1000.
                        _sum = _cur_count / 100 * GetAuthorizedCapital();
                    }
                }
            }
            catch { }
            return _sum;
        }

        /// <summary>
        /// Основание участия
        /// </summary>
        /// <returns></returns>
        public string GetBasisParticipation()
        {
            StringBuilder _sb = new StringBuilder();
            // The text is Reason, then MembershipReason's text joined with ". ". Whitespace-only
            // parts are left out.
            if (!string.IsNullOrWhiteSpace(Reason))
            {
                _sb.Append(Reason);
            }
            string _str_memRes = MembershipReason.ToString();
            if (!string.IsNullOrWhiteSpace(_str_memRes))
            {
                _sb.AppendWith(_str_memRes, ". ");
            }
            // An empty builder yields string.Empty.
            if (_sb.Length <= 0) return string.Empty;
            return _sb.ToString();
        }

        public string GetShareOfThe()
        {
            double _shar = -1;
            string _strRes = string.Empty;
            // Uses the same widening-precision loop as the securities share in IOEItemData. For
            // example, "0.0004" prints as 0.0004 instead of 0.00. A non-positive or unparsable
            // share leaves the text empty.
            if (!string.IsNullOrEmpty(SharePercentage) && Double.TryParse(SharePercentage, out _shar) && _shar > 0)
            {
                for (int digits = 2; digits <= 17; digits++)
                {
                    _strRes = Math.Round(_shar, digits).ToString("#,##0.00################");
                    double _tmpDouble = 0;
                    if (Double.TryParse(_strRes, out _tmpDouble) && _tmpDouble != 0) break;
                }
            }
            double _nominalCost = -1;
            // Index 0 adds the nominal cost and count in front of the share. Any other index
            // returns just the share with a percent sign.
            if (PropertyTypeIndex == 0)
            {
                if (double.TryParse(NominalCost, out _nominalCost))
                {
                    return string.Format("номинальная стоимость {0:#,##0.00} руб., количество {1} шт., доля {2}%",
                        _nominalCost, Count, _strRes);
                }
                else
                {
                    // A string argument ignores the numeric format, so unparsable nominal text is
                    // inserted exactly as typed.
                    return string.Format("номинальная стоимость {0:#,##0.00} руб., количество {1} шт., доля {2}%",
                        NominalCost, Count, _strRes);
                }
            }

            return string.Format("{0}%", _strRes);
        }
    }
}

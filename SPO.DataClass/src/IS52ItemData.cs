/*
 * Describes one holding of securities: its kind and index, the issuing organization, a nominal
 * amount, a quantity and a total price. GetSum multiplies the parsed quantity by a unit value that
 * Price.CalculateOnIndex chooses. When it is 2 the value is the Amount total; otherwise it is the
 * Price total. The Price property's conditional attribute is keyed to that same value 2.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Сведения о ценных бумагах
    /// </summary>
    [Serializable()]
    public class IS52ItemData : BaseData
    {
        public IS52ItemData()
        {
            // -1 leaves the kind unselected until an index is assigned.
            ViewIndex = -1;
        }

        /// <summary>
        /// Вид ценной бумаги
        /// </summary>
        [DisplayingName("Вид ценной бумаги")]
        [Required]
        [XmlAttribute(AttributeName = "V")]
        public string View { get; set; }
        [XmlIgnore()]
        public string View_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType View_errorType { get; set; }

        [XmlAttribute(AttributeName = "VI")]
        public int ViewIndex { get; set; }

        /// <summary>
        /// Информация о лице выпустившее ценную бумагу
        /// </summary>
        [DisplayingName("Лицо, выпустившее ценную бумагу")]
        [Validate]
        [XmlElement(ElementName = "RS")]
        public OrganizationData ReleasedSecurity
        {
            get { return GetPVal<OrganizationData>("ReleasedSecurity"); }
            set { SetPVal("ReleasedSecurity", value); }
        }
        [XmlIgnore()]
        public string ReleasedSecurity_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType ReleasedSecurity_errorType { get; set; }

        /// <summary>
        /// Номинальная величина обязательства
        /// </summary>
        [DisplayingName("Номинальная величина обязательства")]
        [Validate]
        [ValidateByRuleClassIfProperty("Amount.IsRequiredFirstCurrency", Condition.Equal, true, "DateEqualThanStateOnDateRule", "Amount.Date")]
        [XmlElement(ElementName = "AM")]
        public CurrencyData Amount
        {
            get { return GetPVal<CurrencyData>("Amount"); }
            set { SetPVal("Amount", value); }
        }
        [XmlIgnore()]
        public string Amount_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType Amount_errorType { get; set; }

        /// <summary>
        /// Количество
        /// </summary>
        [DisplayingName("Количество")]
        [Required]
        [XmlAttribute(AttributeName = "T")]
        public string Total { get; set; }
        [XmlIgnore()]
        public string Total_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType Total_errorType { get; set; }

        /// <summary>
        /// Общая стоимость
        /// </summary>
        [DisplayingName("Общая стоимость")]
        [ValidateByRuleClassIfProperty("Price.IsRequiredFirstCurrency", Condition.Equal, true, "DateEqualThanStateOnDateRule", "Price.Date")]
        [IfProperty("Price.CalculateOnIndex", Condition.NotEqual, 2)]
        [Validate]
        [XmlElement(ElementName = "P")]
        public TotalPriceData Price
        {
            get { return GetPVal<TotalPriceData>("Price"); }
            set { SetPVal("Price", value); }
        }
        [XmlIgnore()]
        public string Price_errorMessage { get; set; }
        [XmlIgnore()]
        public ErrorType Price_errorType { get; set; }

        /// <summary>
        /// The address label is added even when the address text is empty, unlike the securities
        /// branch in IOEItemData.ToString, which checks it first.
        /// </summary>
        public string GetOrgInfo()
        {
            StringBuilder _sb = new StringBuilder();
            _sb.Append(ReleasedSecurity.ToString());
            _sb.AppendWith(string.Format("Адрес: {0}", ReleasedSecurity.Address.ToString()), ". ");
            return _sb.ToString();
        }

        /// <summary>
        /// Номинальная величина обязательства
        /// </summary>
        /// <returns></returns>
        public decimal GetAOTO()
        {
            return Amount.GetTotal();
        }

        /// <summary>
        /// Суммарная стоимость
        /// </summary>
        /// <returns></returns>
        public decimal GetAOTO2()
        {
            return Price.GetTotal();
        }

        public decimal GetSum()
        {
            decimal _res = new decimal(0);
            try
            {
                decimal _cur_total = new decimal(0);
                // A quantity that does not parse gives 0, and an exception in the calculation also
                // ends in 0.
                if (decimal.TryParse(Total, out _cur_total))
                {
                    // For example, with Total "10", CalculateOnIndex 2 and an Amount total of
                    // 1000, the result is 1000 × 10 = 10000.
                    if (Price.CalculateOnIndex == 2)
                        _res = GetAOTO();
                    else
                        _res = GetAOTO2();
                    _res *= _cur_total;
                }
            }
            catch { }
            return _res;
        }
    }
}

/*
 * Holds the two money figures of an obligation, the total and the size at the report date, each a
 * CurrencyData kept through GetPVal/SetPVal and written as XML elements T and S. Both require a
 * Sum. Their date rules differ: Total uses DateLessThanStateOnDateRule and Size uses
 * DateEqualThanStateOnDateRule, each applied only when that CurrencyData's IsRequiredFirstCurrency
 * is true.
 */
using System;
using System.Xml.Serialization;

using SPO;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds information about ObligationAmount (using in PO_6_2)
    /// </summary>
    [Serializable]
    public class ObligationAmount : BaseData
    {
        #region Constructors

        public ObligationAmount()
        {
            
        }

        #endregion


        #region Public

        /// <summary>
        /// Total
        /// </summary>
        [DisplayingName("Сумма обязательства")]
        [XmlElement(ElementName = "T")]
        [Validate]
        [ValidateByRuleClassIfProperty("Total.IsRequiredFirstCurrency", Condition.Equal, true,
            "DateLessThanStateOnDateRule", "Total.Date")]
        [Required(Path = "Total.Sum")]
        public CurrencyData Total { get { return GetPVal<CurrencyData>(); } set { SetPVal<CurrencyData>(value); } }

        /// <summary>
        /// Size
        /// </summary>
        [DisplayingName("Размер обязательства на отчетную дату")]
        [Required(Path = "Size.Sum")]
        [ValidateByRuleClassIfProperty("Size.IsRequiredFirstCurrency", Condition.Equal, true,
            "DateEqualThanStateOnDateRule", "Size.Date")]
        [Validate]
        [XmlElement(ElementName = "S")]
        public CurrencyData Size { get { return GetPVal<CurrencyData>(); } set { SetPVal<CurrencyData>(value); } }
        #endregion
    }
}

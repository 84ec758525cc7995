/*
 * Holds the kind and term of use of a property: the Type text with its index, and Terms, a
 * TermsData kept through GetPVal/SetPVal. DateFrom in Terms is checked by
 * DateLessThanStateOnDateRule when the term type is InPeriod or Unlimited, and DateTo by
 * DateMoreThanStateOnDateRuleForRealEstate only when it is Unlimited.
 */
using System;
using System.Xml.Serialization;

using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Сроки пользования - PO_6_1
    /// </summary>
    [Serializable]
    public class RealEstatesUsingData : BaseData
    {
        public RealEstatesUsingData()
        {
            // Starts at -1 instead of the int default 0.
            TypeIndex = -1;
        }

        #region "Public"

        /// <summary>
        /// Вид
        /// </summary>
        [DisplayingName("Вид")]
        [XmlAttribute(AttributeName = "T")]
        [Required]
        public string Type { get; set; }


        /// <summary>
        /// Вид индекс
        /// </summary>
        [XmlAttribute(AttributeName = "TI")]
        public int TypeIndex { get; set; }


        /// <summary>
        /// Сроки
        /// </summary>
        [DisplayingName("Сроки")]
        [XmlElement(ElementName = "TS")]
        [Validate]
        [ValidateByRuleClassIfProperty("Terms.Type", Condition.In, new TermType[] { TermType.InPeriod, TermType.Unlimited },
            "DateLessThanStateOnDateRule", "Terms.DateFrom")]
        [ValidateByRuleClassIfProperty("Terms.Type", Condition.In, new TermType[] { TermType.Unlimited },
            "DateMoreThanStateOnDateRuleForRealEstate", "Terms.DateTo")]
        public TermsData Terms { get { return GetPVal<TermsData>(); } set { SetPVal<TermsData>(value); } }
        #endregion


        #region Overrided methods

        public override string ToString()
        {
            // Type and the text of Terms are joined by one space; a null Type leaves a leading
            // space, and the call throws if Terms returns null.
            return String.Format("{0} {1}", Type, Terms.ToString());
        }
        #endregion
    }
}

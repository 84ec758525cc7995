using System;
using System.Xml.Serialization;

using SPO;
using SPO.Validation;

namespace SPO.DataClass
{
    /// <summary>
    /// Holds a financial obligation for PO_6_2
    /// </summary>
    [Serializable]
    public class IATPO62ItemData : BaseData
    {
        /// <summary>
        ///Initializes a new instance of the <see cref="IATPO62ItemData"/> class.
        /// </summary>
        public IATPO62ItemData()
        {
            // ContentIndex -1 means no list item chosen.
            ContentIndex = -1;
        }

        #region "Public"

        /// <summary>
        /// Содержание обязательства
        /// </summary>
        [Required(DisplayAs = "Содержание обязательства")]
        [XmlAttribute(AttributeName = "C")]
        public string Content { get; set; }


        /// <summary>
        /// Содержание обязательства
        /// </summary>
        [XmlAttribute(AttributeName = "CI")]
        public int ContentIndex { get; set; }


        /// <summary>
        /// Кредитор (должник)
        /// </summary>
        [Validate(DisplayAs = "Кредитор (должник)")]
        [XmlElement(ElementName = "CR")]
        public ObligationCreditor Creditor { get { return GetPVal<ObligationCreditor>(); } set { SetPVal<ObligationCreditor>(value); } }


        /// <summary>
        /// Место регистрации кредитора (должника)
        /// </summary>
        [Validate(DisplayAs = "Место регистрации кредитора (должника)")]
        [XmlElement(ElementName = "A")]
        public AddressSystemData Address { get { return GetPVal<AddressSystemData>(); } set { SetPVal<AddressSystemData>(value); } }


        /// <summary>
        /// Основание возникновения
        /// </summary>
        [Validate(DisplayAs = "Основание возникновения")]
        [XmlElement(ElementName = "CRR")]
        [ValidateByRuleClass("DateLessThanStateOnDateRule", "CreationReason.Date")]
        public Reason CreationReason { get { return GetPVal<Reason>(); } set { SetPVal<Reason>(value); } }


        /// <summary>
        /// Сумма обязательства / размер обязательства по состоянию на отчетную дату
        /// </summary>
        [Validate(DisplayAs = "Сумма обязательства / размер обязательства по состоянию на отчетную дату")]
        [XmlElement(ElementName = "AM")]
        public ObligationAmount Amount { get { return GetPVal<ObligationAmount>(); } set { SetPVal<ObligationAmount>(value); } }


        /// <summary>
        /// Условия обязательства
        /// </summary>
        [Validate(DisplayAs = "Условия обязательства")]
        [XmlElement(ElementName = "CD")]
        public ObligationConditions Conditions { get { return GetPVal<ObligationConditions>(); } set { SetPVal<ObligationConditions>(value); } }


        /// <summary>
        /// Вывод CreditorDebtor
        /// </summary>
        public string GetCreditorDebtor()
        {
            // Creditor and Address are read without null checks, so both must be set before this
            // is called.
            var l_String = new System.Text.StringBuilder();

            l_String.Append(Creditor.ToString());

            // The address is joined to the creditor text with ". ", giving for example "Кредитор,
            // Name. Адрес: text".
            l_String.AppendWith(string.Format("Адрес: {0}", Address.ToString()), ". ");

            return l_String.ToString();
        }

        
        /// <summary>
        /// Вывод GetCreationReason
        /// </summary>
        public string GetBase()
        {
            // Unlike the other output methods, a missing reason gives an empty string rather than
            // an exception.
            if (CreationReason == null)
                return string.Empty;

            return CreationReason.ToString();
        }


        /// <summary>
        /// Вывод Conditions
        /// </summary>
        public string GetAnnualRate()
        {
            return Conditions.ToString();
        }


        /// <summary>
        /// Вывод AmountOfTheObligation
        /// </summary>
        public decimal Get_AOTO()
        {
            // Throws when Amount or its Total is null.
            return Amount.Total.GetTotal();
        }


        /// <summary>
        /// Вывод SizeOfTheObligation
        /// </summary>
        public decimal Get_TLOTBSD()
        {
            return Amount.Size.GetTotal();
        }


        /// <summary>
        /// Сумма обязательства меньше 500000?
        /// </summary>
        public bool IsAOTOless500000 { get { return Get_AOTO() < 500000; } }


        /// <summary>
        /// Вывод tooltip для id=4
        /// </summary>
        public object GetToolTipCol4() 
        {
            // The tooltip appears only when the sum is below the threshold; null means no tooltip.
            if (IsAOTOless500000)
                return "Сумма должна быть больше или равна 500 000 руб.";
            else
                return null;
        }

        #endregion
    }
}

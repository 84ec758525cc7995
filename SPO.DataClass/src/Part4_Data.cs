/*
 * Stores the bank-account section as one list of BankAccountItemData. The list is written as <AC>
 * with <I> items and kept through GetPVal and SetPVal under "Accounts". It is checked by
 * Part1_IncomesRule and has no display-name attribute.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part4_Data : BaseData
    {
        [XmlArray(ElementName = "AC")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part1_IncomesRule", "Accounts")]
        [Validation.Validate]
        public BaseDataObservableCollection<BankAccountItemData> Accounts
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<BankAccountItemData>>("Accounts");
            }
            set
            {
                SetPVal("Accounts", value);
            }
        }
        /// <summary>
        /// Not serialized; it starts at its default after loading.
        /// </summary>
        [XmlIgnore]
        public string Accounts_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Accounts_errorType { get; set; }
    }
}

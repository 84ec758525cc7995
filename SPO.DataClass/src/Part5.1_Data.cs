/*
 * Stores one list of IS51ItemData, written as <IS> with <I> items and kept through GetPVal and
 * SetPVal under "Items". Two rule classes are attached to it, Part1_IncomesRule and
 * Part2_SecuritiesRule, and both receive the argument "Items".
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part5_1Data : BaseData
    {
        [XmlArray(ElementName = "IS")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part1_IncomesRule", "Items")]
        [Validation.ValidateByRuleClass("Part2_SecuritiesRule", "Items")]
        [Validation.Validate]
        public BaseDataObservableCollection<IS51ItemData> Items
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<IS51ItemData>>("Items");
            }
            set
            {
                SetPVal("Items", value);
            }
        }
        /// <summary>
        /// Runtime-only pair, kept out of the XML.
        /// </summary>
        [XmlIgnore]
        public string Items_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Items_errorType { get; set; }
    }
}

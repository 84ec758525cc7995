/*
 * Stores one list of IS52ItemData as <IS>, kept through GetPVal and SetPVal under "Items". It
 * carries the same two rule classes as Part5_1Data; only the item type differs.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part5_2Data : BaseData
    {
        [XmlArray(ElementName = "IS")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part1_IncomesRule", "Items")]
        [Validation.ValidateByRuleClass("Part2_SecuritiesRule", "Items")]
        [Validation.Validate]
        public BaseDataObservableCollection<IS52ItemData> Items
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<IS52ItemData>>("Items");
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

/*
 * Stores one list of IATPO62ItemData as <IS>, kept through GetPVal and SetPVal under "Items" and
 * checked by Part6_2SecuritiesRule. Its error message and error type are excluded from the XML.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part6_2Data : BaseData
    {
        [XmlArray(ElementName = "IS")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part6_2SecuritiesRule", "Items")]
        [Validation.Validate]
        public BaseDataObservableCollection<IATPO62ItemData> Items
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<IATPO62ItemData>>("Items");
            }
            set
            {
                SetPVal("Items", value);
            }
        }
        [XmlIgnore]
        public string Items_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Items_errorType { get; set; }
    }
}

/*
 * Stores one list of IATPO61ItemData as <IS>, kept through GetPVal and SetPVal under "Items".
 * Unlike the other sections, it carries only the general Validate attribute and no rule class.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part6_1Data : BaseData
    {
        [XmlArray(ElementName = "IS")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.Validate]
        public BaseDataObservableCollection<IATPO61ItemData> Items
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<IATPO61ItemData>>("Items");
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

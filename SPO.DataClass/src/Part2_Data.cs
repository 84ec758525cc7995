/*
 * Stores the property section: four lists of IOEItemData (land plots, other real estate, vehicles,
 * securities) and a flag, all written to XML under short element names. Each list goes through
 * GetPVal and SetPVal with its property name as the key. Each list carries a rule class whose
 * IfProperty condition compares NoLegalFields with false.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part2_Data : BaseData
    {
        /// <summary>
        /// Sets explicitly the value that the IfProperty conditions on all four lists compare
        /// against.
        /// </summary>
        public Part2_Data()
        {
            NoLegalFields = false;
        }

        /// <summary>
        /// Written as &lt;NLF&gt;. When it is true, the IfProperty condition on each list no longer
        /// matches its false value.
        /// </summary>
        [Validation.DisplayingName("Правовые основания для заполнения данного раздела отсутствуют")]
        [XmlElement(ElementName = "NLF")]
        public bool NoLegalFields { get; set; }

        /// <summary>
        /// All four lists share the IOEItemData item type. They differ only in XML element name (L,
        /// O, V, S), rule class and rule argument. Getter and setter pass the same key string.
        /// </summary>
        [XmlArrayItem(ElementName = "I")]
        [XmlArray(ElementName = "L")]
        [Validation.ValidateByRuleClass("Part2_RealtyRule", "Lands")]
        [Validation.IfProperty("NoLegalFields", Validation.Condition.Equal, false)]
        [Validation.DisplayingName("Земельные участки")]
        [Validation.Validate]
        public BaseDataObservableCollection<IOEItemData> Lands
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<IOEItemData>>("Lands");
            }
            set
            {
                SetPVal("Lands", value);
            }
        }
        /// <summary>
        /// Runtime-only message and type pair, excluded from the XML. Every list in this class has
        /// one.
        /// </summary>
        [XmlIgnore]
        public string Lands_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Lands_errorType { get; set; }

        [XmlArray(ElementName = "O")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_RealtyRule", "OtherEstates")]
        [Validation.IfProperty("NoLegalFields", Validation.Condition.Equal, false)]
        [Validation.Validate]
        [Validation.DisplayingName("Иное недвижимое имущество")]
        public BaseDataObservableCollection<IOEItemData> OtherEstates
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<IOEItemData>>("OtherEstates");
            }
            set
            {
                SetPVal("OtherEstates", value);
            }
        }
        [XmlIgnore]
        public string OtherEstates_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType OtherEstates_errorType { get; set; }


        /// <summary>
        /// Vehicles use Part2_VehiclesRule, not the realty rule that the two lists above share.
        /// </summary>
        [XmlArray(ElementName = "V")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_VehiclesRule", "Vehicles")]
        [Validation.IfProperty("NoLegalFields", Validation.Condition.Equal, false)]
        [Validation.Validate]
        [Validation.DisplayingName("Транспортные средства")]
        public BaseDataObservableCollection<IOEItemData> Vehicles
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<IOEItemData>>("Vehicles");
            }
            set
            {
                SetPVal("Vehicles", value);
            }
        }
        [XmlIgnore]
        public string Vehicles_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Vehicles_errorType { get; set; }

        /// <summary>
        /// Securities have their own rule class, Part2_SecuritiesRule, with the argument
        /// "Securities".
        /// </summary>
        [XmlArray(ElementName = "S")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_SecuritiesRule", "Securities")]
        [Validation.IfProperty("NoLegalFields", Validation.Condition.Equal, false)]
        [Validation.Validate]
        [Validation.DisplayingName("Ценные бумаги")]
        public BaseDataObservableCollection<IOEItemData> Securities
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<IOEItemData>>("Securities");
            }
            set
            {
                SetPVal("Securities", value);
            }
        }
        /// <summary>
        /// Not serialized; it starts at its default after loading.
        /// </summary>
        [XmlIgnore]
        public string Securities_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Securities_errorType { get; set; }
    }
}

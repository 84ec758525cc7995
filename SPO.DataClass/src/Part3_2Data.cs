/*
 * Stores seven vehicle lists of CarItemData, from cars through water and air transport to other
 * vehicles. Each is written as its own XML array and kept through GetPVal and SetPVal under its
 * property name. Part2_VehiclesRule validates all seven, with the property name as the argument.
 * Each list has a message and type pair that is excluded from the XML.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part3_2Data : BaseData
    {
        /// <summary>
        /// C holds cars here, while in Part3_1Data the same name holds houses. An element's meaning
        /// depends on the type that encloses it.
        /// </summary>
        [XmlArray(ElementName = "C")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_VehiclesRule", "Cars")]
        [Validation.Validate]
        [Validation.DisplayingName("Автомобили легковые")]
        public BaseDataObservableCollection<CarItemData> Cars
        {
            get
            {
                // Getter and setter pass the same key, "Cars". Every list here follows that rule,
                // so renaming a property means updating both strings.
                return GetPVal<BaseDataObservableCollection<CarItemData>>("Cars");
            }
            set
            {
                SetPVal("Cars", value);
            }
        }
        /// <summary>
        /// Not serialized; it is null again after loading.
        /// </summary>
        [XmlIgnore]
        public string Cars_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Cars_errorType { get; set; }

        [XmlArray(ElementName = "T")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_VehiclesRule", "Trucks")]
        [Validation.Validate]
        [Validation.DisplayingName("Автомобили грузовые")]
        public BaseDataObservableCollection<CarItemData> Trucks
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<CarItemData>>("Trucks");
            }
            set
            {
                SetPVal("Trucks", value);
            }
        }
        [XmlIgnore]
        public string Trucks_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Trucks_errorType { get; set; }

        /// <summary>
        /// B holds motorcycles. The rule argument "Bikes" matches the property name, like every
        /// other list in this class.
        /// </summary>
        [XmlArray(ElementName = "B")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_VehiclesRule", "Bikes")]
        [Validation.Validate]
        [Validation.DisplayingName("Мототранспортные средства")]
        public BaseDataObservableCollection<CarItemData> Bikes
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<CarItemData>>("Bikes");
            }
            set
            {
                SetPVal("Bikes", value);
            }
        }
        [XmlIgnore]
        public string Bikes_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Bikes_errorType { get; set; }

        /// <summary>
        /// A and AT are separate elements, agricultural machinery and air transport. XML element
        /// names are matched exactly, including letter case.
        /// </summary>
        [XmlArray(ElementName = "A")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_VehiclesRule", "Agricultural")]
        [Validation.Validate]
        [Validation.DisplayingName("Сельскохозяйственная техника")]
        public BaseDataObservableCollection<CarItemData> Agricultural
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<CarItemData>>("Agricultural");
            }
            set
            {
                SetPVal("Agricultural", value);
            }
        }
        [XmlIgnore]
        public string Agricultural_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Agricultural_errorType { get; set; }

        /// <summary>
        /// WT holds water transport, under the key "WaterTransport" in both accessors.
        /// </summary>
        [XmlArray(ElementName = "WT")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_VehiclesRule", "WaterTransport")]
        [Validation.Validate]
        [Validation.DisplayingName("Водный транспорт")]
        public BaseDataObservableCollection<CarItemData> WaterTransport
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<CarItemData>>("WaterTransport");
            }
            set
            {
                SetPVal("WaterTransport", value);
            }
        }
        [XmlIgnore]
        public string WaterTransport_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType WaterTransport_errorType { get; set; }

        [XmlArray(ElementName = "AT")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_VehiclesRule", "AirTransport")]
        [Validation.Validate]
        [Validation.DisplayingName("Воздушный транспорт")]
        public BaseDataObservableCollection<CarItemData> AirTransport
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<CarItemData>>("AirTransport");
            }
            set
            {
                SetPVal("AirTransport", value);
            }
        }
        [XmlIgnore]
        public string AirTransport_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType AirTransport_errorType { get; set; }

        /// <summary>
        /// This is the catch-all list. Its rule argument "Other" is the same string Part3_1Data
        /// passes, but the rule class here is the vehicles one.
        /// </summary>
        [XmlArray(ElementName = "O")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_VehiclesRule", "Other")]
        [Validation.Validate]
        [Validation.DisplayingName("Иные транспортные средства")]
        public BaseDataObservableCollection<CarItemData> Other
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<CarItemData>>("Other");
            }
            set
            {
                SetPVal("Other", value);
            }
        }
        /// <summary>
        /// Runtime-only pair for Other, excluded from the XML.
        /// </summary>
        [XmlIgnore]
        public string Other_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Other_errorType { get; set; }

    }
}

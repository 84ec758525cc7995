/*
 * Stores five real-estate lists (land plots, houses, apartments, garages, other). Each is written
 * as its own XML array of <I> items and kept through GetPVal and SetPVal under its property name.
 * Part2_RealtyRule checks every list, with the property name as the second argument. Unlike
 * Part2_Data, no flag here makes the rules conditional.
 */
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Part3_1Data : BaseData
    {
        /// <summary>
        /// The same realty rule class serves all five lists; only the argument string changes from
        /// list to list.
        /// </summary>
        [XmlArray(ElementName = "L")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_RealtyRule", "Lands")]
        [Validation.Validate]
        [Validation.DisplayingName("Земельные участки")]
        public BaseDataObservableCollection<RealEstateItemData> Lands
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<RealEstateItemData>>("Lands");
            }
            set
            {
                SetPVal("Lands", value);
            }
        }
        /// <summary>
        /// Runtime-only message and type pair, kept out of the XML. Each list has one.
        /// </summary>
        [XmlIgnore]
        public string Lands_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Lands_errorType { get; set; }

        [XmlArray(ElementName = "C")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_RealtyRule", "Cottages")]
        [Validation.Validate]
        [Validation.DisplayingName("Жилые дома, дачи")]
        public BaseDataObservableCollection<RealEstateItemData> Cottages
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<RealEstateItemData>>("Cottages");
            }
            set
            {
                SetPVal("Cottages", value);
            }
        }
        [XmlIgnore]
        public string Cottages_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Cottages_errorType { get; set; }

        /// <summary>
        /// Element names are the stored format. Renaming one, such as AP, means XML written under
        /// the old name no longer loads into this list.
        /// </summary>
        [XmlArray(ElementName = "AP")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_RealtyRule", "Apartments")]
        [Validation.Validate]
        [Validation.DisplayingName("Квартиры")]
        public BaseDataObservableCollection<RealEstateItemData> Apartments
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<RealEstateItemData>>("Apartments");
            }
            set
            {
                SetPVal("Apartments", value);
            }
        }
        [XmlIgnore]
        public string Apartments_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Apartments_errorType { get; set; }

        /// <summary>
        /// G holds garages. Getter and setter both use the key "Garages".
        /// </summary>
        [XmlArray(ElementName = "G")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_RealtyRule", "Garages")]
        [Validation.Validate]
        [Validation.DisplayingName("Гаражи")]
        public BaseDataObservableCollection<RealEstateItemData> Garages
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<RealEstateItemData>>("Garages");
            }
            set
            {
                SetPVal("Garages", value);
            }
        }
        [XmlIgnore]
        public string Garages_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Garages_errorType { get; set; }

        /// <summary>
        /// The element name O also appears in Part2_Data and Part3_2Data. Element names only need
        /// to be distinct within this class.
        /// </summary>
        [XmlArray(ElementName = "O")]
        [XmlArrayItem(ElementName = "I")]
        [Validation.ValidateByRuleClass("Part2_RealtyRule", "Other")]
        [Validation.Validate]
        [Validation.DisplayingName("Иное недвижимое имущество")]
        public BaseDataObservableCollection<RealEstateItemData> Other
        {
            get
            {
                return GetPVal<BaseDataObservableCollection<RealEstateItemData>>("Other");
            }
            set
            {
                SetPVal("Other", value);
            }
        }
        [XmlIgnore]
        public string Other_errorMessage { get; set; }
        [XmlIgnore]
        public ErrorType Other_errorType { get; set; }
    }
}

/*
 * Holds the top-level data of a form: its type, the person's data, passport, additional
 * information, workplace, three addresses and where the reference is presented. Each address has a
 * switch enum, written as an int through a Match...Type wrapper. Each address getter asks Model
 * for an address by its switch and falls back to the stored value. ActualAddress also maps
 * RegAddress to AddressInfo and TempAddress to TemporaryAddress. Nested objects are kept through
 * the inherited GetPVal and SetPVal.
 */
using System;
using System.Xml.Serialization;
using SPO.Validation;

namespace SPO.DataClass
{
    [Serializable]
    public class TitleList_Data : BaseData
    {
        /// <summary>
        /// конструктор класса
        /// </summary>
        public TitleList_Data()
        {
            // XmlSerializer runs this constructor before it reads the elements, so a missing IHA,
            // IPA, ITA, MAT, MATI or MATT keeps these values. With every switch at NoOne, each
            // address getter goes to Model or to its stored value.
            IsHelpAvailable = true;
            IsPermanentAddress = true;
            IsTemporaryAddress = false;
            MatchActualAddressSwitch = ActualAddressMatchTypes.NoOne;
            MatchAddressInfoSwitch = ActualAddressMatchTypes.NoOne;
            MatchTemporaryAddressSwitch = ActualAddressMatchTypes.NoOne;
        }


        private ReferenceInfoData m_Type;
        [XmlElement(ElementName = "T")]
        [Validate(DisplayAs = "Тип справки")]
        public ReferenceInfoData Type
        {
            get { return GetPVal<ReferenceInfoData>("Type"); }
            set { SetPVal("Type", value); }
        }

        private PersonData m_PersonalInfo;
        [Validate(DisplayAs = "Личные данные лица, представляющего сведения")]
        [XmlElement(ElementName = "PI")]
        public PersonData PersonalInfo
        {
            get { return GetPVal<PersonData>("PersonalInfo"); }
            set { SetPVal("PersonalInfo", value); }
        }

        private PassportData m_PassportInfo;
        [Validate(DisplayAs = "Паспортные данные")]
        [XmlElement(ElementName = "PSI")]
        public PassportData PassportInfo
        {
            get { return GetPVal<PassportData>("PassportInfo"); }
            set { SetPVal("PassportInfo", value); }
        }

        private AdditionalInformation m_AdditionalInfo;
        [DisplayingName("Дополнительные сведения")]
        [XmlElement(ElementName = "ADI")]
        [Validate]
        public AdditionalInformation AdditionalInfo
        {
            get { return GetPVal<AdditionalInformation>("AdditionalInfo"); }
            set { SetPVal("AdditionalInfo", value); }
        }
        
        private WorkPlaceData m_PlaceWork;
        [XmlElement(ElementName = "PW")]
        [Validate(DisplayAs = "Место работы/службы")]
        public WorkPlaceData PlaceWork
        {
            get { return GetPVal<WorkPlaceData>("PlaceWork"); }
            set { SetPVal("PlaceWork", value); }
        }


        [XmlElement(ElementName = "MAT")]
        public int MatchActualAddressType 
        {
            // The number written as MAT is the switch's GetHashCode. The IfProperty list on
            // ActualAddress compares MatchActualAddressType with (int) casts of the members, so
            // the two need to agree.
            get { return MatchActualAddressSwitch.GetHashCode(); }
            set
            { 
                 ActualAddressMatchTypes id = ActualAddressMatchTypes.NoOne; 
                // The text of an int always parses, so the switch takes the number as it is, even
                // one that names no member.
                Enum.TryParse(value.ToString(), out id);
                MatchActualAddressSwitch = id;
            }
        }
        [XmlIgnore]
        public ActualAddressMatchTypes MatchActualAddressSwitch { get; set; }

        /// <summary>
        /// The number of the actual-address switch, under the name the pages use.
        /// </summary>
        [XmlIgnore]
        public int MatchesActualAddress
        {
            // Reads and writes go through MatchActualAddressType, so a value set here passes the
            // same enum parse and stays in step with MAT.
            get { return MatchActualAddressType; }
            set { MatchActualAddressType = value; }
        }

        /// <summary>
        /// The form the sheet was printed for.
        /// </summary>
        [XmlIgnore]
        public FormCode RefType { get; set; }

        private AddressSystemData m_ActualAddress;
        [DisplayingName("Адрес фактического проживания")]
        [IfProperty("MatchActualAddressType", Condition.In, new[] { (int)ActualAddressMatchTypes.NoOne, (int)ActualAddressMatchTypes.Different })]
        [Validate]
        [XmlElement(ElementName = "AA")]
        public AddressSystemData ActualAddress
        {
            get 
            {
                // For example, with MatchActualAddressSwitch at RegAddress this returns
                // AddressInfo, which itself resolves through MatchAddressInfoSwitch. A value
                // assigned to ActualAddress stays stored but is not returned in that case.
                switch (MatchActualAddressSwitch)
                {
                    case ActualAddressMatchTypes.RegAddress:
                        return AddressInfo;
                    case ActualAddressMatchTypes.TempAddress:
                        return TemporaryAddress;
                }

                // Any other switch value asks Model first; when Model is null or returns null, the
                // stored ActualAddress is returned.
                return Model?.GetActualAddressBySwitch(MatchActualAddressSwitch) ?? GetPVal<AddressSystemData>("ActualAddress");
            }
            // The setter stores the value whatever the switch, so it comes back once the switch
            // leaves RegAddress and TempAddress and Model gives null.
            set { SetPVal("ActualAddress", value); }
        }
        [XmlElement(ElementName = "IPA")]
        public bool IsPermanentAddress { get; set; }


        [XmlElement(ElementName = "MATI")]
        public int MatchAddressInfoType
        {
            get { return MatchAddressInfoSwitch.GetHashCode(); }
            set
            {
                ActualAddressMatchTypes id = ActualAddressMatchTypes.NoOne;
                Enum.TryParse(value.ToString(), out id);
                MatchAddressInfoSwitch = id;
            }
        }
        [XmlIgnore]
        public ActualAddressMatchTypes MatchAddressInfoSwitch { get; set; }

        private AddressSystemData m_AddressInfo;
        [DisplayingName("Постоянная регистрация")]
        [IfProperty("MatchAddressInfoType", Condition.NotIn, new[] { (int)ActualAddressMatchTypes.ActualAddress, (int)ActualAddressMatchTypes.PermanentAddress, (int)ActualAddressMatchTypes.TemporaryAddress })]
        [IfProperty("IsPermanentAddress", Condition.Or, true)]
        [Validate]
        [XmlElement(ElementName = "AI")]
        public AddressSystemData AddressInfo
        {
            // Model is asked first with MatchAddressInfoSwitch; the stored value is used when
            // Model is null or returns null.
            get { return Model?.GetActualAddressBySwitch(MatchAddressInfoSwitch) ?? GetPVal<AddressSystemData>("AddressInfo"); }
            set { SetPVal("AddressInfo", value); }
        }


        [XmlElement(ElementName = "ITA")]
        public bool IsTemporaryAddress { get; set; }
        /// <summary>
        /// Uses the same int-through-enum pattern as MAT, here for the temporary-address switch
        /// under MATT.
        /// </summary>
        [XmlElement(ElementName = "MATT")]
        public int MatchTemporaryAddressType
        {
            get { return MatchTemporaryAddressSwitch.GetHashCode(); }
            set
            {
                ActualAddressMatchTypes id = ActualAddressMatchTypes.NoOne;
                Enum.TryParse(value.ToString(), out id);
                MatchTemporaryAddressSwitch = id;
            }
        }
        [XmlIgnore]
        public ActualAddressMatchTypes MatchTemporaryAddressSwitch { get; set; }
        private AddressSystemData m_TemporaryAddress;
        [DisplayingName("Временная регистрация")]
        [IfProperty("MatchTemporaryAddressType", Condition.NotIn, new[] { (int)ActualAddressMatchTypes.ActualAddress, (int)ActualAddressMatchTypes.PermanentAddress, (int)ActualAddressMatchTypes.TemporaryAddress })]
        [IfProperty("IsTemporaryAddress", Condition.Or, true)]
        [Validate]
        [XmlElement(ElementName = "TA")]
        public AddressSystemData TemporaryAddress
        {
            // Resolves like AddressInfo, with MatchTemporaryAddressSwitch as the switch.
            get { return Model?.GetActualAddressBySwitch(MatchTemporaryAddressSwitch) ?? GetPVal<AddressSystemData>("TemporaryAddress"); }
            set { SetPVal("TemporaryAddress", value); }
        }

        /// <summary>
        /// The IfProperty condition on HelpAvailable is tied to this flag, which the constructor
        /// sets to true.
        /// </summary>
        [XmlElement(ElementName = "IHA")]
        public bool IsHelpAvailable { get; set; }

        private HelpAvailableData m_HelpAvailable;
        [DisplayingName("Куда представляется справка")]
        [Validate]
        [IfProperty("IsHelpAvailable", Condition.Or, true)]
        [XmlElement(ElementName = "HA")]
        public HelpAvailableData HelpAvailable
        {
            get { return GetPVal<HelpAvailableData>("HelpAvailable"); }
            set { SetPVal("HelpAvailable", value); }
        }
 

        /// <summary>
        /// Resets the given address in place and returns the same instance, so the argument must
        /// not be null. It sets the country to Россия and City to 0, nulls the number fields and
        /// the extra info, shows the house, building and apartment numbers, and hides the area and
        /// object numbers.
        /// </summary>
        public static AddressSystemData SetDefaultAddress(AddressSystemData address)
        {
            address.Country = "Россия";
            address.City = 0;
            address.HouseNumber = null;
            address.IsHouseNumberVisible = true;
            address.BuildingNumber = null;
            address.IsBuildingNumberVisible = true;
            address.Apartment = null;
            address.IsApartmentVisible = true;
            address.Index = null;
            address.AreaNumber = null;
            address.IsAreaNumberVisible = false;
            address.ObjectNumber = null;
            address.IsObjectNumberVisible = false;
            address.AdditionalInfo = null;
            return address;
        }
    }
}

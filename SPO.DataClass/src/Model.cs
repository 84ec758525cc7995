/*
 * The root of one declaration, serialized to XML with short element and attribute names. It holds
 * title data for the declarant and for a family member, plus one object per report section, each
 * read and written through the base-class GetPVal and SetPVal with a name string. Validation
 * results collect in a de-duplicated message list that is not serialized. Address helpers use an
 * enum switch to pick between the two title records, and they build the lists of switch values a
 * caller may offer, filtered by house and apartment fields. CalcHashModel hands the whole model to
 * the hash section.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class Model : BaseData
    {
        /// <summary>
        /// Kept only in memory; XmlIgnore keeps it out of saved files. It is filled through
        /// AddValidateMessages, so each pair of type and text appears once.
        /// </summary>
        [XmlIgnore]
        public List<ErrorMessageItem> ValidateMessages = new List<ErrorMessageItem>();

        public Model()
        {
        }

        /// <summary>
        /// Adds every message under the same error type and skips any already stored, so repeats
        /// inside the passed list also collapse to one entry.
        /// </summary>
        public void AddValidateMessages(ErrorType errorType, List<string> messages)
        {
            foreach (string message in messages)
            {
                AddValidateMessages(errorType, message);
            }
        }

        /// <summary>
        /// Only new pairs are stored; the same text under a different ErrorType counts as a
        /// separate entry.
        /// </summary>
        public void AddValidateMessages(ErrorType errorType, string message)
        {
            if (!ContainValidateMessages(errorType, message))
                ValidateMessages.Add(new ErrorMessageItem(errorType, message));
        }

        /// <summary>
        /// Linear scan that compares both the type and the exact text. It runs once per added
        /// message, so adding n messages can take up to n squared comparisons.
        /// </summary>
        public bool ContainValidateMessages(ErrorType errorType, string message)
        {
            foreach (ErrorMessageItem item in ValidateMessages)
            {
                if (errorType == item.Type && item.Message == message)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Guid, Form and DirectoryVersion are plain auto-properties written as the G, F and DV
        /// attributes; Form also drives CurrentPersonData.
        /// </summary>
        [XmlAttribute(AttributeName = "G")]
        public Guid Guid
        {
            get; set;
        }

        [XmlAttribute(AttributeName = "F")]
        public FormCode Form
        {
            get; set;
        }

        [XmlAttribute(AttributeName = "DV")]
        public string DirectoryVersion
        {
            get; set;
        }

        /// <summary>
        /// Getter and setter pass the same key string to the base-class GetPVal and SetPVal. The
        /// section properties below follow this pattern, each using its own property name as the
        /// key.
        /// </summary>
        [XmlElement(ElementName = "V")]
        public VersionNumber Version
        {
            get
            {
                return GetPVal<VersionNumber>("Version");
            }
            set
            {
                SetPVal<VersionNumber>("Version", value);
            }
        }

        /// <summary>
        /// Not serialized directly; it is saved and loaded as the PD attribute through
        /// DatePrintString.
        /// </summary>
        [XmlIgnore]
        public DateTime? PrintDate
        {
            get; set;
        }

        /// <summary>
        /// Gives an empty string when PrintDate has no value; otherwise it formats the date with
        /// the base-class DateTimeFormatToString. The setter parses with DateTime.TryParse under
        /// the current culture, and a value that fails to parse leaves PrintDate unchanged, so an
        /// empty attribute never clears it.
        /// </summary>
        [XmlAttribute(AttributeName = "PD")]
        public string DatePrintString
        {
            get
            {
                if (!PrintDate.HasValue)
                    return string.Empty;
                return PrintDate.Value.ToString(DateTimeFormatToString);
            }
            set
            {
                DateTime date;
                if (DateTime.TryParse(value, out date))
                    PrintDate = date;
            }
        }

        /// <summary>
        /// The DisplayingName texts are the section titles shown for validation; ValidateAttribute
        /// marks each section for that pass.
        /// </summary>
        [Validation.DisplayingNameAttribute("Титульный лист")]
        [Validation.ValidateAttribute]
        [XmlElement(ElementName = "STD")]
        public TitleList_Data SelfTitleData
        {
            get
            {
                return GetPVal<TitleList_Data>("SelfTitleData");
            }
            set
            {
                SetPVal<TitleList_Data>("SelfTitleData", value);
            }
        }

        [Validation.ValidateAttribute]
        [XmlElement(ElementName = "FMD")]
        [Validation.DisplayingNameAttribute("Данные о родственнике")]
        public TitleList_Data FamilyMemberData
        {
            get
            {
                return GetPVal<TitleList_Data>("FamilyMemberData");
            }
            set
            {
                SetPVal<TitleList_Data>("FamilyMemberData", value);
            }
        }

        /// <summary>
        /// Picks whose title data the form describes: FamilyMemberData for the Spouse and Child
        /// forms, and SelfTitleData for every other FormCode. It has no setter, so ModelMetadata
        /// leaves it out.
        /// </summary>
        [XmlIgnore]
        public TitleList_Data CurrentPersonData
        {
            get
            {
                switch (Form)
                {
                    case FormCode.Spouse:
                    case FormCode.Child:
                        return FamilyMemberData;
                    default:
                        return SelfTitleData;
                }
            }
        }

        /// <summary>
        /// Maps each family or self address kind to the matching address object of that title
        /// record. None and any unlisted value give null, which callers have to handle.
        /// </summary>
        public AddressSystemData GetRealtyAddressBySwitch(RealtyAddressMatchTypes Switch)
        {
            switch (Switch)
            {
                case RealtyAddressMatchTypes.FamilyActualAddress:
                    return FamilyMemberData.ActualAddress;
                case RealtyAddressMatchTypes.FamilyPermanentAddress:
                    return FamilyMemberData.AddressInfo;
                case RealtyAddressMatchTypes.FamilyTemporaryAddress:
                    return FamilyMemberData.TemporaryAddress;
                case RealtyAddressMatchTypes.SelfActualAddress:
                    return SelfTitleData.ActualAddress;
                case RealtyAddressMatchTypes.SelfPermanentAddress:
                    return SelfTitleData.AddressInfo;
                case RealtyAddressMatchTypes.SelfTemporaryAddress:
                    return SelfTitleData.TemporaryAddress;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Self-only counterpart that always reads SelfTitleData and gives null for None or any
        /// unlisted value.
        /// </summary>
        public AddressSystemData GetActualAddressBySwitch(ActualAddressMatchTypes Switch)
        {
            switch (Switch)
            {
                case ActualAddressMatchTypes.ActualAddress:
                    return SelfTitleData.ActualAddress;
                case ActualAddressMatchTypes.PermanentAddress:
                    return SelfTitleData.AddressInfo;
                case ActualAddressMatchTypes.TemporaryAddress:
                    return SelfTitleData.TemporaryAddress;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Always returns seven slots in a fixed order: None first, then None again in any slot
        /// whose address does not qualify, so None can occur several times and callers see
        /// positions rather than a compact list. The actual addresses of both persons are always
        /// tested; permanent and temporary ones are tested only when the matching
        /// IsPermanentAddress or IsTemporaryAddress flag is set.
        /// </summary>
        public RealtyAddressMatchTypes[] GetAvailableRealtyAddressSwitch(bool isRequaredApartment)
        {
            return new RealtyAddressMatchTypes[]
            {
                RealtyAddressMatchTypes.None,
                GetIsRequaredApartment(isRequaredApartment, SelfTitleData.ActualAddress, RealtyAddressMatchTypes.SelfActualAddress),
                GetIsRequaredApartment(isRequaredApartment, FamilyMemberData.ActualAddress, RealtyAddressMatchTypes.FamilyActualAddress),
                SelfTitleData.IsPermanentAddress
                    ? GetIsRequaredApartment(isRequaredApartment, SelfTitleData.AddressInfo, RealtyAddressMatchTypes.SelfPermanentAddress)
                    : RealtyAddressMatchTypes.None,
                SelfTitleData.IsTemporaryAddress
                    ? GetIsRequaredApartment(isRequaredApartment, SelfTitleData.TemporaryAddress, RealtyAddressMatchTypes.SelfTemporaryAddress)
                    : RealtyAddressMatchTypes.None,
                FamilyMemberData.IsPermanentAddress
                    ? GetIsRequaredApartment(isRequaredApartment, FamilyMemberData.AddressInfo, RealtyAddressMatchTypes.FamilyPermanentAddress)
                    : RealtyAddressMatchTypes.None,
                FamilyMemberData.IsTemporaryAddress
                    ? GetIsRequaredApartment(isRequaredApartment, FamilyMemberData.TemporaryAddress, RealtyAddressMatchTypes.FamilyTemporaryAddress)
                    : RealtyAddressMatchTypes.None
            };
        }

        /// <summary>
        /// Checks an address against the apartment requirement. With the flag false, the address
        /// needs a house number and no apartment; with it true, it needs both. Example: HouseNumber
        /// "5" and Apartment "" give resultTrue when the flag is false and None when it is true;
        /// setting Apartment to "12" flips both results. Whitespace-only fields count as empty.
        /// </summary>
        private RealtyAddressMatchTypes GetIsRequaredApartment(bool isRequaredApartment, AddressSystemData address, RealtyAddressMatchTypes resultTrue)
        {
            if (!isRequaredApartment)
            {
                if (string.IsNullOrWhiteSpace(address.HouseNumber) || !string.IsNullOrWhiteSpace(address.Apartment))
                    return RealtyAddressMatchTypes.None;
                return resultTrue;
            }
            if (string.IsNullOrWhiteSpace(address.HouseNumber) || string.IsNullOrWhiteSpace(address.Apartment))
                return RealtyAddressMatchTypes.None;
            return resultTrue;
        }

        /// <summary>
        /// Four slots in a fixed order: None, then ActualAddress always, then PermanentAddress and
        /// TemporaryAddress only when SelfTitleData marks them in use, with None in their place
        /// otherwise.
        /// </summary>
        public ActualAddressMatchTypes[] GetAvailableActualAddressSwitch()
        {
            return new ActualAddressMatchTypes[]
            {
                ActualAddressMatchTypes.None,
                ActualAddressMatchTypes.ActualAddress,
                SelfTitleData.IsPermanentAddress ? ActualAddressMatchTypes.PermanentAddress : ActualAddressMatchTypes.None,
                SelfTitleData.IsTemporaryAddress ? ActualAddressMatchTypes.TemporaryAddress : ActualAddressMatchTypes.None
            };
        }

        [Validation.DisplayingNameAttribute("Раздел 1 Сведения о доходах")]
        [Validation.ValidateAttribute]
        [XmlElement(ElementName = "ID")]
        public Part1_Data IncomeData
        {
            get
            {
                return GetPVal<Part1_Data>("IncomeData");
            }
            set
            {
                SetPVal<Part1_Data>("IncomeData", value);
            }
        }

        [XmlElement(ElementName = "ED")]
        [Validation.ValidateAttribute]
        [Validation.DisplayingNameAttribute("Раздел 2 Сведения о расходах")]
        public Part2_Data ExpencesData
        {
            get
            {
                return GetPVal<Part2_Data>("ExpencesData");
            }
            set
            {
                SetPVal<Part2_Data>("ExpencesData", value);
            }
        }

        [XmlElement(ElementName = "RE")]
        [Validation.ValidateAttribute]
        [Validation.DisplayingNameAttribute("Раздел 3.1 Недвижимое имущество")]
        public Part3_1Data RealEstate
        {
            get
            {
                return GetPVal<Part3_1Data>("RealEstate");
            }
            set
            {
                SetPVal<Part3_1Data>("RealEstate", value);
            }
        }

        [Validation.DisplayingNameAttribute("Раздел 3.2 Транспортные средства")]
        [XmlElement(ElementName = "VD")]
        [Validation.ValidateAttribute]
        public Part3_2Data VehiclesData
        {
            get
            {
                return GetPVal<Part3_2Data>("VehiclesData");
            }
            set
            {
                SetPVal<Part3_2Data>("VehiclesData", value);
            }
        }

        [Validation.DisplayingNameAttribute("Раздел 4 Сведения о счетах в банках и иных кредитных организациях")]
        [Validation.ValidateAttribute]
        [XmlElement(ElementName = "BAD")]
        public Part4_Data BankAccountsData
        {
            get
            {
                return GetPVal<Part4_Data>("BankAccountsData");
            }
            set
            {
                SetPVal<Part4_Data>("BankAccountsData", value);
            }
        }

        [XmlElement(ElementName = "SD")]
        [Validation.DisplayingNameAttribute("Раздел 5.1 Акции и иное участие в коммерческих организациях и фондах")]
        [Validation.ValidateAttribute]
        public Part5_1Data SecuritiesData
        {
            get
            {
                return GetPVal<Part5_1Data>("SecuritiesData");
            }
            set
            {
                SetPVal<Part5_1Data>("SecuritiesData", value);
            }
        }

        [XmlElement(ElementName = "OSD")]
        [Validation.DisplayingNameAttribute("Раздел 5.2 Иные ценные бумаги")]
        [Validation.ValidateAttribute]
        public Part5_2Data OtherSecuritiesData
        {
            get
            {
                return GetPVal<Part5_2Data>("OtherSecuritiesData");
            }
            set
            {
                SetPVal<Part5_2Data>("OtherSecuritiesData", value);
            }
        }

        [Validation.DisplayingNameAttribute("Раздел 6.1 Объекты недвижимого имущества, находящиеся в пользовании")]
        [Validation.ValidateAttribute]
        [XmlElement(ElementName = "ORED")]
        public Part6_1Data ObligationsRealEstatesData
        {
            get
            {
                return GetPVal<Part6_1Data>("ObligationsRealEstatesData");
            }
            set
            {
                SetPVal<Part6_1Data>("ObligationsRealEstatesData", value);
            }
        }

        [Validation.ValidateAttribute]
        [Validation.DisplayingNameAttribute("Раздел 6.2 Срочные обязательства финансового характера")]
        [XmlElement(ElementName = "OFD")]
        public Part6_2Data ObligationsFinance
        {
            get
            {
                return GetPVal<Part6_2Data>("ObligationsFinance");
            }
            set
            {
                SetPVal<Part6_2Data>("ObligationsFinance", value);
            }
        }

        [Validation.DisplayingNameAttribute("Заявление о невозможности представить сведения")]
        [XmlElement(ElementName = "FD")]
        public FailData FailData
        {
            get
            {
                return GetPVal<FailData>("FailData");
            }
            set
            {
                SetPVal<FailData>("FailData", value);
            }
        }

        [XmlElement(ElementName = "HS")]
        public HashSectionData HashSections
        {
            get
            {
                return GetPVal<HashSectionData>("HashSections");
            }
            set
            {
                SetPVal<HashSectionData>("HashSections", value);
            }
        }

        /// <summary>
        /// HashSections must be set before this call; the whole model, including HashSections
        /// itself, is passed to CalcModelHash.
        /// </summary>
        public void CalcHashModel()
        {
            HashSections.CalcModelHash(this);
        }
    }
}

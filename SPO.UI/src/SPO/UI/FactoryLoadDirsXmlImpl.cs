/*
 * Reads reference directories from one XML file, loaded once in the constructor, and returns each
 * directory as a sequence of entries. Every public Load method passes a fixed element name to one
 * of three private builders. Each builder selects every element of that name anywhere in the
 * document and maps its child elements into entry objects. The queries are deferred, so numbers
 * are parsed and the document is walked again each time a caller enumerates the result. Only
 * entries whose Live is true are returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SPO.UI
{
    /// <summary>
    /// Формат XML
    /// </summary>
    public class FactoryLoadDirsXmlImpl : FactoryLoadDirs
    {
        /// <summary>
        /// Parsed document shared by all loaders; it is assigned only in the constructor and only
        /// read afterwards.
        /// </summary>
        private XDocument xmlDocument;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="path">путь к файлу справочника</param>
        public FactoryLoadDirsXmlImpl(String path)
        {
            // Loading at construction means a missing file, or malformed XML (XDocument.Load
            // throws XmlException), fails when the object is created rather than at the first
            // directory request.
            this.xmlDocument = this.LoadXmlDocument(path);
        }

        /// <summary>
        /// Checks that the file exists first so that a missing file raises an exception whose
        /// message names the path; other I/O errors come straight from XDocument.Load.
        /// </summary>
        private XDocument LoadXmlDocument(String path)
        {
            if (File.Exists(path))
            {
                return XDocument.Load(path);
            }
            throw new Exception(String.Format("Отсутствует файл справочника: {0}", path));
        }

        /// <summary>
        /// Example: an element TypeTransaction with children key 3, value "X" and live 1 becomes
        /// Item2Prop(3, "X", true). A live of "0", any other text or no live element gives false,
        /// so that entry is dropped by the filter below. A missing key makes int.Parse(null) throw
        /// ArgumentNullException, and non-numeric text throws FormatException; both happen during
        /// enumeration, not here.
        /// </summary>
        private IEnumerable<Item2Prop> LoadItem2Prop(string element)
        {
            if (this.xmlDocument != null)
            {
                var query = (from item in this.xmlDocument.Descendants(element)
                             select new Item2Prop(
                                 int.Parse((string)item.Element("key")),
                                 (string)item.Element("value"),
                                 (string)item.Element("live") == "1"));
                // The filter runs lazily together with the projection, so nothing is read from the
                // document until the caller enumerates.
                return query.Where(i => i.Live == true);
            }

            return null;
        }

        /// <summary>
        /// Builds entries from the key, name and gender children; no live element is read here, so
        /// which entries pass the Live filter depends on how Item3PropString sets Live.
        /// </summary>
        private IEnumerable<Item3PropString> LoadItem3PropString(string element)
        {
            if (this.xmlDocument != null)
            {
                var query = (from item in this.xmlDocument.Descendants(element)
                             select new Item3PropString(
                                 int.Parse((string)item.Element("key")),
                                 (string)item.Element("name"),
                                 (string)item.Element("gender")));
                return query.Where(i => i.Live == true);
            }

            return null;
        }

        /// <summary>
        /// Both key and parent go through int.Parse, so each matching element needs numeric key and
        /// parent children, or enumeration throws.
        /// </summary>
        private IEnumerable<Item3PropInt> LoadItem3PropInt(string element)
        {
            if (this.xmlDocument != null)
            {
                var query = (from item in this.xmlDocument.Descendants(element)
                             select new Item3PropInt(
                                 int.Parse((string)item.Element("key")),
                                 (string)item.Element("value"),
                                 int.Parse((string)item.Element("parent"))));

                return query.Where(i => i.Live == true);
            }

            return null;
        }

        /// <summary>
        /// Each override only binds one directory to an element name; the name must match the XML
        /// tag exactly, including case.
        /// </summary>
        public override IEnumerable<Item2Prop> LoadTypeTransaction()
        {
            return this.LoadItem2Prop("TypeTransaction");
        }

        public override IEnumerable<Item2Prop> LoadTypeVehicle()
        {
            return this.LoadItem2Prop("TypeVehicle");
        }

        public override IEnumerable<Item2Prop> LoadViewIncome()
        {
            return this.LoadItem2Prop("ViewIncome");
        }

        public override IEnumerable<Item2Prop> LoadViewIncome2()
        {
            return this.LoadItem2Prop("ViewIncome2");
        }

        public override IEnumerable<Item2Prop> LoadViewIncome3()
        {
            return this.LoadItem2Prop("ViewIncome3");
        }

        public override IEnumerable<Item2Prop> LoadTypeSecurities()
        {
            return this.LoadItem2Prop("TypeSecurities");
        }

        public override IEnumerable<Item2Prop> LoadTypeOfPositions()
        {
            return this.LoadItem2Prop("TypeOfPositions");
        }

        /// <summary>
        /// The FIO_ directories use the name/gender builder, so their entries carry a gender string
        /// that FuncDirs.SelectItems can filter by.
        /// </summary>
        public override IEnumerable<Item3PropString> LoadFIO_names()
        {
            return this.LoadItem3PropString("FIO_names");
        }

        public override IEnumerable<Item3PropString> LoadFIO_patronymic()
        {
            return this.LoadItem3PropString("FIO_patronymic");
        }

        public override IEnumerable<Item3PropString> LoadFIO_names2()
        {
            return this.LoadItem3PropString("FIO_names2");
        }

        public override IEnumerable<Item3PropString> LoadFIO_patronymic2()
        {
            return this.LoadItem3PropString("FIO_patronymic2");
        }

        public override IEnumerable<Item3PropString> LoadFIO_names3()
        {
            return this.LoadItem3PropString("FIO_names3");
        }

        public override IEnumerable<Item3PropString> LoadFIO_patronymic3()
        {
            return this.LoadItem3PropString("FIO_patronymic3");
        }

        public override IEnumerable<Item2Prop> LoadCalculationBy()
        {
            return this.LoadItem2Prop("CalculationBy");
        }

        public override IEnumerable<Item2Prop> LoadReasonForThe()
        {
            return this.LoadItem2Prop("ReasonForThe");
        }

        public override IEnumerable<Item2Prop> LoadCreditorDebtor()
        {
            return this.LoadItem2Prop("CreditorDebtor");
        }

        public override IEnumerable<Item2Prop> LoadContentsOf()
        {
            return this.LoadItem2Prop("ContentsOf");
        }

        public override IEnumerable<Item2Prop> LoadBasisUse()
        {
            return this.LoadItem2Prop("BasisUse");
        }

        public override IEnumerable<Item2Prop> LoadTypeUsage()
        {
            return this.LoadItem2Prop("TypeUsage");
        }

        /// <summary>
        /// This tag and org_legal_form are lower-case in the XML, unlike the other directory names;
        /// Descendants matches case-sensitively.
        /// </summary>
        public override IEnumerable<Item2Prop> LoadOwner_ship()
        {
            return this.LoadItem2Prop("owner_ship");
        }

        public override IEnumerable<Item2Prop> LoadOrg_Legal_Form()
        {
            return this.LoadItem2Prop("org_legal_form");
        }

        public override IEnumerable<Item2Prop> LoadCarBrands()
        {
            return this.LoadItem2Prop("CarBrands");
        }

        public override IEnumerable<Item2Prop> LoadGarages31()
        {
            return this.LoadItem2Prop("Garages31");
        }

        public override IEnumerable<Item2Prop> LoadApartments31()
        {
            return this.LoadItem2Prop("Apartments31");
        }

        public override IEnumerable<Item2Prop> LoadHomesSpr31()
        {
            return this.LoadItem2Prop("HomesSpr31");
        }

        public override IEnumerable<Item2Prop> LoadPlots31()
        {
            return this.LoadItem2Prop("Plots31");
        }

        public override IEnumerable<Item2Prop> LoadTypeOfProperty()
        {
            return this.LoadItem2Prop("TypeOfProperty");
        }

        public override IEnumerable<Item2Prop> LoadTOD3()
        {
            return this.LoadItem2Prop("TOD3");
        }

        public override IEnumerable<Item2Prop> LoadSecurities()
        {
            return this.LoadItem2Prop("Securities");
        }

        public override IEnumerable<Item2Prop> LoadSecurities2()
        {
            return this.LoadItem2Prop("Securities2");
        }

        public override IEnumerable<Item2Prop> LoadSecurities3()
        {
            return this.LoadItem2Prop("Securities3");
        }

        public override IEnumerable<Item2Prop> LoadTOV2()
        {
            return this.LoadItem2Prop("TOV2");
        }

        public override IEnumerable<Item2Prop> LoadORE()
        {
            return this.LoadItem2Prop("ORE");
        }

        public override IEnumerable<Item2Prop> LoadORE2()
        {
            return this.LoadItem2Prop("ORE2");
        }

        public override IEnumerable<Item2Prop> LoadORE3()
        {
            return this.LoadItem2Prop("ORE3");
        }

        public override IEnumerable<Item2Prop> LoadPlots2()
        {
            return this.LoadItem2Prop("Plots2");
        }

        public override IEnumerable<Item2Prop> LoadPart2Other()
        {
            return this.LoadItem2Prop("Part2Other");
        }

        public override IEnumerable<Item2Prop> LoadTOD2()
        {
            return this.LoadItem2Prop("TOD2");
        }

        public override IEnumerable<Item2Prop> LoadTOD4()
        {
            return this.LoadItem2Prop("TOD4");
        }

        public override IEnumerable<Item2Prop> LoadBaseOfAcquisition()
        {
            return this.LoadItem2Prop("BaseOfAcquisition");
        }

        public override IEnumerable<Item2Prop> LoadTOD5()
        {
            return this.LoadItem2Prop("TOD5");
        }

        public override IEnumerable<Item2Prop> LoadSOFWWYPTP()
        {
            return this.LoadItem2Prop("SOFWWYPTP");
        }

        public override IEnumerable<Item2Prop> LoadBanks()
        {
            return this.LoadItem2Prop("Banks");
        }

        public override IEnumerable<Item2Prop> LoadCurrencies()
        {
            return this.LoadItem2Prop("Currencies");
        }

        public override IEnumerable<Item2Prop> LoadTypeAccount()
        {
            return this.LoadItem2Prop("TypeAccount");
        }

        public override IEnumerable<Item2Prop> LoadWhoseData()
        {
            return this.LoadItem2Prop("WhoseData");
        }

        public override IEnumerable<Item2Prop> LoadWhoseData1()
        {
            return this.LoadItem2Prop("WhoseData1");
        }

        public override IEnumerable<Item2Prop> LoadUnallocatedMetalAccounts()
        {
            return this.LoadItem2Prop("UnallocatedMetalAccounts");
        }

        public override IEnumerable<Item2Prop> LoadTypeIncome()
        {
            return this.LoadItem2Prop("TypeIncome");
        }

        public override IEnumerable<Item2Prop> LoadViewIncome5()
        {
            return this.LoadItem2Prop("ViewIncome5");
        }

        public override IEnumerable<Item2Prop> LoadViewIncome6()
        {
            return this.LoadItem2Prop("ViewIncome6");
        }

        public override IEnumerable<Item2Prop> LoadViewIncome7()
        {
            return this.LoadItem2Prop("ViewIncome7");
        }
    }
}

/*
 * Reads reference directories from one XML file. The constructor loads the whole document once.
 * Each public Load override names an element and passes it to a private mapping helper, which
 * turns every matching element into a key/value or three-field item. The returned sequences are
 * lazy LINQ queries, so child elements are not parsed until a caller enumerates them. Each
 * enumeration builds fresh item objects from the in-memory document, and bad keys surface as
 * exceptions at that point rather than at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;


namespace SPO.Main
{
	public class FactoryLoadDirsXmlImpl : FactoryLoadDirs
	{
		/// <summary>
		/// Loaded once by the constructor. Every Load override queries this same in-memory tree, so
		/// later changes to the file on disk are not seen.
		/// </summary>
		XDocument xmlDocument;
		/// <summary>
		/// Throws if the file is absent. A malformed file makes XDocument.Load throw instead, so
		/// construction fails rather than leaving an empty directory set.
		/// </summary>
		public FactoryLoadDirsXmlImpl(string path)
		{
			xmlDocument = LoadXmlDocument(path);
		}
		XDocument LoadXmlDocument(string path)
		{
			// The message of the thrown exception includes the path that was checked.
			if (File.Exists(path))
			{
				return (XDocument.Load(path));
			}
			else
			{
				throw new Exception(String.Format("Отсутствует файл справочника: {0}", path));
			}
		}
		/// <summary>
		/// Maps every element with the given name, found at any depth, to an Item2Prop built from
		/// its key and value children. For example, an element with key 5 and value Car becomes
		/// Item2Prop(5, "Car"). A missing or non-numeric key makes int.Parse throw during
		/// enumeration, while a missing value child gives a null value. A name that matches nothing
		/// yields an empty sequence.
		/// </summary>
		System.Collections.Generic.IEnumerable<Item2Prop> LoadItem2Prop(string element)
		{
			if (xmlDocument != null)
			{
				return
				(from item in xmlDocument.Descendants(element)
				 select new Item2Prop(
				 int.Parse((string)item.Element("key")),
				 (string)item.Element("value")
				 ));
			}
			else
				return null;
		}
		/// <summary>
		/// Same scheme as LoadItem2Prop, but it reads key, name and gender children into an
		/// Item3PropString. Only key is parsed, so a missing name or gender simply becomes null.
		/// </summary>
		System.Collections.Generic.IEnumerable<Item3PropString> LoadItem3PropString(string element)
		{
			if (xmlDocument != null)
			{
				return
				(from item in xmlDocument.Descendants(element)
				 select new Item3PropString(
				 int.Parse((string)item.Element("key")),
				 (string)item.Element("name"),
				 (string)item.Element("gender")
				 ));
			}
			else
				return null;
		}
		/// <summary>
		/// Three-field variant whose third child, parent, is also parsed as an integer. Both key
		/// and parent must therefore be present and numeric, or enumeration throws.
		/// </summary>
		System.Collections.Generic.IEnumerable<Item3PropInt> LoadItem3PropInt(string element)
		{
			if (xmlDocument != null)
			{
				return
				(from item in xmlDocument.Descendants(element)
				 select new Item3PropInt(
				 int.Parse((string)item.Element("key")),
				 (string)item.Element("value"),
				 int.Parse((string)item.Element("parent"))
				 ));
			}
			else
				return null;
		}
		/// <summary>
		/// Each override below only chooses the element name. It must match the XML exactly,
		/// including case, or the result is silently empty.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTypeTransaction()
		{
			return LoadItem2Prop("TypeTransaction");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTypeVehicle()
		{
			return LoadItem2Prop("TypeVehicle");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadViewIncome()
		{
			return LoadItem2Prop("ViewIncome");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadViewIncome2()
		{
			return LoadItem2Prop("ViewIncome2");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadViewIncome3()
		{
			return LoadItem2Prop("ViewIncome3");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTypeSecurities()
		{
			return LoadItem2Prop("TypeSecurities");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTypeOfPositions()
		{
			return LoadItem2Prop("TypeOfPositions");
		}
		/// <summary>
		/// The name and patronymic lists use the three-field form, so each entry carries a gender
		/// string that FuncDirs.SelectItems can filter on.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Item3PropString> LoadFIO_names()
		{
			return LoadItem3PropString("FIO_names");
		}
		public override System.Collections.Generic.IEnumerable<Item3PropString> LoadFIO_patronymic()
		{
			return LoadItem3PropString("FIO_patronymic");
		}

		/// <summary>
		/// The numbered variants read their own elements, such as FIO_names2 and FIO_patronymic2,
		/// not a filtered subset of the first lists.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Item3PropString> LoadFIO_names2()
		{
			return LoadItem3PropString("FIO_names2");
		}
		public override System.Collections.Generic.IEnumerable<Item3PropString> LoadFIO_patronymic2()
		{
			return LoadItem3PropString("FIO_patronymic2");
		}

		public override System.Collections.Generic.IEnumerable<Item3PropString> LoadFIO_names3()
		{
			return LoadItem3PropString("FIO_names3");
		}
		public override System.Collections.Generic.IEnumerable<Item3PropString> LoadFIO_patronymic3()
		{
			return LoadItem3PropString("FIO_patronymic3");
		}

		/// <summary>
		/// From here on the directories go back to the plain key/value layout read by
		/// LoadItem2Prop.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadCalculationBy()
		{
			return LoadItem2Prop("CalculationBy");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadReasonForThe()
		{
			return LoadItem2Prop("ReasonForThe");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadCreditorDebtor()
		{
			return LoadItem2Prop("CreditorDebtor");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadContentsOf()
		{
			return LoadItem2Prop("ContentsOf");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadBasisUse()
		{
			return LoadItem2Prop("BasisUse");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTypeUsage()
		{
			return LoadItem2Prop("TypeUsage");
		}
		/// <summary>
		/// The element names here are lowercase, owner_ship and org_legal_form, unlike the method
		/// names. Matching is case-sensitive, so the XML must use these exact spellings.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadOwner_ship()
		{
			return LoadItem2Prop("owner_ship");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadOrg_Legal_Form()
		{
			return LoadItem2Prop("org_legal_form");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadCarBrands()
		{
			return LoadItem2Prop("CarBrands");
		}
		/// <summary>
		/// Because Descendants searches the whole tree, an element of the same name nested under
		/// any other section is also returned in this list.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadGarages31()
		{
			return LoadItem2Prop("Garages31");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadApartments31()
		{
			return LoadItem2Prop("Apartments31");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadHomesSpr31()
		{
			return LoadItem2Prop("HomesSpr31");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadPlots31()
		{
			return LoadItem2Prop("Plots31");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTypeOfProperty()
		{
			return LoadItem2Prop("TypeOfProperty");
		}
		/// <summary>
		/// TOD2, TOD3, TOD4 and TOD5 are separate element names, each read independently of the
		/// others.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTOD3()
		{
			return LoadItem2Prop("TOD3");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadSecurities()
		{
			return LoadItem2Prop("Securities");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadSecurities2()
		{
			return LoadItem2Prop("Securities2");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadSecurities3()
		{
			return LoadItem2Prop("Securities3");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTOV2()
		{
			return LoadItem2Prop("TOV2");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadORE()
		{
			return LoadItem2Prop("ORE");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadORE2()
		{
			return LoadItem2Prop("ORE2");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadORE3()
		{
			return LoadItem2Prop("ORE3");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadPlots2()
		{
			return LoadItem2Prop("Plots2");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadPart2Other()
		{
			return LoadItem2Prop("Part2Other");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTOD2()
		{
			return LoadItem2Prop("TOD2");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTOD4()
		{
			return LoadItem2Prop("TOD4");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTOD5()
		{
			return LoadItem2Prop("TOD5");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadSOFWWYPTP()
		{
			return LoadItem2Prop("SOFWWYPTP");
		}

		/// <summary>
		/// Each call re-runs a new query over the cached document. Callers that enumerate a result
		/// several times pay the parsing cost each time and get new objects each time.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadBanks()
		{
			return LoadItem2Prop("Banks");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadCurrencies()
		{
			return LoadItem2Prop("Currencies");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTypeAccount()
		{
			return LoadItem2Prop("TypeAccount");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadWhoseData()
		{
			return LoadItem2Prop("WhoseData");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadUnallocatedMetalAccounts()
		{
			return LoadItem2Prop("UnallocatedMetalAccounts");
		}
		public override System.Collections.Generic.IEnumerable<Item2Prop> LoadTypeIncome()
		{
			return LoadItem2Prop("TypeIncome");
		}

	}
}

/*
 * Holds one shared set of reference lists that the rest of the program reads by name, each filled
 * from a single source at load time. Dirs is created once by a static initializer and reached
 * through Instance. Its Load builds a FactoryLoadDirsXmlImpl from the given path, makes one
 * factory call per list and stores each result in its own private field. Every list property
 * throws while its field is still null, so reading any list before a successful Load fails with a
 * message naming that list. FactoryLoadDirs is the abstract contract Load relies on: one method
 * per list, six of them returning Item3PropString sequences and the rest Item2Prop.
 */
using System;
using System.Collections.Generic;

namespace SPO.Main
{
	/// <summary>
	/// Загружает справочники из файла в контейнер (класс синглтон).
	/// </summary>
	public class Dirs
	{
		/// <summary>
		/// The static initializer creates the instance when the type is first used, and the runtime
		/// runs it once, so every access to Instance sees this same object and its lists. Nothing
		/// here resets it, so the lists stay until Load or a setter replaces them.
		/// </summary>
		private static Dirs instance = new Dirs();

		/// <summary>
		/// Returns the eagerly created instance. The object is usable at once, but its lists stay
		/// null until Load has run, so any code that reads a list must run after Load.
		/// </summary>
		public static Dirs Instance
		{
			get { return Dirs.instance; }
		}

		/// <summary>
		/// Private, so no other code can create a second container with its own unloaded set of
		/// lists; the only route to the lists is Instance.
		/// </summary>
		private Dirs() { }

		/// <summary>
		/// Загружает все справочники программы в контейнер.
		/// </summary>
		/// <param name="path">Путь к файлу или узел элемента xml.</param>
		public void Load(String path)
		{
			// The concrete reader is chosen here and nowhere else. Load only uses the abstract
			// FactoryLoadDirs methods, so reading the lists from another source needs a subclass
			// that implements all of them and a change to this line.
			FactoryLoadDirs factoryLoadDirs = new FactoryLoadDirsXmlImpl(path);
			
			// The calls run one after another with no error handling. If one throws, the fields
			// assigned above it already hold new lists, while those below keep their previous
			// values, which are null on a first Load. Fields are set directly, bypassing the
			// property setters, and a null result is not caught here but only when its property is
			// read.
			this.apartments31  = factoryLoadDirs.LoadApartments31();
			// Banks is filled second, right after Apartments31. If LoadBanks throws on a first
			// Load, only Apartments31 is set and every other getter still throws.
			this.banks  = factoryLoadDirs.LoadBanks();
			this.basisUse  = factoryLoadDirs.LoadBasisUse();
			this.calculationBy  = factoryLoadDirs.LoadCalculationBy();
			this.carBrands  = factoryLoadDirs.LoadCarBrands();
			this.contentsOf  = factoryLoadDirs.LoadContentsOf();
			this.creditorDebtor  = factoryLoadDirs.LoadCreditorDebtor();
			this.currencies  = factoryLoadDirs.LoadCurrencies();
			// The name and patronymic lists come in three pairs and are the only ones typed as
			// Item3PropString. Their getters and setters follow the same null rule as the
			// Item2Prop lists.
			this.fio_names  = factoryLoadDirs.LoadFIO_names();
			this.fio_names2  = factoryLoadDirs.LoadFIO_names2();
			this.fio_names3  = factoryLoadDirs.LoadFIO_names3();
			this.fio_patronymic  = factoryLoadDirs.LoadFIO_patronymic();
			this.fio_patronymic2  = factoryLoadDirs.LoadFIO_patronymic2();
			this.fio_patronymic3  = factoryLoadDirs.LoadFIO_patronymic3();
			this.garages31  = factoryLoadDirs.LoadGarages31();
			this.homesSpr31  = factoryLoadDirs.LoadHomesSpr31();
			this.ore  = factoryLoadDirs.LoadORE();
			this.ore2  = factoryLoadDirs.LoadORE2();
			this.ore3  = factoryLoadDirs.LoadORE3();
			this.org_legal_form  = factoryLoadDirs.LoadOrg_Legal_Form();
			this.owner_ship  = factoryLoadDirs.LoadOwner_ship();
			this.part2Other  = factoryLoadDirs.LoadPart2Other();
			this.plots2  = factoryLoadDirs.LoadPlots2();
			this.plots31  = factoryLoadDirs.LoadPlots31();
			this.reasonForThe  = factoryLoadDirs.LoadReasonForThe();
			this.securities  = factoryLoadDirs.LoadSecurities();
			this.securities2= factoryLoadDirs.LoadSecurities2();
			this.securities3= factoryLoadDirs.LoadSecurities3();
			this.sofwwyptp  = factoryLoadDirs.LoadSOFWWYPTP();
			this.tod2  = factoryLoadDirs.LoadTOD2();
			this.tod3  = factoryLoadDirs.LoadTOD3();
			this.tod4  = factoryLoadDirs.LoadTOD4();
			this.tod5  = factoryLoadDirs.LoadTOD5();
			this.tov2  = factoryLoadDirs.LoadTOV2();
			this.typeAccount  = factoryLoadDirs.LoadTypeAccount();
			this.typeIncome  = factoryLoadDirs.LoadTypeIncome();
			this.typeOfPositions  = factoryLoadDirs.LoadTypeOfPositions();
			this.typeOfProperty  = factoryLoadDirs.LoadTypeOfProperty();
			this.typeSecurities  = factoryLoadDirs.LoadTypeSecurities();
			this.typeTransaction  = factoryLoadDirs.LoadTypeTransaction();
			this.typeUsage  = factoryLoadDirs.LoadTypeUsage();
			this.typeVehicle  = factoryLoadDirs.LoadTypeVehicle();
			this.unallocatedMetalAccounts  = factoryLoadDirs.LoadUnallocatedMetalAccounts();
			this.viewIncome  = factoryLoadDirs.LoadViewIncome();
			this.viewIncome2  = factoryLoadDirs.LoadViewIncome2();
			this.viewIncome3  = factoryLoadDirs.LoadViewIncome3();
			// A second call to Load builds a new factory from its path and replaces every list,
			// since each field is assigned once above. Any sequence a caller read earlier is still
			// the old reference held by that caller.
			this.whoseData  = factoryLoadDirs.LoadWhoseData();
		}

		/// <summary>
		/// Each list follows the same pattern: a private field that Load or the setter fills, and a
		/// property whose getter rejects null. Adding a list needs an abstract method in
		/// FactoryLoadDirs, its implementation in the concrete subclass, a field and property here,
		/// and one assignment in Load.
		/// </summary>
		private IEnumerable<Item2Prop> typeTransaction;
		public IEnumerable<Item2Prop> TypeTransaction
		{
			get 
			{
				// Only null is rejected; an empty sequence passes and is returned as it is. The
				// exception is the base Exception type, so callers can tell which list failed only
				// from the message text, which embeds the list name.
				if (this.typeTransaction == null) throw new Exception("Справочник TypeTransaction не найден.");
				return typeTransaction; 
			}
			// Any code can replace this one list here without calling Load; assigning null makes
			// the next read throw again.
			set { typeTransaction = value; }
		}

		private IEnumerable<Item2Prop> typeVehicle;
		public IEnumerable<Item2Prop> TypeVehicle
		{
			get 
			{
				if(this.typeVehicle == null) throw new Exception("Справочник TypeVehicle не найден.");
				return this.typeVehicle; 
			}
			set { typeVehicle = value; }
		}

		/// <summary>
		/// ViewIncome, ViewIncome2 and ViewIncome3 are separate lists loaded by separate factory
		/// calls. They share no data here, so filling one does not fill the others.
		/// </summary>
		private IEnumerable<Item2Prop> viewIncome;
		public IEnumerable<Item2Prop> ViewIncome
		{
			get 
			{
				if (this.viewIncome == null) throw new Exception("Справочник ViewIncome не найден.");
				return this.viewIncome; 
			}
			set { viewIncome = value; }
		}

		private IEnumerable<Item2Prop> viewIncome2;
		public IEnumerable<Item2Prop> ViewIncome2
		{
			get 
			{
				if (this.viewIncome2 == null) throw new Exception("Справочник ViewIncome2 не найден.");
				return this.viewIncome2; 
			}
			set { viewIncome2 = value; }
		}

		private IEnumerable<Item2Prop> viewIncome3;
		public IEnumerable<Item2Prop> ViewIncome3
		{
			get 
			{
				if (this.viewIncome3 == null) throw new Exception("Справочник ViewIncome3 не найден.");
				return this.viewIncome3; 
			}
			set { viewIncome3 = value; }
		}

		private IEnumerable<Item2Prop> typeSecurities;
		public IEnumerable<Item2Prop> TypeSecurities
		{
			get 
			{
				if (this.typeSecurities == null) throw new Exception("Справочник TypeSecurities не найден.");
				return this.typeSecurities; 
			}
			set { typeSecurities = value; }
		}

		private IEnumerable<Item2Prop> typeOfPositions;
		public IEnumerable<Item2Prop> TypeOfPositions
		{
			get 
			{
				if (this.typeOfPositions == null) throw new Exception("Справочник TypeOfPositions не найден.");
				return this.typeOfPositions; 
			}
			set { typeOfPositions = value; }
		}

		/// <summary>
		/// First of the six Item3PropString lists. Load assigns all the names before all the
		/// patronymics, which differs from the alternating order they are declared in here.
		/// </summary>
		private IEnumerable<Item3PropString> fio_names;
		public IEnumerable<Item3PropString> FIO_names
		{
			get 
			{
				if (this.fio_names == null) throw new Exception("Справочник FIO_names не найден.");
				return this.fio_names; 
			}
			set { fio_names = value; }
		}

		private IEnumerable<Item3PropString> fio_patronymic;
		public IEnumerable<Item3PropString> FIO_patronymic
		{
			get 
			{
				if (this.fio_patronymic == null) throw new Exception("Справочник FIO_patronymic не найден.");
				return this.fio_patronymic; 
			}
			set { fio_patronymic = value; }
		}

		private IEnumerable<Item3PropString> fio_names2;
		public IEnumerable<Item3PropString> FIO_names2
		{
			get 
			{
				if (this.fio_names2 == null) throw new Exception("Справочник FIO_names2 не найден.");
				return this.fio_names2; 
			}
			set { fio_names2 = value; }
		}

		private IEnumerable<Item3PropString> fio_patronymic2;
		public IEnumerable<Item3PropString> FIO_patronymic2
		{
			get 
			{
				if (this.fio_patronymic2 == null) throw new Exception("Справочник FIO_patronymic2 не найден.");
				return this.fio_patronymic2; 
			}
			set { fio_patronymic2 = value; }
		}

		private IEnumerable<Item3PropString> fio_names3;
		public IEnumerable<Item3PropString> FIO_names3
		{
			get 
			{
				if (this.fio_names3 == null) throw new Exception("Справочник FIO_names3 не найден.");
				return this.fio_names3; 
			}
			set { fio_names3 = value; }
		}

		private IEnumerable<Item3PropString> fio_patronymic3;
		public IEnumerable<Item3PropString> FIO_patronymic3
		{
			get 
			{
				if (this.fio_patronymic3 == null) throw new Exception("Справочник FIO_patronymic3 не найден.");
				return this.fio_patronymic3;
			}
			set { fio_patronymic3 = value; }
		}

		private IEnumerable<Item2Prop> calculationBy;
		public IEnumerable<Item2Prop> CalculationBy
		{
			get 
			{
				if (this.calculationBy == null) throw new Exception("Справочник CalculationBy не найден.");
				return this.calculationBy; 
			}
			set { calculationBy = value; }
		}

		private IEnumerable<Item2Prop> reasonForThe;
		public IEnumerable<Item2Prop> ReasonForThe
		{
			get 
			{
				if (this.reasonForThe == null) throw new Exception("Справочник ReasonForThe не найден."); 
				return this.reasonForThe; 
			}
			set { reasonForThe = value; }
		}
		
		private IEnumerable<Item2Prop> creditorDebtor;
		public IEnumerable<Item2Prop> CreditorDebtor
		{
			get 
			{
				if (this.creditorDebtor == null) throw new Exception("Справочник CreditorDebtor не найден.");
				return this.creditorDebtor; 
			}
			set { creditorDebtor = value; }
		}

		private IEnumerable<Item2Prop> contentsOf;
		public IEnumerable<Item2Prop> ContentsOf
		{
			get 
			{
				if (this.contentsOf == null) throw new Exception("Справочник ContentsOf не найден.");
				return this.contentsOf; 
			}
			set { contentsOf = value; }
		}

		private IEnumerable<Item2Prop> basisUse;
		public IEnumerable<Item2Prop> BasisUse
		{
			get 
			{
				if (this.basisUse == null) throw new Exception("Справочник BasisUse не найден.");
				return this.basisUse; 
			}
			set { basisUse = value; }
		}

		private IEnumerable<Item2Prop> typeUsage;
		public IEnumerable<Item2Prop> TypeUsage
		{
			get 
			{
				if (this.typeUsage == null) throw new Exception("Справочник TypeUsage не найден.");
				return this.typeUsage; 
			}
			set { typeUsage = value; }
		}

		private IEnumerable<Item2Prop> owner_ship;
		public IEnumerable<Item2Prop> Owner_ship
		{
			get 
			{
				// Unlike most messages, this one and the Org_Legal_Form one name the lowercase
				// field rather than the property, so a log search for the property name will not
				// match them.
				if (this.owner_ship == null) throw new Exception("Справочник owner_ship не найден.");
				return this.owner_ship; 
			}
			set { owner_ship = value; }
		}

		private IEnumerable<Item2Prop> org_legal_form;
		public IEnumerable<Item2Prop> Org_Legal_Form
		{
			get 
			{
				if (this.org_legal_form == null) throw new Exception("Справочник org_legal_form не найден.");
				return this.org_legal_form; 
			}
			set { org_legal_form = value; }
		}

		private IEnumerable<Item2Prop> carBrands;
		public IEnumerable<Item2Prop> CarBrands
		{
			get 
			{
				if (this.carBrands == null) throw new Exception("Справочник CarBrands не найден.");
				return this.carBrands; 
			}
			set { carBrands = value; }
		}

		private IEnumerable<Item2Prop> garages31;
		public IEnumerable<Item2Prop> Garages31
		{
			get 
			{
				if (this.garages31 == null) throw new Exception("Справочник Garages31 не найден.");
				return this.garages31; 
			}
			set { garages31 = value; }
		}

		private IEnumerable<Item2Prop> apartments31;
		public IEnumerable<Item2Prop> Apartments31
		{
			get 
			{
				if (this.apartments31 == null) throw new Exception("Справочник Apartments31 не найден.");
				return this.apartments31; 
			}
			set { apartments31 = value; }
		}

		private IEnumerable<Item2Prop> homesSpr31;
		public IEnumerable<Item2Prop> HomesSpr31
		{
			get 
			{
				if (this.homesSpr31 == null) throw new Exception("Справочник HomesSpr31 не найден.");
				return this.homesSpr31;
			}
			set { homesSpr31 = value; }
		}

		private IEnumerable<Item2Prop> plots31;
		public IEnumerable<Item2Prop> Plots31
		{
			get 
			{
				if (this.plots31 == null) throw new Exception("Справочник Plots31 не найден.");
				return this.plots31; 
			}
			set { plots31 = value; }
		}

		private IEnumerable<Item2Prop> typeOfProperty;
		public IEnumerable<Item2Prop> TypeOfProperty
		{
			get 
			{
				if (this.typeOfProperty == null) throw new Exception("Справочник TypeOfProperty не найден.");
				return this.typeOfProperty;
			}
			set { typeOfProperty = value; }
		}

		/// <summary>
		/// TOD3 is declared before TOD2, TOD4 and TOD5, and each is stored independently. The
		/// number suffix ties each property only to its matching Load method, so TOD3 is filled by
		/// LoadTOD3.
		/// </summary>
		private IEnumerable<Item2Prop> tod3;
		public IEnumerable<Item2Prop> TOD3
		{
			get 
			{
				if (this.tod3 == null) throw new Exception("Справочник TOD3 не найден.");
				return this.tod3; 
			}
			set { tod3 = value; }
		}

		private IEnumerable<Item2Prop> securities;
		public IEnumerable<Item2Prop> Securities
		{
			get 
			{
				if (this.securities == null) throw new Exception("Справочник Securities не найден.");
				return this.securities; 
			}
			set { securities = value; }
		}

		private IEnumerable<Item2Prop> securities2;
		public IEnumerable<Item2Prop> Securities2
		{
			get 
			{
				if (this.securities2 == null) throw new Exception("Справочник Securities2 не найден.");
				return this.securities2; 
			}
			set { securities2 = value; }
		}

		private IEnumerable<Item2Prop> securities3;
		public IEnumerable<Item2Prop> Securities3
		{
			get 
			{
				if (this.securities3 == null) throw new Exception("Справочник Securities3 не найден.");
				return this.securities3; 
			}
			set { securities3 = value; }
		}

		private IEnumerable<Item2Prop> tov2;
		public IEnumerable<Item2Prop> TOV2
		{
			get 
			{
				if (this.tov2 == null) throw new Exception("Справочник TOV2 не найден.");
				return this.tov2; 
			}
			set { tov2 = value; }
		}

		/// <summary>
		/// ORE, ORE2 and ORE3 come from three consecutive factory calls. If LoadORE2 throws, ORE is
		/// already replaced and ORE3 keeps its previous value.
		/// </summary>
		private IEnumerable<Item2Prop> ore;
		public IEnumerable<Item2Prop> ORE
		{
			get 
			{
				if (this.ore == null) throw new Exception("Справочник ORE не найден.");
				return this.ore; 
			}
			set { ore = value; }
		}

		private IEnumerable<Item2Prop> ore2;
		public IEnumerable<Item2Prop> ORE2
		{
			get 
			{
				if (this.ore2 == null) throw new Exception("Справочник ORE2 не найден.");
				return this.ore2; 
			}
			set { ore2 = value; }
		}

		private IEnumerable<Item2Prop> ore3;
		public IEnumerable<Item2Prop> ORE3
		{
			get 
			{
				if (this.ore3 == null) throw new Exception("Справочник ORE3 не найден.");
				return this.ore3; 
			}
			set { ore3 = value; }
		}

		private IEnumerable<Item2Prop> plots2;
		public IEnumerable<Item2Prop> Plots2
		{
			get 
			{
				if (this.plots2 == null) throw new Exception("Справочник Plots2 не найден.");
				return this.plots2; 
			}
			set { plots2 = value; }
		}

		private IEnumerable<Item2Prop> part2Other; 
		public IEnumerable<Item2Prop> Part2Other
		{
			get 
			{
				if (this.part2Other == null) throw new Exception("Справочник Part2Other не найден.");
				return this.part2Other; 
			}
			set { part2Other = value; }
		}

		private IEnumerable<Item2Prop> tod2;
		public IEnumerable<Item2Prop> TOD2
		{
			get 
			{
				if (this.tod2 == null) throw new Exception("Справочник TOD2 не найден.");
				return this.tod2; 
			}
			set { tod2 = value; }
		}
		
		private IEnumerable<Item2Prop> tod4;
		public IEnumerable<Item2Prop> TOD4
		{
			get 
			{
				if (this.tod4 == null) throw new Exception("Справочник TOD4 не найден.");
				return this.tod4; 
			}
			set { tod4 = value; }
		}

		private IEnumerable<Item2Prop> tod5;
		public IEnumerable<Item2Prop> TOD5
		{
			get 
			{
				if (this.tod5 == null) throw new Exception("Справочник TOD5 не найден.");
				return this.tod5; 
			}
			set { tod5 = value; }
		}

		private IEnumerable<Item2Prop> sofwwyptp;
		public IEnumerable<Item2Prop> SOFWWYPTP
		{
			get 
			{
				if (this.sofwwyptp == null) throw new Exception("Справочник SOFWWYPTP не найден.");
				return this.sofwwyptp; 
			}
			set { sofwwyptp = value; }
		}

		private IEnumerable<Item2Prop> banks;
		public IEnumerable<Item2Prop> Banks
		{
			get 
			{
				if (this.banks == null) throw new Exception("Справочник Banks не найден.");
				return this.banks; 
			}
			set { banks = value; }
		}

		private IEnumerable<Item2Prop> currencies;
		public IEnumerable<Item2Prop> Currencies
		{
			get 
			{
				if (this.currencies == null) throw new Exception("Справочник Currencies не найден.");
				return this.currencies; 
			}
			set { currencies = value; }
		}	

		private IEnumerable<Item2Prop> typeAccount;
		public IEnumerable<Item2Prop> TypeAccount
		{
			get 
			{
				if (this.typeAccount == null) throw new Exception("Справочник TypeAccount не найден.");
				return this.typeAccount; 
			}
			set { typeAccount = value; }
		}	

		/// <summary>
		/// WhoseData is assigned by the last call in Load. When only Load writes the lists, a
		/// non-null value here means every earlier call completed, but the field can still be null
		/// if LoadWhoseData itself returned null.
		/// </summary>
		private IEnumerable<Item2Prop> whoseData; 
		public IEnumerable<Item2Prop> WhoseData
		{
			get 
			{
				if (this.whoseData == null)  throw new Exception("Справочник WhoseData не найден.");
				return this.whoseData; 
			}
			set { whoseData = value; }
		}

		/// <summary>
		/// UnallocatedMetalAccounts is assigned just before ViewIncome in Load. Like the rest, it
		/// is checked only when read, not when Load stores it.
		/// </summary>
		private IEnumerable<Item2Prop> unallocatedMetalAccounts;
		public IEnumerable<Item2Prop> UnallocatedMetalAccounts
		{
			get 
			{
				if (this.unallocatedMetalAccounts == null) throw new Exception("Справочник UnallocatedMetalAccounts не найден.");
				return this.unallocatedMetalAccounts; 
			}
			set { unallocatedMetalAccounts = value; }
		}

		private IEnumerable<Item2Prop> typeIncome;
		public IEnumerable<Item2Prop> TypeIncome
		{
			// This is the last list declared here, not the last one Load fills: it is assigned
			// before WhoseData, since Load follows alphabetical order rather than the field order.
			get
			{
				if (this.typeIncome == null) throw new Exception("Справочник TypeIncome не найден."); 
				return this.typeIncome; 
			}
			set { typeIncome = value; }
		}
	}

	/// <summary>
	/// Фабрика для разных типов справочников.
	/// </summary>
	public abstract class FactoryLoadDirs
	{
		/// <summary>
		/// Declares one loader per list that Dirs holds, each returning the whole list as a
		/// sequence. Dirs calls each once per Load and stores the result unchanged, so the subclass
		/// decides whether the sequence is a materialized collection or is computed on enumeration.
		/// </summary>
		public abstract IEnumerable<Item2Prop> LoadTypeTransaction();
		public abstract IEnumerable<Item2Prop> LoadTypeVehicle();
		public abstract IEnumerable<Item2Prop> LoadViewIncome();
		public abstract IEnumerable<Item2Prop> LoadViewIncome2();
		public abstract IEnumerable<Item2Prop> LoadViewIncome3();
		public abstract IEnumerable<Item2Prop> LoadTypeSecurities();
		public abstract IEnumerable<Item2Prop> LoadTypeOfPositions();
		/// <summary>
		/// These six return Item3PropString rather than Item2Prop and feed the FIO_ properties.
		/// Their return types must match the field types in Dirs, or the assignments in Load will
		/// not compile.
		/// </summary>
		public abstract IEnumerable<Item3PropString> LoadFIO_names();
		public abstract IEnumerable<Item3PropString> LoadFIO_patronymic();
		public abstract IEnumerable<Item3PropString> LoadFIO_names2();
		public abstract IEnumerable<Item3PropString> LoadFIO_patronymic2();
		public abstract IEnumerable<Item3PropString> LoadFIO_names3();
		public abstract IEnumerable<Item3PropString> LoadFIO_patronymic3();
		public abstract IEnumerable<Item2Prop> LoadCalculationBy();
		public abstract IEnumerable<Item2Prop> LoadReasonForThe();
		public abstract IEnumerable<Item2Prop> LoadCreditorDebtor();
		public abstract IEnumerable<Item2Prop> LoadContentsOf();
		public abstract IEnumerable<Item2Prop> LoadBasisUse();
		public abstract IEnumerable<Item2Prop> LoadTypeUsage();
		public abstract IEnumerable<Item2Prop> LoadOwner_ship();
		public abstract IEnumerable<Item2Prop> LoadOrg_Legal_Form();
		public abstract IEnumerable<Item2Prop> LoadCarBrands();
		public abstract IEnumerable<Item2Prop> LoadGarages31();
		public abstract IEnumerable<Item2Prop> LoadApartments31();
		public abstract IEnumerable<Item2Prop> LoadHomesSpr31();
		public abstract IEnumerable<Item2Prop> LoadPlots31();
		public abstract IEnumerable<Item2Prop> LoadTypeOfProperty();
		public abstract IEnumerable<Item2Prop> LoadTOD3();
		public abstract IEnumerable<Item2Prop> LoadSecurities();
		public abstract IEnumerable<Item2Prop> LoadSecurities2();
		public abstract IEnumerable<Item2Prop> LoadSecurities3();
		public abstract IEnumerable<Item2Prop> LoadTOV2();
		public abstract IEnumerable<Item2Prop> LoadORE();
		public abstract IEnumerable<Item2Prop> LoadORE2();
		public abstract IEnumerable<Item2Prop> LoadORE3();
		public abstract IEnumerable<Item2Prop> LoadPlots2();
		public abstract IEnumerable<Item2Prop> LoadPart2Other();
		public abstract IEnumerable<Item2Prop> LoadTOD2();
		public abstract IEnumerable<Item2Prop> LoadTOD4();
		public abstract IEnumerable<Item2Prop> LoadTOD5();
		public abstract IEnumerable<Item2Prop> LoadSOFWWYPTP();
		public abstract IEnumerable<Item2Prop> LoadBanks();
		public abstract IEnumerable<Item2Prop> LoadCurrencies();
		public abstract IEnumerable<Item2Prop> LoadTypeAccount();
		public abstract IEnumerable<Item2Prop> LoadWhoseData();
		public abstract IEnumerable<Item2Prop> LoadUnallocatedMetalAccounts();
		/// <summary>
		/// A concrete subclass must implement every method here before it can be instantiated. Load
		/// calls all of them, so even a list no caller reads has to be returned without throwing
		/// for Load to finish.
		/// </summary>
		public abstract IEnumerable<Item2Prop> LoadTypeIncome();
	}
}
